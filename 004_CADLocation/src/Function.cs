/*
 * Finds text, multiline text and attribute entities whose text or tag matches a search string, and
 * labels each hit with the floor region whose outline contains or crosses it. The public
 * SelectText builds a wildcard selection filter and asks SelectLayer for region outlines, which
 * are lightweight polylines on a fixed layer. It then runs the private SelectText once per region
 * polygon and once over the whole drawing. A shared id list carries the region hits into that last
 * pass so it can skip them. GetPoint and the other selection methods are standalone helpers.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;

namespace CADLocation
{
    public static class Function
    {
        /// <summary>
        /// Offsets point by distance at angle (radians), measured from the +Y axis toward +X: x =
        /// point[0] + distance·sin angle and y = point[1] + distance·cos angle. For example,
        /// point = (5, 5), distance = 10, angle = π/2 gives (15, 5). Z is always 0.
        /// </summary>
        public static Point3d GetPoint(double[] point, double distance, double angle)
        {
            return new Point3d(distance * Math.Sin(angle) + point[0], distance * Math.Cos(angle) + point[1], 0.0);
        }

        /// <summary>
        /// The same offset with the angle given by its sine and cosine.
        /// </summary>
        public static Point3d GetPoint(Point3d point, double distance, double sin, double cos)
        {
            return new Point3d(distance * sin + point.X, distance * cos + point.Y, 0.0);
        }

        /// <summary>
        /// Uses the same offset rule as the array overload, with the base taken from point.X and
        /// point.Y. point.Z is dropped and the result lies at Z = 0.
        /// </summary>
        public static Point3d GetPoint(Point3d point, double distance, double angle)
        {
            return new Point3d(distance * Math.Sin(angle) + point.X, distance * Math.Cos(angle) + point.Y, 0.0);
        }

        /// <summary>
        /// Chooses the selection mode from its arguments: a crossing polygon when pts is given,
        /// otherwise the whole drawing when selectAll is set, otherwise an interactive prompt. Only
        /// entities are returned. The collection is empty when the selection fails or is cancelled.
        /// </summary>
        public static DBObjectCollection SelectEntitys(TypedValue[] resbuf, Editor ed, Database db, Point3dCollection pts = null, bool selectAll = false)
        {
            Entity entity = null;
            DBObjectCollection dBObjectCollection = new DBObjectCollection();
            PromptSelectionOptions promptSelectionOptions = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(resbuf);
            PromptSelectionResult promptSelectionResult;
            if (pts == null)
            {
                if (selectAll)
                {
                    promptSelectionResult = ed.SelectAll(filter);
                }
                else
                {
                    promptSelectionResult = ed.GetSelection(promptSelectionOptions, filter);
                }
            }
            else
            {
                promptSelectionResult = ed.SelectCrossingPolygon(pts, filter);
            }
            // Any status other than OK, such as a cancelled prompt or no match, falls through to
            // the empty collection.
            if (promptSelectionResult.Status == PromptStatus.OK)
            {
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    SelectionSet value = promptSelectionResult.Value;
                    ObjectId[] objectIds = value.GetObjectIds();
                    for (int i = 0; i < objectIds.Length; i++)
                    {
                        ObjectId id = objectIds[i];
                        // The final true also opens erased objects, and the as cast drops any
                        // selected object that is not an Entity.
                        entity = (transaction.GetObject(id, OpenMode.ForRead, true) as Entity);
                        if (entity != null)
                        {
                            dBObjectCollection.Add(entity);
                        }
                    }
                    transaction.Commit();
                }
            }
            return dBObjectCollection;
        }

        /// <summary>
        /// Never prompts the user: it selects across the whole drawing, or inside the crossing
        /// polygon when pts is given, and returns just the ids.
        /// </summary>
        public static ObjectId[] GetObjectIds(TypedValue[] resbuf, Editor ed, Database db, Point3dCollection pts = null)
        {
            DBObjectCollection selectedSet = new DBObjectCollection();
            PromptSelectionOptions promptSelectionOptions = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(resbuf);
            PromptSelectionResult promptSelectionResult;
            if (pts == null)
            {
                promptSelectionResult = ed.SelectAll(filter);
            }
            else
            {
                promptSelectionResult = ed.SelectCrossingPolygon(pts, filter);
            }
            if (promptSelectionResult.Status == PromptStatus.OK)
            {
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    return promptSelectionResult.Value.GetObjectIds();
                }
            }
            // Callers must handle null here, since a failed or empty selection does not produce an
            // empty array.
            return null;
        }

        /// <summary>
        /// Prompts the user with a filtered selection, or returns null when the prompt does not end
        /// with OK.
        /// </summary>
        public static SelectionSet SelectEntitys(TypedValue[] resbuf, Editor ed)
        {
            PromptSelectionOptions promptSelectionOptions = new PromptSelectionOptions();
            promptSelectionOptions.MessageForAdding = "请选择图元";
            SelectionFilter filter = new SelectionFilter(resbuf);
            PromptSelectionResult selection = ed.GetSelection(promptSelectionOptions, filter);
            if (selection.Status == PromptStatus.OK)
            {
                return selection.Value;
            }
            return null;
        }

        /// <summary>
        /// In fuzzy mode the escaped text is wrapped in '*', so the match is a substring. For
        /// example, "A1" becomes "*A1*". In exact mode '*' is escaped too, so it matches literally.
        /// For example, "A#*" becomes "A`#`*".
        /// </summary>
        public static List<DefineText> SelectText(Document doc, string text, bool isFuzy)
        {
            Database database = doc.Database;
            Editor editor = doc.Editor;
            List<DefineText> list = new List<DefineText>();
            List<TypedValue> list2 = new List<TypedValue>();
            if (isFuzy)
            {
                // A backtick makes the next wildcard character literal. '*' is left unescaped
                // here, so a '*' typed by the user still acts as a wildcard.
                text = string.Concat(new string[]
                {
                    "*",
                    text.Replace("[", "`[").Replace("]", "`]").Replace(",", "`,").Replace("#", "`#"),
                    "*"
                });
            }
            else
            {
                text = text.Replace("*", "`*").Replace("#", "`#").Replace("[", "`[").Replace("]", "`]").Replace(",", "`,");
            }
            // Filter: (TEXT or MTEXT whose DXF code 1 text matches) OR (ATTDEF or ATTRIB whose
            // code 2 tag matches). For attributes, the tag is matched, not the value.
            list2.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "<AND"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            list2.Add(new TypedValue((int)DxfCode.Start, "TEXT"));
            list2.Add(new TypedValue((int)DxfCode.Start, "MTEXT"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            list2.Add(new TypedValue((int)DxfCode.Text, text));
            list2.Add(new TypedValue((int)DxfCode.Operator, "AND>"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "<AND"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            list2.Add(new TypedValue((int)DxfCode.Start, "ATTDEF"));
            list2.Add(new TypedValue((int)DxfCode.Start, "ATTRIB"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "<OR"));
            list2.Add(new TypedValue((int)DxfCode.AttributeTag, text));
            list2.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "AND>"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "OR>"));
            List<Layer> list3 = SelectLayer(doc);
            List<ObjectId> list4 = new List<ObjectId>();
            bool flag = false;
            // The per-region passes run only when SelectLayer returned at least one region and
            // the first region has a non-empty Handle. The placeholder region from SelectLayer has
            // an empty Handle, so it never enters this loop.
            if (list3 != null && list3.Count > 0 && !string.IsNullOrEmpty(list3[0].Handle))
            {
                foreach (Layer current in list3)
                {
                    if (string.IsNullOrEmpty(list3[0].Guid))
                    {
                        break;
                    }
                    List<ObjectId> list5 = new List<ObjectId>();
                    // Each region gets a fresh id list, so an entity that lies in two region
                    // polygons is reported once for each region.
                    SelectText(database, editor, current.Name, list2, current.Pts, list5, list, false);
                    list4.AddRange(list5);
                    flag = true;
                }
            }
            // The whole-drawing pass is labelled with a fixed name. When any region pass ran, flag
            // makes this pass skip the ids already collected in list4, so only text outside every
            // region is added here.
            SelectText(database, editor, "全局空间", list2, null, list4, list, flag);
            return list;
        }

        /// <summary>
        /// Selects with the given filter inside pts, or across the whole drawing when pts is null.
        /// It appends one DefineText, labelled with ssname, per matching object and records every
        /// visited id in res. If the selection yields null, nothing is added.
        /// </summary>
        private static void SelectText(Database Database, Editor Editor, string ssname, List<TypedValue> typedValues, Point3dCollection pts, List<ObjectId> res, List<DefineText> texts, bool isCheack)
        {
            ObjectId[] array = SelectionHelp.SelectEntitys(Editor, Database, typedValues.ToArray(), pts, true);
            if (array != null)
            {
                // ObjectId.GetObject below opens objects through the top transaction, so this
                // transaction must stay open until the loop ends.
                Transaction transaction = Database.StartTransaction();
                // With isCheack set, ids already in res are skipped, and each new id is added to
                // res so it also cannot repeat within this pass.
                if (isCheack)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (!res.Contains(array[i]))
                        {
                            DBObject @object = array[i].GetObject(OpenMode.ForRead);
                            if (@object is DBText)
                            {
                                texts.Add(new DefineText(ssname, @object as DBText));
                            }
                            else if (@object is MText)
                            {
                                texts.Add(new DefineText(ssname, @object as MText));
                            }
                            else if (@object is AttributeDefinition)
                            {
                                texts.Add(new DefineText(ssname, @object as AttributeDefinition));
                            }
                            else if (@object is AttributeReference)
                            {
                                texts.Add(new DefineText(ssname, @object as AttributeReference));
                            }
                            // The id is recorded even when the object is none of the four text
                            // types, so a later pass will skip it.
                            res.Add(array[i]);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < array.Length; j++)
                    {
                        DBObject object2 = array[j].GetObject(OpenMode.ForRead);
                        if (object2 is DBText)
                        {
                            texts.Add(new DefineText(ssname, object2 as DBText));
                        }
                        else if (object2 is MText)
                        {
                            texts.Add(new DefineText(ssname, object2 as MText));
                        }
                        else if (object2 is AttributeDefinition)
                        {
                            texts.Add(new DefineText(ssname, object2 as AttributeDefinition));
                        }
                        else if (object2 is AttributeReference)
                        {
                            texts.Add(new DefineText(ssname, object2 as AttributeReference));
                        }
                        // No duplicate check here: every selected id is appended to res, which the
                        // caller merges into the shared list.
                        res.Add(array[j]);
                    }
                }
                transaction.Dispose();
            }
        }

        /// <summary>
        /// Reads the floor regions as lightweight polylines on the fixed layer. Each region's name,
        /// heights and count come from the polyline's extended data, and its vertices become the
        /// crossing polygon. When no such polyline exists, a single placeholder region is returned
        /// instead.
        /// </summary>
        private static List<Layer> SelectLayer(Document doc)
        {
            List<Layer> list = new List<Layer>();
            List<TypedValue> list2 = new List<TypedValue>();
            list2.Add(new TypedValue((int)DxfCode.Operator, "<AND"));
            list2.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            list2.Add(new TypedValue((int)DxfCode.LayerName, "CCZA楼层专用图层"));
            list2.Add(new TypedValue((int)DxfCode.Operator, "AND>"));
            DBObjectCollection dBObjectCollection = SelectionHelp.SelectEntitys(doc.Editor, doc.Database, list2.ToArray());
            Layer item;
            // Placeholder bounds start inverted (max at double.MaxValue, min at double.MinValue),
            // so any real point would widen them. Its Handle is empty and it has no polygon.
            if (dBObjectCollection == null || dBObjectCollection.Count == 0)
            {
                string layerName = "";
                string layerHeight = "";
                string layerCount = "3.0";
                string downHeight = "0";
                string handle = "";
                string guid = "1";
                double[] array = new double[]
                {
                    double.MaxValue,
                    double.MaxValue
                };
                double[] array2 = new double[]
                {
                    double.MinValue,
                    double.MinValue
                };
                item = new Layer(layerName, layerHeight, layerCount, downHeight, handle, guid, null, array, array2);
                list.Add(item);
            }
            else
            {
                foreach (DBObject dBObject in dBObjectCollection)
                {
                    if (dBObject is Polyline)
                    {
                        Polyline polyline = dBObject as Polyline;
                        string handle2 = polyline.Handle.ToString();
                        // Region data is read from extended data stored under a fixed application
                        // name on the polyline. A polyline without that data leaves layer as null.
                        DefineXData Xdata = XDataHelp.GetXdata(polyline, "CCZA楼层数据");
                        Layer layer = null;
                        Point3dCollection pts = Help.GetPts(polyline);
                        if (Xdata != null)
                        {
                            string layerName2 = Xdata.LayerName;
                            string handle3 = handle2;
                            string layerHeight2 = Xdata.LayerHeight;
                            string downHeight2 = Xdata.DownHeight;
                            string dwgguid = handle2;
                            string layerCount2 = Xdata.LayerCount;
                            Point3dCollection pts2 = pts;
                            // The bounding box corners are stored as coordinate arrays for the
                            // region.
                            double[] maxPts = polyline.Bounds.Value.MaxPoint.ToArray();
                            double[] minPts = polyline.Bounds.Value.MinPoint.ToArray();
                            layer = new Layer(layerName2, handle3, layerHeight2, downHeight2, dwgguid, layerCount2, pts2, maxPts, minPts);
                        }
                        if (layer != null)
                        {
                            list.Add(layer);
                        }
                    }
                }
            }
            return list;
        }
    }
}
