/*
 * The rest of Help: the outline points of a floor, the type filter a sample entity gives, the
 * floors of the current drawing, the marker block made from the samples, and the matching of
 * sample groups: a candidate of the basic entity becomes a marker when, for every other sample,
 * an entity of its kind lies at that sample's distance from the candidate's base point.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CADLocation
{
    public partial class Help
    {
        /// <summary>
        /// 多段线顶点
        /// </summary>
        public static Point3dCollection GetPts(Polyline pline)
        {
            Point3dCollection pts = new Point3dCollection();
            for (int i = 0; i < pline.NumberOfVertices; i++)
            {
                pts.Add(pline.GetPoint3dAt(i));
            }
            return pts;
        }

        /// <summary>
        /// Entities of the sample's kind on its layer (and, for a block, of its block name); null
        /// for a kind the matching does not know.
        /// </summary>
        public static List<TypedValue> GetTypes(Entity entity)
        {
            string start;
            if (entity is Line) start = "LINE";
            else if (entity is Polyline) start = "LWPOLYLINE";
            else if (entity is Polyline2d) start = "POLYLINE";
            else if (entity is Solid) start = "SOLID";
            else if (entity is AttributeDefinition) start = "ATTDEF";
            else if (entity is DBText) start = "TEXT";
            else if (entity is MText) start = "MTEXT";
            else if (entity is BlockReference) start = "INSERT";
            else if (entity is Circle) start = "CIRCLE";
            else if (entity is Arc) start = "ARC";
            else if (entity is Ellipse) start = "ELLIPSE";
            else return null;
            List<TypedValue> types = new List<TypedValue>();
            types.Add(new TypedValue((int)DxfCode.Start, start));
            types.Add(new TypedValue((int)DxfCode.LayerName, entity.Layer));
            if (entity is BlockReference)
                types.Add(new TypedValue((int)DxfCode.BlockName, (entity as BlockReference).Name));
            return types;
        }

        /// <summary>
        /// 当前图纸的全部楼层: one Layer per floor outline with floor data, or, without any, the
        /// placeholder floor that holds the whole drawing.
        /// </summary>
        static List<Layer> GetLayer()
        {
            List<Layer> layers = new List<Layer>();
            List<TypedValue> typeValues = new List<TypedValue>();
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "<AND"));
            typeValues.Add(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"));
            typeValues.Add(new TypedValue((int)DxfCode.LayerName, "CCZA楼层专用图层"));
            typeValues.Add(new TypedValue((int)(DxfCode.Operator), "AND>"));
            DBObjectCollection coll = SelectionHelp.SelectEntitys(ed, db, typeValues.ToArray());
            if (coll != null)
                foreach (var item in coll)
                {
                    Polyline pline = item as Polyline;
                    var data = pline == null ? null : XDataHelp.GetXdata(pline, "CCZA楼层数据");
                    if (data == null)
                        continue;
                    string handle = pline.Handle.ToString();
                    layers.Add(new Layer(data.LayerName, handle, data.LayerHeight, data.DownHeight, handle, data.LayerCount, GetPts(pline),
                        pline.Bounds.Value.MaxPoint.ToArray(), pline.Bounds.Value.MinPoint.ToArray()));
                }
            if (layers.Count == 0)
                layers.Add(new Layer(doc.Name, "@_BELSAVEX_@2D6A881C-656C-4660-874F-E7EA1D768718", "3.0", "0",
                    "@_BELSAVEX_@2D6A881C-656C-4660-874F-E7EA1D768718", "1", null,
                    new double[] { double.MaxValue, double.MaxValue }, new double[] { double.MinValue, double.MinValue }));
            return layers;
        }

        /// <summary>
        /// 创建标记块. A single block sample is its own marker (createBlock false); otherwise a new
        /// definition holds copies of all samples, turned back by the basic entity's rotation about
        /// the basic point, which is its base point (createBlock true).
        /// </summary>
        static ObjectId CreateBlock(DefineDatas datas, Transaction transaction)
        {
            List<Entity> others = new List<Entity>();
            foreach (System.Collections.IEnumerable list in new System.Collections.IEnumerable[] { datas.blocks, datas.cirs, datas.arcs,
                datas.ellipses, datas.solids, datas.plines, datas.pline2ds, datas.lines, datas.attdefs, datas.texts, datas.mtexts })
            {
                if (list != null)
                    others.AddRange(list.Cast<Entity>());
            }
            if (datas.basic is BlockReference && others.Count == 0)
            {
                datas.createBlock = false;
                return (datas.basic as BlockReference).BlockTableRecord;
            }
            datas.createBlock = true;
            BlockTable bt = transaction.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
            BlockTableRecord btr = new BlockTableRecord();
            btr.Name = "CCZA图块识别" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            btr.Origin = datas.basicPoint;
            ObjectId id = bt.Add(btr);
            transaction.AddNewlyCreatedDBObject(btr, true);
            Matrix3d back = Matrix3d.Rotation(-datas.rotation, Vector3d.ZAxis, datas.basicPoint);
            others.Insert(0, datas.basic);
            foreach (Entity ent in others)
            {
                Entity copy = ent.GetTransformedCopy(back);
                btr.AppendEntity(copy);
                transaction.AddNewlyCreatedDBObject(copy, true);
            }
            return id;
        }

        public partial class Data
        {
            public Data(DBObjectCollection basic, List<BasicData> lines, List<BasicData> plines, List<BasicData> pline2ds, List<BasicData> texts,
                List<BasicData> attdefs, List<BasicData> mtexts, List<BasicData> solids, List<BasicData> blocks, List<BasicData> cirs,
                List<BasicData> arcs, List<BasicData> ellipses)
            {
                Basic = basic;
                Lines = lines;
                Plines = plines;
                Pline2ds = pline2ds;
                Texts = texts;
                Attdefs = attdefs;
                MTexts = mtexts;
                Solids = solids;
                Blocks = blocks;
                Cirs = cirs;
                Arcs = arcs;
                Ellipses = ellipses;
            }

            /// <summary>
            /// Each candidate of the basic entity whose every sample finds a partner at the sample's
            /// distance (to within 0.1% of it, or 0.001) from the candidate's base point, mapped to
            /// those partners. A partner serves one candidate only.
            /// </summary>
            public Dictionary<DBObject, List<DBObject>> Calc()
            {
                var result = new Dictionary<DBObject, List<DBObject>>();
                var used = new HashSet<DBObject>();
                var samples = new[] { Lines, Plines, Pline2ds, Texts, Attdefs, MTexts, Solids, Blocks, Cirs, Arcs, Ellipses }
                    .Where(list => list != null).SelectMany(list => list).ToList();
                if (Basic == null)
                    return result;
                foreach (DBObject candidate in Basic)
                {
                    Point3d basePoint = candidate.GetBasicPoint();
                    var partners = new List<DBObject>();
                    foreach (BasicData sample in samples)
                    {
                        double tolerance = Math.Max(0.001, sample.Length * 0.001);
                        DBObject partner = sample.Objs.Cast<DBObject>().FirstOrDefault(o => o != candidate && !used.Contains(o) && !partners.Contains(o)
                            && Math.Abs(o.GetBasicPoint().DistanceTo(basePoint) - sample.Length) <= tolerance);
                        if (partner == null)
                            break;
                        partners.Add(partner);
                    }
                    if (partners.Count < samples.Count || used.Contains(candidate))
                        continue;
                    used.Add(candidate);
                    foreach (var p in partners) used.Add(p);
                    result.Add(candidate, partners);
                }
                return result;
            }
        }

        public partial class BasicData
        {
            public BasicData(double length, DBObjectCollection objs)
            {
                Length = length;
                Objs = objs;
            }
        }
    }
}
