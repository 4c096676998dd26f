/*
 * Wraps the AutoCAD editor's selection calls so that callers get entity ids from a filter built
 * from DXF group codes: entity type (group 0), layer (8), block name (2) or the registered
 * application name of extended data (1001). Each method builds a TypedValue array, wraps it in a
 * SelectionFilter and runs one kind of selection: the whole drawing, a crossing window, a crossing
 * polygon or a fence through given points. Every method keeps the same contract. On
 * PromptStatus.OK the ids of the selection set go to the out array and the method returns true; on
 * any other status the out array is null and it returns false. No state is kept between calls, so
 * the methods may be called in any order, but each needs the Editor of the document whose drawing
 * is searched.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;

namespace CADLocation
{
    /// <summary>
    /// Has no fields. Callers must test the returned bool before using the out array, because the
    /// array is null on every failure path.
    /// </summary>
    public class SelectEnt
    {
        //通过AppName选择实体
        public static bool TryGetSSetByAppName(Editor ed, string appName,
            out ObjectId[] objectIds)
        {
            // A single group 1001 item matches any entity that carries extended data registered
            // under appName, whatever else that data holds. Entities without data for that
            // application are left out.
            TypedValue[] tvs = new TypedValue[1] { 
            new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName) };
            SelectionFilter filter = new SelectionFilter(tvs);
            // SelectAll runs the filter without asking the user to pick anything, so no points or
            // window limit the result.
            PromptSelectionResult psr = ed.SelectAll(filter);
            // Any status other than OK, including the one returned when no entity matches, ends in
            // false with a null array.
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            // The out parameter must be assigned on every path, so null is what marks failure to
            // the caller.
            objectIds = null;
            return false;
        }
        //通过块名选择实体
        public static bool TryGetSSetByBlockName(Editor ed, string blockName,
            out ObjectId[] objectIds)
        {
            // Group 2 compares against blockName. For block references this is the name of the
            // referenced block definition, so every insert of that block matches.
            TypedValue[] tvs = new TypedValue[1] { 
            new TypedValue((int)DxfCode.BlockName, blockName) };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectAll(filter);
            // The default branch covers every non-OK status, which gives the same result as the
            // if/else form used by the other methods.
            switch (psr.Status)
            {
                case PromptStatus.OK:
                    {
                        objectIds = psr.Value.GetObjectIds();
                        return true;
                    }
                default:
                    objectIds = null;
                    return false;
            }
        }

        //类型选择
        public static bool TryGetSSetByType(Editor ed, string FilterType, 
            out ObjectId[] objectIds)
        {
            // Group 0 holds the DXF entity type name, such as "LINE" or "LWPOLYLINE", not the .NET
            // class name. String filter values accept comma lists and wildcards, so "LINE,ARC"
            // would match both types.
            TypedValue[] tvs = new TypedValue[]{
                new TypedValue((int)DxfCode.Start, FilterType)
            };
            SelectionFilter filter = new SelectionFilter(tvs);

            PromptSelectionResult psr = ed.SelectAll(filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //对角窗口选择实体类型（图层+实体类型）
        public static bool TryGetSSetByCWType(Editor ed, Point3d pt1, Point3d pt2,
            string layerName, string filterType, out ObjectId[] objectIds)
        {
            // Items listed without an operator are combined with AND, so an entity must be of
            // filterType and also on layerName. Example: "LINE" with "Walls" keeps only the lines
            // on layer Walls.
            TypedValue[] tvs = new TypedValue[]{
                new TypedValue((int)DxfCode.Start, filterType),
                new TypedValue((int)DxfCode.LayerName, layerName),
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            // The crossing window uses pt1 and pt2 as opposite corners of a rectangle. It keeps
            // entities lying inside the rectangle or crossing its edges, and the corners may be
            // given in either order.
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //返回多边形窗口所选实体
        public static bool TryGetSSetByCrossingPolygon(Editor ed, Point3dCollection pts,
            out ObjectId[] objectIds)
        {
            // No filter is passed, so every entity that the polygon encloses or crosses is
            // returned. The points in pts are taken as vertices in order, and the polygon is
            // closed back to the first point.
            PromptSelectionResult psr = ed.SelectCrossingPolygon(pts);
            switch (psr.Status)
            {
                case PromptStatus.OK:
                    {
                        objectIds = psr.Value.GetObjectIds();
                        return true;
                    }
                default:
                    {
                        objectIds = null;
                        return false;
                    }
            }
        }

        //重载方法，实体类型
        public static bool TryGetSSetByCWType(Editor ed, Point3d pt1, Point3d pt2,
            string filterType, out ObjectId[] objectIds)
        {
            // Same selection as the layer overload, but without a layer test, so matching entities
            // on any layer are kept.
            TypedValue[] tvs = new TypedValue[1]{
                new TypedValue((int)DxfCode.Start,filterType)
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //重载方法，多种实体类型
        public static bool TryGetSSetByCWType(Editor ed, Point3d pt1, Point3d pt2,
            string filterType, string _type1, string _type2, string _type3, out ObjectId[] objectIds)
        {
            // The operator pair brackets an OR group, so an entity matching any one of the four
            // type names passes. Example: "LINE", "ARC", "CIRCLE" and "LWPOLYLINE" keep all four
            // types found in the window. Every "<OR" needs its closing "OR>", or the filter cannot
            // be evaluated.
            TypedValue[] tvs = new TypedValue[]{
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, filterType),
                new TypedValue((int)DxfCode.Start, _type1),
                new TypedValue((int)DxfCode.Start, _type2),
                new TypedValue((int)DxfCode.Start, _type3),
                new TypedValue((int)DxfCode.Operator, "OR>"),
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //重载方法，空过滤器
        public static bool TryGetSSetByCWType(Editor ed, Point3d pt1, Point3d pt2,
            out ObjectId[] objectIds)
        {
            // An empty array sets no conditions, so the result equals TryGetSSetByCW for the same
            // two corners.
            TypedValue[] tvs = new TypedValue[0];
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //对角窗口
        public static bool TryGetSSetByCW(Editor ed, Point3d pt1, Point3d pt2, 
            out ObjectId[] objectIds)
        {
            // This call passes no filter at all, which gives the same selection as the
            // empty-filter overload.
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2);
            switch (psr.Status)
            {
                case PromptStatus.OK:
                    {
                        objectIds = psr.Value.GetObjectIds();
                        return true;
                    }
                default:
                    {
                        objectIds = null;
                        return false;
                    }
            }
        }

        //对角窗口，图层+AppName
        public static bool TryGetSSetByCWAppName(Editor ed, Point3d pt1, Point3d pt2,
            string layerName, string _appName, out ObjectId[] objectIds)
        {
            // The two conditions are combined with AND: an entity must carry extended data under
            // _appName and also lie on layerName.
            TypedValue[] tvs = new TypedValue[]{
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, _appName),
                new TypedValue((int)DxfCode.LayerName, layerName),
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            switch (psr.Status)
            {
                case PromptStatus.OK:
                    {
                        objectIds = psr.Value.GetObjectIds();
                        return true;
                    }
                default:
                    {
                        objectIds = null;
                        return false;
                    }
            }
        }

        //对角窗口，AppName
        public static bool TryGetSSetByCWAppName(Editor ed, Point3d pt1, Point3d pt2,
            string _appName, out ObjectId[] objectIds)
        {
            TypedValue[] tvs = new TypedValue[]{
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, _appName),
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //对角窗口，没有AppName
        public static bool TryGetSSetByCWNoAppName(Editor ed, 
            Point3d pt1, Point3d pt2,
            string _appName, out ObjectId[] objectIds)
        {
            // The "<not" and "not>" pair wraps one condition and inverts it, so this keeps
            // entities in the window that have no extended data under _appName. Example: if the
            // window holds three entities and two of them are tagged with _appName, only the
            // untagged one is returned.
            TypedValue[] tvs = new TypedValue[]{
                new TypedValue((int)DxfCode.Operator, "<not"), 
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, _appName),
                new TypedValue((int)DxfCode.Operator, "not>"), 
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //栅栏选择（首先根据filterType和图层过滤实体）
        public static bool TryGetSSetByFence(Editor ed, Point3d pt1, Point3d pt2,
            string layerName, string filterType, out ObjectId[] objectIds)
        {

            // The type and layer conditions are combined with AND, as in the crossing-window
            // overload.
            TypedValue[] tvs = new TypedValue[2]{
                new TypedValue((int)DxfCode.Start, filterType), 
                new TypedValue((int)DxfCode.LayerName, layerName)
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            // Two points make a fence of one segment from pt1 to pt2. Only entities that this
            // segment touches are selected, not those lying beside it.
            Point3dCollection pts = new Point3dCollection();
            pts.Add(pt1);
            pts.Add(pt2);
            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //栅栏选择（首先根据filterType过滤实体）
        public static bool TryGetSSetByFence(Editor ed, Point3d pt1, Point3d pt2,
           string filterType, out ObjectId[] objectIds)
        {
            // Filters on type only, so matching entities on any layer that the segment crosses are
            // returned.
            TypedValue[] tvs = new TypedValue[1];
            tvs[0] = new TypedValue((int)DxfCode.Start, filterType);
            SelectionFilter filter = new SelectionFilter(tvs);
            Point3dCollection pts = new Point3dCollection();
            pts.Add(pt1);
            pts.Add(pt2);
            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        /// <summary>
        /// The fence runs through all points of pts in order. An entity crossed by any of the
        /// segments is kept if it carries extended data under appName.
        /// </summary>
        public static bool TryGetSSetByFence(Editor ed, Point3dCollection pts, string appName, 
            out ObjectId[] objectIds)
        {
            TypedValue[] tvs = new TypedValue[1];
            tvs[0] = new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName);
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        /// <summary>
        /// Same type-and-layer filter as the two-point overload, but the fence can have any number
        /// of segments taken from pts.
        /// </summary>
        public static bool TryGetSSetByFence(Editor ed, Point3dCollection pts, 
            string layerName, string filterType, out ObjectId[] objectIds)
        {
            TypedValue[] tvs =new TypedValue[2];
            tvs[0] = new TypedValue((int)DxfCode.Start, filterType);
            tvs[1] = new TypedValue((int)DxfCode.LayerName, layerName);
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //栅栏选择（三种实体类型之一）
        public static bool TryGetSSetByFenceBy3Type(Editor ed, Point3dCollection pts,
            string type1, string type2, string type3, out ObjectId[] objectIds)
        {
            // OR group of three type names. Example: "LINE", "ARC" and "LWPOLYLINE" return every
            // entity of those three types that the fence crosses.
            TypedValue[] tvs = new TypedValue[5]{
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, type1),
                new TypedValue((int)DxfCode.Start, type2),
                new TypedValue((int)DxfCode.Start, type3),
                new TypedValue((int)DxfCode.Operator, "OR>")
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        public static bool TryGetSSetByFenceByAppName(Editor ed, Point3dCollection pts,
            string appName, out ObjectId[] resultObjIds)
        {
            // 1001 is the numeric value of DxfCode.ExtendedDataRegAppName, so this filter is
            // identical to the one in the appName fence overload, and both methods return the same
            // ids for the same points.
            TypedValue[] tvs = new TypedValue[1] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName) };
            SelectionFilter filter = new SelectionFilter(tvs);

            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            PromptStatus status = psr.Status;
            if (status == PromptStatus.OK)
            {
                resultObjIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                resultObjIds = null;
                return false;
            }
        }

        /// <summary>
        /// Despite the name without "Try", it keeps the same contract. It builds a one-segment
        /// fence from pt1 to pt2 and filters by application name.
        /// </summary>
        public static bool GetSSetByFenceByAppName(Editor ed, 
            Point3d pt1, Point3d pt2, string appName, out ObjectId[] resultObjIds)
        {
            TypedValue[] tvs = new TypedValue[1] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName) };
            SelectionFilter filter = new SelectionFilter(tvs);
            Point3dCollection pts = new Point3dCollection();
            pts.Add(pt1);
            pts.Add(pt2);
            PromptSelectionResult psr = ed.SelectFence(pts, filter);
            PromptStatus status = psr.Status;
            if (status == PromptStatus.OK)
            {
                resultObjIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                resultObjIds = null;
                return false;
            }
        }

        //根据类型选择实体
        public static bool GetSSetByType(Editor ed, //CAD Editor
            string filterType, //要选择的实体类型
            string filterType2, //要选择的另一个实体类型
            out ObjectId[] objectIds) //返回ObjectId[]集合
        {
            objectIds = null;
            // OR group of two type names, run over the whole drawing.
            TypedValue[] tvs = new TypedValue[4]{
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, filterType), 
                new TypedValue((int)DxfCode.Start, filterType2),
                new TypedValue((int)DxfCode.Operator, "OR>")
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectAll(filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //根据图层和类型选择实体
        public static bool GetSSetByType(Editor ed, //CAD Editor
            string layerName, //要选择实体的图层
            string filterType, //要选择的实体类型
            string filterType2,//要选择的另一个实体类型
            out ObjectId[] objectIds) //返回ObjectId[]集合
        {
            objectIds = null;
            // The layer item lies outside the OR group, so it is combined with the group by AND.
            // Example: "Walls", "LINE" and "ARC" return the lines and arcs on Walls, but not
            // circles on Walls or lines on other layers.
            TypedValue[] tvs = new TypedValue[5]{
                new TypedValue((int)DxfCode.LayerName, layerName),
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, filterType), 
                new TypedValue((int)DxfCode.Start, filterType2),
                new TypedValue((int)DxfCode.Operator, "OR>")
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectAll(filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //对角窗口选择两种实体类型之一
        public static bool GetSSetByCWType(Editor ed, Point3d pt1, Point3d pt2,
            string filterType, string filterType2, out ObjectId[] objectIds)
        {
            // Crossing-window version of the two-type OR filter: an entity passes if it matches
            // either type name.
            TypedValue[] tvs = new TypedValue[4]{
                new TypedValue((int)DxfCode.Operator, "<OR"),
                new TypedValue((int)DxfCode.Start, filterType),
                new TypedValue((int)DxfCode.Start, filterType2),
                new TypedValue((int)DxfCode.Operator, "OR>")
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectCrossingWindow(pt1, pt2, filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }

        //选择指定的图层图元
        public static bool TryGetSSetByLayer(Editor ed, //CAD Editor
            string layerName, //要选择实体的图层名称
            out ObjectId[] objectIds) //返回ObjectId[]集合
        {
            // Only the layer is tested, so entities of every type on layerName are returned from
            // the whole drawing.
            TypedValue[] tvs = new TypedValue[1]{
                new TypedValue((int)DxfCode.LayerName, layerName),
            };
            SelectionFilter filter = new SelectionFilter(tvs);
            PromptSelectionResult psr = ed.SelectAll(filter);
            if (psr.Status == PromptStatus.OK)
            {
                objectIds = psr.Value.GetObjectIds();
                return true;
            }
            else
            {
                objectIds = null;
                return false;
            }
        }
    }
}
