/*
 * Wraps the editor's selection calls (interactive pick, whole-drawing SelectAll, crossing polygon)
 * in static helpers that return either ObjectId arrays or DBObjectCollections. Each method builds
 * a SelectionFilter from caller-supplied or locally built TypedValue pairs, chooses a selection
 * mode from which arguments are present, and checks the prompt status before reading the set.
 * Id-returning methods give null when the status is not OK, while object-returning methods give an
 * empty collection, so callers must handle the two differently. Object-returning methods open
 * every selected id through a fresh transaction on the supplied database.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace CADLocation
{
    /// <summary>
    /// 选择帮助类
    /// </summary>
    public static class SelectionHelp
    {
        /// <summary>
        /// 在图形中选择没有指定xdata的对象Id
        /// </summary>
        /// <param name="appName"></param> 要选择的对象带有的xdata的名称
        /// <param name="editor"></param> 选择所使用的编辑器
        /// <param name="db"></param> 在指定的数据库中选择对象
        /// <param name="isCrossingSelect"></param> 是否使用交叉的方式选择
        /// <returns></returns> 返回由objectId组成的数组
        public static ObjectId[] SelectEntitysofNoXdata(string appName, Editor editor, Database db, bool isCrossingSelect = false)
        {
            // The "<NOT" and "NOT>" operator codes must bracket exactly the app-name test, so an
            // entity passes only when it carries no xdata registered under appName; an entity with
            // xdata from another application still passes.
            List<TypedValue> filterList = new List<TypedValue>();
            filterList.Add(new TypedValue((int)DxfCode.Operator, "<NOT"));
            filterList.Add(new TypedValue((int)DxfCode.ExtendedDataAppName, appName));
            filterList.Add(new TypedValue((int)DxfCode.Operator, "NOT>"));
           
            SelectionFilter filter = new SelectionFilter(filterList.ToArray());
          

            // SelectAll scans the whole drawing without prompting, and any status other than OK
            // falls through to the null return, so callers must null-check the result.
            PromptSelectionResult psr = editor.SelectAll(filter);
            if (psr.Status == PromptStatus.OK)
            {
                SelectionSet selectSet = psr.Value;
                return selectSet.GetObjectIds();

            }
            return null;

        }

        /// <summary>
        /// 选择图形中的图形元素
        /// </summary>
        /// <returns></returns>
        public static DBObjectCollection SelectEntitys(Editor editor, Database db)
        {
            DBObject dbObj = null;
            DBObjectCollection entitys = new DBObjectCollection();

            PromptSelectionOptions opt = new PromptSelectionOptions();
            // Prompts the user with no filter, so any pickable object can be chosen; cancelling
            // gives a non-OK status and the method returns the empty collection created above.
            PromptSelectionResult res = editor.GetSelection();

            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                using (Transaction tran = db.TransactionManager.StartTransaction())
                {
                    SelectionSet sSet = res.Value;//获取选择的元素集合  
                    foreach (ObjectId id in sSet.GetObjectIds())
                    {
                        // Objects are opened only for reading, and the as-cast plus the null check
                        // keeps the collection free of null entries.
                        dbObj = tran.GetObject(id, OpenMode.ForRead) as DBObject;

                        if (dbObj != null)
                        {
                            entitys.Add(dbObj);
                        }
                    }
                    // Committing hands the objects to the caller's transaction, where they stay
                    // open; disposing without a commit would close them before they are returned.
                    tran.Commit();
                }
            }
            return entitys;
        }


        /// <summary>
        /// 按照选择过滤选择图形中的图形元素
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="typeValues"></param>
        /// <returns></returns>
        public static DBObjectCollection SelectEntitys(Editor editor, Database db, TypedValue[] typeValues)
        {
            DBObject dbObj = null;
            DBObjectCollection entitys = new DBObjectCollection();

            PromptSelectionOptions opt = new PromptSelectionOptions();
            // The caller supplies the full filter as DXF code/value pairs, and the whole drawing
            // is searched with it, with no user prompt.
            SelectionFilter filter = new SelectionFilter(typeValues);
            //全选
            PromptSelectionResult res = editor.SelectAll(filter);

            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                using (Transaction tran = db.TransactionManager.StartTransaction())
                {
                    SelectionSet sSet = res.Value;//获取选择的元素集合  

                    ObjectId id;
                    foreach (ObjectId item in sSet.GetObjectIds())
                    {
                        id = item;
                        dbObj = tran.GetObject(id, OpenMode.ForRead) as DBObject;

                        if (dbObj != null)
                        {
                            entitys.Add(dbObj);
                        }
                    }
                    // As above, the objects stay open in the caller's transaction.
                    tran.Commit();
                }
            }
            return entitys;

        }

        /// <summary>
        /// 按照选择过滤选择图形中的图形元素
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="typeValues"></param>
        /// <returns></returns>
        public static ObjectId[] SelectEntitys(Editor editor, Database db, TypedValue[] typeValues , bool isCrossingSelect = false)
        {
            // A call with only editor, db and typeValues binds to the DBObjectCollection overload,
            // because C# prefers the candidate that needs no default substituted; pass the bool
            // explicitly to get ids here.
            PromptSelectionOptions opt = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typeValues);
            //全选
            PromptSelectionResult res = editor.SelectAll(filter);

            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                SelectionSet sSet = res.Value;//获取选择的元素集合  
                return sSet.GetObjectIds();
            }
            return null;
        }
        /// <summary>
        /// 按照选择过滤选择图形中的图形元素
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="typeValues"></param>
        /// <returns></returns>
        public static DBObjectCollection SelectEntitys(Editor editor, Database db, TypedValue[] typeValues, Point3dCollection polygonCorners)
        {
            // A null polygonCorners means the whole drawing; otherwise SelectCrossingPolygon takes
            // objects inside or crossing the polygon whose corners are given.
            DBObject dbObj = null;
            DBObjectCollection entitys = new DBObjectCollection();

            PromptSelectionOptions opt = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typeValues);

            PromptSelectionResult res = null;
            if (polygonCorners != null)
            {
                res = editor.SelectCrossingPolygon(polygonCorners, filter);
            }
            else
            {
                res = editor.SelectAll(filter);
            }
            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                using (Transaction tran = db.TransactionManager.StartTransaction())
                {
                    SelectionSet sSet = res.Value;//获取选择的元素集合  
                    foreach (ObjectId id in sSet.GetObjectIds())
                    {
                        // As in the neighbouring overloads, objects here are opened for read,
                        // and the Commit below ends the transaction normally.
                        dbObj = tran.GetObject(id, OpenMode.ForRead) as DBObject;

                        if (dbObj != null)
                        {
                            entitys.Add(dbObj);
                        }
                    }
                    tran.Commit();
                }
            }
            return entitys;
        }

        /// <summary>
        /// 按照选择过滤选择图形中的图形元素
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="typeValues"></param>
        /// <returns></returns>
        public static ObjectId[] SelectEntitys(Editor editor, Database db, TypedValue[] typeValues, Point3dCollection polygonCorners,bool isCrossingSelect=false)
        {


            PromptSelectionOptions opt = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typeValues);

            PromptSelectionResult res = null;
            // Same mode rule as the overload above (null corners select all, otherwise crossing
            // polygon), but returns ids, and null on any non-OK status.
            if (polygonCorners == null)
            {
                //全选
                res = editor.SelectAll(filter);
            }
            else
            {
                res = editor.SelectCrossingPolygon(polygonCorners, filter);
            }
            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                SelectionSet sSet = res.Value;//获取选择的元素集合  
                return sSet.GetObjectIds();
            }
            return null;
        }
        /// <summary>
        /// 按照选择过滤选择图形中的图形元素
        /// </summary>
        /// <param name="typeValues"></param>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="polygonCorners"></param>
        /// <param name="isSelectAll">是否全选</param>
        /// <returns></returns>
        public static DBObjectCollection SelectEntitys(TypedValue[] typeValues, Editor editor, Database db,Point3dCollection polygonCorners=null, bool isSelectAll = false)
        {
            // Only Entity instances are collected, since the as-cast drops anything else the set
            // might hold.
            Entity dbObj = null;
            DBObjectCollection entitys = new DBObjectCollection();

            PromptSelectionOptions opt = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typeValues);

            
            PromptSelectionResult res = null;
            // A polygon takes precedence: when corners are given, isSelectAll is ignored. Without
            // corners, isSelectAll=true searches the whole drawing silently, and false prompts the
            // user with the filter applied.
            if (polygonCorners == null)
            {
                if (isSelectAll)
                {
                    //全选
                    res = editor.SelectAll(filter);
                }
                else
                {
                    //普通选择
                    res = editor.GetSelection(opt, filter);
                }
            }
            else
            {
                res = editor.SelectCrossingPolygon(polygonCorners, filter);
            }
            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                using (Transaction tran = db.TransactionManager.StartTransaction())
                {
                        SelectionSet sSet = res.Value;//获取选择的元素集合  
                        foreach (ObjectId id in sSet.GetObjectIds())
                        {
                            dbObj = tran.GetObject(id, OpenMode.ForRead) as Entity;

                            if (dbObj != null)
                            {
                                entitys.Add(dbObj);
                            }
                        }
                        tran.Commit();
                    
                }
            }
            return entitys;



        }
        /// <summary>
        /// 按照选择过滤选择图形中的图形元素
        /// </summary>
        /// <param name="typeValues"></param>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="polygonCorners"></param>
        /// <param name="isSelectAll">是否全选</param>
        /// <returns></returns>
        public static ObjectId[] SelectEntitys(TypedValue[] typeValues, Editor editor, Database db, Point3dCollection polygonCorners = null, bool isSelectAll = false , bool isCrossingSelect = false)
        {


            // Calls with only the three leading arguments also fit the DBObjectCollection overload
            // above, so pass isCrossingSelect as well to bind here unambiguously.
            PromptSelectionOptions opt = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typeValues);
            
            PromptSelectionResult res = null;
            // The priority order is polygon first, then select-all, then an interactive prompt;
            // for example, corners plus isSelectAll=true still give a crossing-polygon selection.
            if (polygonCorners != null)
            {
                res = editor.SelectCrossingPolygon(polygonCorners, filter);
            }
            else if (isSelectAll)
            {
                //全选
                 res = editor.SelectAll(filter);
            }
            else
            {
                //普通选择
                 res = editor.GetSelection(opt, filter);
            }
            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                // The ids are read and returned inside the using block, so the transaction is
                // disposed as the method returns; no object is opened through it.
                using (Transaction tran = db.TransactionManager.StartTransaction())

                {
                    SelectionSet sSet = res.Value;//获取选择的元素集合  
                    return sSet.GetObjectIds();

                }
            }
            return null;



        }

        /// <summary>
        /// 选择图形中的所有图形元素
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="isCrossingSelect"></param>
        /// <returns></returns>
        public static ObjectId[] SelectAll(Editor editor, Database db, bool isCrossingSelect = false)
        {
            // No filter is passed, so every entity that SelectAll can reach is returned; a non-OK
            // status gives null.
            PromptSelectionResult res = editor.SelectAll();
            if (res.Status == PromptStatus.OK)//判断是否选择成功
            {
                using (Transaction tran = db.TransactionManager.StartTransaction())
                {
                    SelectionSet sSet = res.Value;//获取选择的元素集合  
                    return sSet.GetObjectIds();
                }
            }
            return null;
        }

        /// <summary>
        /// 在多边形范围内选择带有指定xdata的对象Id
        /// </summary>
        /// <param name="appName">要选择的对象带有的xdata的名称</param>
        /// <param name="editor"></param>
        /// <param name="db"></param>
        /// <param name="polygonCorners"></param>
        /// <returns></returns>
        public static ObjectId[] SelectXDataEntIds(string appName, Editor editor, Database db, Point3dCollection polygonCorners)
        {
            // A bare app-name code matches entities that do carry xdata registered under appName,
            // the opposite of the NOT-wrapped filter in SelectEntitysofNoXdata.
            List<TypedValue> filterList = new List<TypedValue>();
            filterList.Add(new TypedValue((int)DxfCode.ExtendedDataAppName, appName));
            // The explicit false selects the ObjectId[] overload; without it this four-argument
            // call would bind to the DBObjectCollection one. A null polygonCorners makes that
            // overload search the whole drawing.
            return SelectEntitys(editor, db, filterList.ToArray(), polygonCorners, false);
        }


    }
}
