// Stand-in for AutoCAD: the host's own drawing commands, enough to put entities in a drawing for the
// add-in to work on. Each prints the handles of what it creates.
//   LINE      points one per line, Enter ends            PLINE   points, Enter ends, C closes
//   CIRCLE    centre, radius                             TEXT    start point, height, angle (degrees), text
//   INSERT    block name, point, scale, angle (degrees), then each attribute's value
//   LAYER     a layer name: made if new, and made current
//   BLOCKICON a block name (or *): makes the blocks' preview icons
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace AcadStub.Host
{
    /// <summary>
    /// Seven drawing commands are registered with the host's command line. Each asks its questions
    /// through the active document's editor and returns quietly on any answer that isn't OK. What
    /// it builds is appended to the current space in a transaction, and each new handle is printed.
    /// Only the basic prompt path of each AutoCAD command is offered.
    /// </summary>
    static class DrawingCommands
    {
        static Document Doc => Application.DocumentManager.MdiActiveDocument;
        static Editor Ed => Doc.Editor;

        public static void Register()
        {
            CommandLine.Register(new CommandInfo("LINE", CommandFlags.Modal, Line));
            CommandLine.Register(new CommandInfo("PLINE", CommandFlags.Modal, Pline));
            CommandLine.Register(new CommandInfo("CIRCLE", CommandFlags.Modal, Circle));
            CommandLine.Register(new CommandInfo("TEXT", CommandFlags.Modal, Text));
            CommandLine.Register(new CommandInfo("INSERT", CommandFlags.Modal, Insert));
            CommandLine.Register(new CommandInfo("LAYER", CommandFlags.Modal, Layer));
            CommandLine.Register(new CommandInfo("BLOCKICON", CommandFlags.Modal, BlockIcon));
        }

        /// <summary>Adds entities to the current space in one transaction and prints their handles.</summary>
        static void Add(params Entity[] entities)
        {
            Database db = Doc.Database;
            using (Transaction tr = db.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (Entity e in entities)
                {
                    e.SetDatabaseDefaults(db);
                    space.AppendEntity(e);
                    tr.AddNewlyCreatedDBObject(e, true);
                    Ed.WriteMessage("Created {0} {1}\n", e.GetType().Name, e.Handle);
                }
                tr.Commit();
            }
        }

        static void Line()
        {
            PromptPointResult first = Ed.GetPoint("\nSpecify first point: ");
            if (first.Status != PromptStatus.OK) return;
            Point3d from = first.Value;
            while (true)
            {
                // Points are the only answer here; AutoCAD's LINE also offers Undo and Close.
                PromptPointResult next = Ed.GetPoint(new PromptPointOptions("\nSpecify next point: ") { AllowNone = true, BasePoint = from, UseBasePoint = true });
                if (next.Status != PromptStatus.OK) return;
                Add(new Line(from, next.Value));
                from = next.Value;
            }
        }

        static void Pline()
        {
            PromptPointResult first = Ed.GetPoint("\nSpecify start point: ");
            if (first.Status != PromptStatus.OK) return;
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(first.Value.X, first.Value.Y), 0, 0, 0);
            pl.Elevation = first.Value.Z;
            while (true)
            {
                // Close is the only keyword here; AutoCAD's PLINE also offers Arc, Halfwidth,
                // Length, Undo and Width.
                var o = new PromptPointOptions("\nSpecify next point or [Close]: ", "Close") { AllowNone = true };
                PromptPointResult next = Ed.GetPoint(o);
                if (next.Status == PromptStatus.Cancel) return;
                if (next.Status == PromptStatus.Keyword) { pl.Closed = true; break; }
                if (next.Status != PromptStatus.OK) break;
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(next.Value.X, next.Value.Y), 0, 0, 0);
            }
            if (pl.NumberOfVertices > 1) Add(pl);
        }

        static void Circle()
        {
            // Only a centre and a radius are taken; AutoCAD's CIRCLE also offers 3P, 2P, Ttr and
            // Diameter.
            PromptPointResult c = Ed.GetPoint("\nSpecify center point for circle: ");
            if (c.Status != PromptStatus.OK) return;
            PromptDoubleResult r = Ed.GetDistance(new PromptDistanceOptions("\nSpecify radius of circle: ") { BasePoint = c.Value, UseBasePoint = true, AllowNegative = false, AllowZero = false });
            if (r.Status != PromptStatus.OK) return;
            Add(new Circle(c.Value, Vector3d.ZAxis, r.Value));
        }

        static void Text()
        {
            // No Justify or Style option is offered here, unlike AutoCAD's TEXT.
            PromptPointResult p = Ed.GetPoint("\nSpecify start point of text: ");
            if (p.Status != PromptStatus.OK) return;
            PromptDoubleResult h = Ed.GetDistance(new PromptDistanceOptions("\nSpecify height <2.5>: ") { BasePoint = p.Value, UseBasePoint = true, UseDefaultValue = true, DefaultValue = 2.5, AllowNegative = false, AllowZero = false });
            if (h.Status != PromptStatus.OK) return;
            PromptDoubleResult a = Ed.GetDouble(new PromptDoubleOptions("\nSpecify rotation angle of text <0>: ") { UseDefaultValue = true, DefaultValue = 0 });
            if (a.Status != PromptStatus.OK) return;
            PromptResult t = Ed.GetString(new PromptStringOptions("\nEnter text: ") { AllowSpaces = true });
            if (t.Status != PromptStatus.OK) return;
            Add(new DBText { Position = p.Value, Height = h.Value, Rotation = a.Value * Math.PI / 180, TextString = t.StringResult });
        }

        static void Insert()
        {
            Database db = Doc.Database;
            PromptResult name = Ed.GetString("\nEnter block name: ");
            if (name.Status != PromptStatus.OK) return;
            var bt = (BlockTable)db.BlockTableId.GetObject(OpenMode.ForRead);
            // A name missing from the block table is refused here, where AutoCAD's -INSERT would
            // look for a drawing file of that name.
            if (!bt.Has(name.StringResult)) { Ed.WriteMessage("Block \"{0}\" not found.\n", name.StringResult); return; }
            PromptPointResult p = Ed.GetPoint("\nSpecify insertion point: ");
            if (p.Status != PromptStatus.OK) return;
            PromptDoubleResult s = Ed.GetDouble(new PromptDoubleOptions("\nEnter scale factor <1>: ") { UseDefaultValue = true, DefaultValue = 1, AllowZero = false });
            if (s.Status != PromptStatus.OK) return;
            PromptDoubleResult a = Ed.GetDouble(new PromptDoubleOptions("\nSpecify rotation angle <0>: ") { UseDefaultValue = true, DefaultValue = 0 });
            if (a.Status != PromptStatus.OK) return;
            ObjectId btrId = bt[name.StringResult];
            var br = new BlockReference(p.Value, btrId) { ScaleFactors = new Scale3d(s.Value), Rotation = a.Value * Math.PI / 180 };
            using (Transaction tr = db.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                br.SetDatabaseDefaults(db);
                space.AppendEntity(br);
                tr.AddNewlyCreatedDBObject(br, true);
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead))
                {
                    if (!(tr.GetObject(id, OpenMode.ForRead) is AttributeDefinition ad) || ad.Constant) continue;
                    var ar = new AttributeReference();
                    ar.SetAttributeFromBlock(ad, br.BlockTransform);
                    PromptResult v = Ed.GetString(new PromptStringOptions("\n" + (ad.Prompt.Length > 0 ? ad.Prompt : ad.Tag) + " <" + ad.TextString + ">: ") { AllowSpaces = true });
                    if (v.Status != PromptStatus.OK) return;
                    if (v.StringResult.Length > 0) ar.TextString = v.StringResult;
                    br.AttributeCollection.AppendAttribute(ar);
                    tr.AddNewlyCreatedDBObject(ar, true);
                }
                tr.Commit();
            }
            Ed.WriteMessage("Created BlockReference {0}\n", br.Handle);
        }

        static void Layer()
        {
            Database db = Doc.Database;
            // Only a layer name is taken, unlike AutoCAD's -LAYER, which first asks for an option
            // such as Make or Set.
            PromptResult name = Ed.GetString(new PromptStringOptions("\nEnter layer name to make current: ") { AllowSpaces = true });
            if (name.Status != PromptStatus.OK || name.StringResult.Length == 0) return;
            using (Transaction tr = db.StartTransaction())
            {
                var lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                if (!lt.Has(name.StringResult))
                {
                    var ltr = new LayerTableRecord { Name = name.StringResult };
                    lt.Add(ltr);
                    tr.AddNewlyCreatedDBObject(ltr, true);
                    Ed.WriteMessage("Created LayerTableRecord {0}\n", ltr.Handle);
                }
                db.Clayer = lt[name.StringResult];
                tr.Commit();
            }
        }

        /// <summary>Draws each block's entities into a 32 by 32 icon, as BLOCKICON does.</summary>
        static void BlockIcon()
        {
            Database db = Doc.Database;
            PromptResult name = Ed.GetString(new PromptStringOptions("\nEnter block names <*>: ") { UseDefaultValue = true, DefaultValue = "*" });
            if (name.Status != PromptStatus.OK) return;
            int made = 0;
            using (Transaction tr = db.StartTransaction())
            {
                foreach (ObjectId id in (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))
                {
                    var btr = (BlockTableRecord)tr.GetObject(id, OpenMode.ForRead);
                    if (btr.IsLayout || (name.StringResult != "*" && !btr.Name.Equals(name.StringResult, StringComparison.OrdinalIgnoreCase))) continue;
                    btr.UpgradeOpen();
                    btr.PreviewIcon = Draw(btr);
                    made++;
                }
                tr.Commit();
            }
            Ed.WriteMessage("{0} block icons updated.\n", made);
        }

        /// <summary>
        /// The icon is only a sketch: each curve is traced through 33 points sampled along its
        /// length, and any other entity becomes its bounding box, where AutoCAD renders the block's
        /// graphics.
        /// </summary>
        static Bitmap Draw(BlockTableRecord btr)
        {
            var ext = new Extents3d();
            var ents = btr.Cast<ObjectId>().Select(i => (Entity)i.GetObject(OpenMode.ForRead)).Where(e => !(e is AttributeDefinition)).ToList();
            foreach (Entity e in ents) if (e.Bounds is Extents3d x) ext.AddExtents(x);
            var bmp = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.Black);
                if (ents.Count == 0) return bmp;
                double w = Math.Max(ext.MaxPoint.X - ext.MinPoint.X, 1e-9), h = Math.Max(ext.MaxPoint.Y - ext.MinPoint.Y, 1e-9);
                double k = 30 / Math.Max(w, h);
                Func<Point3d, PointF> map = p => new PointF((float)(1 + (p.X - ext.MinPoint.X) * k), (float)(31 - (p.Y - ext.MinPoint.Y) * k));
                foreach (Entity e in ents)
                {
                    if (e is Curve c)
                    {
                        double len = c.GetDistanceAtParameter(c.EndParam);
                        var pts = Enumerable.Range(0, 33).Select(i => map(c.GetPointAtDist(len * i / 32))).ToArray();
                        g.DrawLines(Pens.White, pts);
                    }
                    else if (e.Bounds is Extents3d b)
                        g.DrawRectangle(Pens.White, map(new Point3d(b.MinPoint.X, b.MaxPoint.Y, 0)).X, map(new Point3d(b.MinPoint.X, b.MaxPoint.Y, 0)).Y,
                                        (float)((b.MaxPoint.X - b.MinPoint.X) * k), (float)((b.MaxPoint.Y - b.MinPoint.Y) * k));
                }
            }
            return bmp;
        }
    }
}
