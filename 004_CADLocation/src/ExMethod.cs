/*
 * Helper extensions for the add-in: they order size labels into fixed groups, read a four-string
 * storey record from entity extended data, pick a base point for common entity types, and open or
 * erase drawing objects from hexadecimal handle strings. Handle lookups turn a hex string into an
 * ObjectId, skip erased ids, and open objects through the database's transaction manager. The two
 * DelearHandle overloads and the single-handle lookups use StartTransaction, and the deletions end
 * with Diss, which commits and disposes in that order. The remaining helpers convert coordinate
 * arrays, points and custom colours.
 */
#region 命名空间

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = System.Exception;

#endregion

namespace CADLocation
{
    /// <summary>
    /// 扩展方法类
    /// </summary>
    public static partial class ExMethod
    {
        #region 排序委托

        /// <summary>
        /// Sort keys for labels that DBSortMethod.GetSpecific recognises; index 0 is the primary
        /// key and index 1 the secondary, so a recognised label must yield at least two values.
        /// </summary>
        private static readonly Func<string, double> secondValueKey = o => DBSortMethod.GetSpecific(o)[1];
        private static readonly Func<string, double> firstValueKey = o => DBSortMethod.GetSpecific(o)[0];
        /// <summary>
        /// Unrecognised labels are ordered only by the number Get_SortStr derives from the whole
        /// text.
        /// </summary>
        private static readonly Func<string, double> textKey = DBSortMethod.Get_SortStr;

        #endregion

        /// <summary>
        /// 转化后进行排序
        /// </summary>
        /// <param name="specifications"></param>
        /// <returns></returns>
        public static List<string> func_OrderSpecifications(List<string> specifications)
        {
            var list = new List<string>();
            var unmatched = new List<string>(); //存放不匹配的对象

            #region 查询匹配项

            foreach (var v in specifications)
            {
                // A null result from GetSpecific marks a label as unrecognised; recognised labels
                // have x, X and × rewritten to * and are returned in that rewritten form.
                var sp = DBSortMethod.GetSpecific(v);
                if (sp == null)
                    unmatched.Add(v);
                else
                    list.Add(v.Replace('x', '*').Replace("X", "*").Replace("×", "*"));
            }

            #endregion

            // Holds the numerically sorted recognised labels followed by the text-sorted others,
            // with duplicates removed and the first occurrence kept.
            var ordered = new List<string>();

            #region 进行排序（必须为N*N）

            if (list.Count > 0)
            {
                // LINQ OrderBy is stable, so sorting by the second value and then by the first
                // gives first-value order with ties kept in second-value order; "200*300" comes
                // before "200*400", and both come before "300*100".
                list = list.OrderBy(secondValueKey).OrderBy(firstValueKey).ToList();
                foreach (string v3 in list)
                    if (!ordered.Contains(v3))
                        ordered.Add(v3);
            }

            #endregion

            #region 对不匹配的项进行排序

            if (unmatched.Count > 0)
            {
                // Unrecognised labels always come after every recognised one in ordered, whatever
                // their sort key.
                unmatched = unmatched.OrderBy(textKey).ToList();
                foreach (string v2 in unmatched)
                    if (!ordered.Contains(v2))
                        ordered.Add(v2);
            }

            #endregion

            #region 对结果进行重新排序


            // The regrouping keeps the order within each group and ranks groups as: starts with D
            // or d, then contains *, then starts with φ, then everything else.
            var dGroup = new List<string>();
            var starGroup = new List<string>();
            var otherGroup = new List<string>();
            var phiGroup = new List<string>();
            foreach (string v4 in ordered)
            {
                // FirstOrDefault returns '\0' for an empty string, so an empty label fails every
                // test and lands in the last group.
                if (v4.FirstOrDefault() != 'φ')
                {
                    // The D test comes before the * test, so "D20*30" goes to the first group;
                    // "φ20*30" is caught by the φ test and never reaches the * test.
                    if (v4.FirstOrDefault().ToString().ToUpper() == "D")
                    {
                        dGroup.Add(v4);
                    }
                    else if (v4.Contains("*"))
                    {
                        starGroup.Add(v4);
                    }
                    else
                    {
                        otherGroup.Add(v4);
                    }
                }
                else
                {
                    phiGroup.Add(v4);
                }
            }
            // Example: the ordered items "abc", "φ12", "200*300" and "D25" come out as "D25",
            // "200*300", "φ12", "abc".
            list = new List<string>();
            list.AddRange(dGroup);
            list.AddRange(starGroup);
            list.AddRange(phiGroup);
            list.AddRange(otherGroup);

            #endregion

            return list;
        }

        /// <summary>
        /// 查询扩展数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static DefineXData GetXdata(this Entity entity)
        {
            // XData can be null when the entity carries no extended data, and the method then
            // returns null.
            ResultBuffer rd = entity.XData;
            var list = new List<string>();
            bool flag = false;
            if (rd != null)
            {
                foreach (TypedValue v in rd)
                {
                    // Code 1001 starts an application's group; the flag is true only inside the
                    // group named by this string and resets when another application's group
                    // begins.
                    if (v.TypeCode == 1001)
                    {
                        flag = v.Value.ToString() == "CCZA楼层数据";
                    }
                    else if (v.TypeCode == 1000)
                    {
                        if (flag)
                            list.Add(v.Value.ToString());
                    }
                }
                // Exactly four strings must be collected, mapped in order to name, count, height
                // and lower height; three or five strings give null.
                if (list.Count == 4)
                {
                    return new DefineXData()
                    {
                        LayerName = list[0],
                        LayerCount = list[1],
                        LayerHeight = list[2],
                        DownHeight = list[3],
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// 开启事务 需要使用using包含
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static Transaction StartTransaction(this Database db)
        {
            // The caller owns the returned transaction and must dispose it, either with using or
            // through Diss.
            return db.TransactionManager.StartTransaction();
        }

        /// <summary>
        /// 提交事务并释放
        /// </summary>
        /// <param name="tr"></param>
        public static void Diss(this Transaction tr)
        {
            // Commit runs before Dispose; disposing without a commit would roll back the changes,
            // and if Commit throws, Dispose is not reached here.
            tr.Commit();
            tr.Dispose();
        }

        /// <summary>
        /// Returns a type-specific base point: the start point for lines and polylines, the
        /// insertion position for texts and block references, and the centre for circles, arcs and
        /// ellipses.
        /// </summary>
        public static Point3d GetBasicPoint(this DBObject obj)
        {
            if (obj is Line)
            {
                var line = obj as Line;
                return line.StartPoint;
            }
            if (obj is Polyline)
            {
                var polyline = obj as Polyline;
                return polyline.StartPoint;
            }
            if (obj is Polyline2d)
            {
                var polyline2d = obj as Polyline2d;
                return polyline2d.StartPoint;
            }
            if (obj is Solid)
            {
                var solid = obj as Solid;
                // The first corner of the solid is used as its base point.
                return solid.GetPointAt(0);
            }
            if (obj is DBText)
            {
                var dbText = obj as DBText;
                return dbText.Position;
            }
            if (obj is AttributeDefinition)
            {
                var attributeDefinition = obj as AttributeDefinition;
                return attributeDefinition.Position;
            }
            var mText = obj as MText;
            if (mText != null)
                return mText.Location;
            if (obj is BlockReference)
            {
                var blockReference = obj as BlockReference;
                return blockReference.Position;
            }
            if (obj is Circle)
            {
                var circle = obj as Circle;
                return circle.Center;
            }
            if (obj is Arc)
            {
                var arc = obj as Arc;
                return arc.Center;
            }
            if (obj is Ellipse)
            {
                var ellipse = obj as Ellipse;
                return ellipse.Center;
            }
            // Any other type gets (Double.MaxValue, Double.MaxValue, 0), which callers can test
            // for instead of catching an exception.
            return new Point3d(Double.MaxValue, Double.MaxValue, 0);
        }

        /// <summary>
        /// 通过句柄获取对象
        /// </summary>
        /// <param name="db"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static DBObject HandleToObj(this Database db, string handle)
        {
            // Returns null when the handle is not valid hex, cannot be resolved, or points to an
            // erased object.
            DBObject objTemp = null;
            try
            {
                using (Transaction r = db.StartTransaction())
                {
                    // Convert.ToInt64 with base 16 accepts a string such as "2A3F" and throws
                    // FormatException on non-hex text; the catch below turns that into a null
                    // return.
                    long v = Convert.ToInt64(handle, 16);
                    Handle v2 = new Handle(v);
                    // createIfNotFound is false, so an unknown handle is not added to the
                    // database.
                    ObjectId oi = db.GetObjectId(false, v2, 0);
                    if (!oi.IsErased)
                    {
                        objTemp = oi.GetObject(OpenMode.ForRead, false);
                    }
                    // Committing hands the object to the caller's transaction, where it stays
                    // open; disposing without a commit would close it before it is returned.
                    r.Commit();
                }
            }
            catch (Exception e2)
            {
                IDictionary data = e2.Data;
                IDictionary data2 = e2.Data;
                data.Remove(data2.Count - 1);
            }
            return objTemp;
        }

        /// <summary>
        /// 通过句柄获取对象
        /// </summary>
        /// <param name="db"></param>
        /// <param name="handle"></param>
        /// <param name="openInErrLayer">是否打开错误图层</param>
        /// <returns></returns>
        public static DBObject HandleToObj(this Database db, string handle, bool openInErrLayer)
        {
            // Same lookup as the overload above, done without starting a transaction.
            DBObject objTemp = null;
            try
            {
                long v = Convert.ToInt64(handle, 16);
                Handle v2 = new Handle(v);
                ObjectId oi;
                oi = db.GetObjectId(false, v2, 0);
                if (!oi.IsErased)
                {
                    objTemp = oi.GetObject(OpenMode.ForRead, false);
                    return objTemp;
                }
                return null;
            }
            catch (Exception e2)
            {
                IDictionary data = e2.Data;
                IDictionary data2 = e2.Data;
                data.Remove(data2.Count - 1);
            }
            return objTemp;
        }

        /// <summary>
        /// 通过句柄获取对象集合 用于显示特定图框列表
        /// </summary>
        /// <param name="db"></param>
        /// <param name="handles"></param>
        /// <returns></returns>
        public static DBObjectCollection HandleToObj(this Database db, params string[] handles)
        {
            // Collects every handle that resolves to a live object; each handle has its own try,
            // so one bad string skips only that entry.
            var list = new DBObjectCollection();
            try
            {
                using (Transaction r = db.StartTransaction())
                {

                    foreach (string v in handles)
                    {
                        try
                        {
                            long v2 = Convert.ToInt64(v, 16);
                            Handle v3 = new Handle(v2);
                            ObjectId oi = db.GetObjectId(false, v3, 0);
                            if (!oi.IsErased)
                            {
                                list.Add(oi.GetObject(OpenMode.ForRead, false));
                            }
                        }
                        catch (Exception e2)
                        {
                            IDictionary data = e2.Data;
                            IDictionary data2 = e2.Data;
                            data.Remove(data2.Count - 1);
                        }
                    }
                    // As above, the objects stay open in the caller's transaction.
                    r.Commit();
                }
            }
            catch (Exception e3)
            {
                e3.Data.Remove(e3.Data.Count - 1);
            }
            return list;
        }

        /// <summary>
        /// 数组转点类
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static DefinePoint ToDFP(this double[] point)
        {
            // At least two coordinates are required; a one-element or empty array throws
            // IndexOutOfRangeException, and a null array fails when Length is read.
            var num = point.Length;
            if (num <= 1)
            {
                var indexOutOfRangeException = new IndexOutOfRangeException("不是有效的坐标数组!");
                throw indexOutOfRangeException;
            }
            return new DefinePoint(point, "");
        }

        /// <summary>
        /// 获取图框点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Point3d ToP3d(this DefinePoint point)
        {
            // A null point is reported with IndexOutOfRangeException.
            if (point == null)
            {
                var definePointNullException = new IndexOutOfRangeException("当前坐标为空!");
                throw definePointNullException;
            }
            // Only X and Y are carried over, and Z is always 0.
            var x = point.X;
            return new Point3d(x, point.Y, 0);
        }

        /// <summary>
        /// The same for a coordinate array: X and Y, with Z 0.
        /// </summary>
        public static Point3d ToP3d(this double[] point)
        {
            return new Point3d(point[0], point[1], 0);
        }

        /// <summary>
        /// 比较两个Point3d是否相等
        /// </summary>
        /// <param name="point"></param>
        /// <param name="point3d"></param>
        /// <returns></returns>
        public static bool EqualOtherPoint(this Point3d point, Point3d point3d)
        {
            // X and Y must each differ by no more than 0.01 inclusive, and Z is ignored; (1.005,
            // 2, 0) equals (1, 2, 5), but (1.02, 2, 0) does not equal (1, 2, 0).
            if (point.X - point3d.X >= -0.01 && point.X - point3d.X <= 0.01)
            {
                var y = point.Y - point3d.Y;
                const double num = -0.01;
                if (y >= num)
                {
                    y = point.Y - point3d.Y;
                    if (y <= 0.01)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 根据图框点判断点是否为线段的端点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="p"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsEndPoint(this Line line, double[] p, double tolerance)
        {
            // The end point is tested first and then the start point, so the result is true if
            // either lies within tolerance of p according to WMMath.InClose.
            if (WMMath.InClose(line.EndPoint, p, tolerance))
            {
                return true;
            }
            if (WMMath.InClose(line.StartPoint, p, tolerance))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 自定义颜色转化基础颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Color GetColor(this DefineColor color)
        {
            // Each channel is narrowed to a byte by an explicit cast with no range check, so the
            // channels are expected to stay within 0 to 255.
            var v = (byte)color.color_R;
            var v2 = (byte)color.color_G;
            var v3 = (byte)color.color_B;
            return Color.FromRgb(v, v2, v3);
        }

        #region 辅助方法(内部)
        /// <summary>
        /// 删除该图纸上面的指定句柄
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="p">字典</param>
        internal static bool DelearHandle(this Database db, Dictionary<string, List<DBResult>> p)
        {
            // Returns true only if at least one object was erased; a null dictionary returns false
            // without opening a transaction.
            if (p == null)
                return false;
            bool flag = false;
            // A single transaction covers every erase, and the changes are kept only by the Diss
            // call after the loops.
            Transaction transaction = db.StartTransaction();
            // Entries with a null or empty key are skipped together with all their results.
            foreach (var item in p)
            {
                if (String.IsNullOrEmpty(item.Key))//如果取得字典的key为空则操作下一步
                {
                    continue;
                }
                foreach (var item1 in item.Value)//取得列表中的 Handles集合
                {
                    if (item1.Handles == null)
                    {
                        continue;
                    }
                    // Handles that are not valid hex or cannot be opened for write throw, and the
                    // empty catch skips them.
                    foreach (var item2 in item1.Handles)
                    {
                        var str = item2;
                        try
                        {
                            var result = Convert.ToInt64(str, 16);
                            var handle = new Handle(result);
                            var id = db.GetObjectId(false, handle, 0);
                            id.GetObject(OpenMode.ForWrite).Erase(true);
                            flag = true;
                        }
                        catch
                        {
                            //不做处理
                        }
                    }
                }
            }
            // Commits and disposes even when nothing was erased.
            transaction.Diss();
            return flag;
        }

        /// <summary>
        /// Same single-transaction erase as the overload above, for a flat result list, with no
        /// success flag.
        /// </summary>
        internal static void DelearHandle(this Database db, List<DBResult> result)
        {
            if (result == null)
                return;
            Transaction transaction = db.StartTransaction();
            foreach (var item1 in result)
            {
                // A result whose Handles is null contributes nothing.
                var handleStr = item1.Handles;
                if (handleStr == null)
                {
                    continue;
                }
                foreach (var item2 in handleStr)
                {
                    var str = item2;
                    try
                    {
                        var value = Convert.ToInt64(str, 16);
                        var handle = new Handle(value);
                        var id = db.GetObjectId(false, handle, 0);
                        // Already erased ids are skipped instead of being opened for write.
                        if (!id.IsErased)
                            id.GetObject(OpenMode.ForWrite).Erase(true);
                    }
                    catch (Exception ex)
                    {
                        // A handle that fails is passed to ERROR, and the loop goes on with the
                        // remaining handles.
                        ERROR(ex);
                    }
                }
            }
            // The erases that succeeded are committed together here.
            transaction.Diss();
        }

        #endregion
    }
}
