// Stand-in for AutoCAD: its COM types (namespace AutoCAD), written from the callers in 004, 007 and 009.
// They work on the same in-memory drawing as the .NET API: an AcadDocument stands over a Document and an
// AcadEntity over an Entity. They are MarshalByRefObjects, so another process can use them over .NET
// Remoting as it would use COM objects. Points are double[] (x, y, z), and a failure is a COMException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Color = Autodesk.AutoCAD.Colors.Color;

namespace AutoCAD
{
    public enum AcWindowState { acNorm = 1, acMin = 2, acMax = 3 }

    public enum AcSelect
    {
        acSelectionSetWindow = 0,
        acSelectionSetCrossing = 1,
        acSelectionSetFence = 2,
        acSelectionSetPrevious = 3,
        acSelectionSetLast = 4,
        acSelectionSetAll = 5,
        acSelectionSetWindowPolygon = 6,
        acSelectionSetCrossingPolygon = 7
    }

    public enum AcColor { acByBlock = 0, acRed = 1, acYellow = 2, acGreen = 3, acCyan = 4, acBlue = 5, acMagenta = 6, acWhite = 7, acByLayer = 256 }

    public enum AcColorMethod { acColorMethodByLayer = 192, acColorMethodByBlock = 193, acColorMethodByRGB = 194, acColorMethodByACI = 195, acColorMethodForeground = 197 }

    public enum ACAD_LWEIGHT
    {
        acLnWtByLwDefault = -3, acLnWtByBlock = -2, acLnWtByLayer = -1,
        acLnWt000 = 0, acLnWt005 = 5, acLnWt009 = 9, acLnWt013 = 13, acLnWt015 = 15, acLnWt018 = 18, acLnWt020 = 20,
        acLnWt025 = 25, acLnWt030 = 30, acLnWt035 = 35, acLnWt040 = 40, acLnWt050 = 50, acLnWt053 = 53, acLnWt060 = 60,
        acLnWt070 = 70, acLnWt080 = 80, acLnWt090 = 90, acLnWt100 = 100, acLnWt106 = 106, acLnWt120 = 120,
        acLnWt140 = 140, acLnWt158 = 158, acLnWt200 = 200, acLnWt211 = 211
    }

    public enum AcActiveSpace { acPaperSpace = 0, acModelSpace = 1 }

    /// <summary>Base of the COM objects: they live as long as the program (no lease runs out).</summary>
    public abstract class ComObject : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;

        internal static COMException Fail(string message) => new COMException(message, unchecked((int)0x80020009));
        internal static bool Given(object o) => o != null && !(o is Missing) && o != Type.Missing;

        internal static double[] Arr(Point3d p) => new[] { p.X, p.Y, p.Z };

        internal static Point3d Pt(object o)
        {
            if (o is double[] d) return new Point3d(d[0], d[1], d.Length > 2 ? d[2] : 0);
            if (o is object[] a) return new Point3d(Convert.ToDouble(a[0]), Convert.ToDouble(a[1]), a.Length > 2 ? Convert.ToDouble(a[2]) : 0);
            if (o is Point3d p) return p;
            throw Fail("Invalid point");
        }

        /// <summary>Variables come back as COM gives them: points as double[].</summary>
        internal static object ToCom(object v) =>
            v is Point3d p ? (object)Arr(p) : v is Point2d q ? new[] { q.X, q.Y } : v;

        /// <summary>A selection filter from COM's two arrays (group codes and values).</summary>
        internal static SelectionFilter Filter(object filterType, object filterData)
        {
            if (!Given(filterType)) return null;
            var codes = ((Array)filterType).Cast<object>().Select(Convert.ToInt32).ToArray();
            var data = ((Array)filterData).Cast<object>().ToArray();
            return new SelectionFilter(codes.Select((c, i) => new TypedValue(c, data[i])).ToArray());
        }
    }

    public class AcadState : ComObject
    {
        internal AcadState(bool quiescent) { IsQuiescent = quiescent; }
        public bool IsQuiescent { get; }
    }

    public class AcadApplication : ComObject
    {
        internal static readonly AcadApplication Instance = new AcadApplication();
        readonly List<string> arx = new List<string>();
        AcadApplication() { }

        public string Name => "AutoCAD";
        public string Version => Autodesk.AutoCAD.ApplicationServices.Core.Application.Version.ToString();
        public string Caption => "AutoCAD - [" + (ActiveDocument?.Name ?? "") + "]";
        /// <summary>
        /// Visible and WindowState only record the value in this stub, whereas AutoCAD shows,
        /// hides, minimizes or maximizes its main window.
        /// </summary>
        public bool Visible { get; set; } = true;
        public AcWindowState WindowState { get; set; } = AcWindowState.acNorm;
        public AcadApplication Application => this;
        public AcadDocuments Documents => new AcadDocuments();

        public AcadDocument ActiveDocument
        {
            get => AcadDocument.For(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument);
            set => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = value.doc;
        }

        /// <summary>Idle when no command runs and no prompt waits.</summary>
        public AcadState GetAcadState() => new AcadState(AcadStub.CommandLine.IsQuiescent);

        /// <summary>Makes the objects COM creates by name; here a colour.</summary>
        public object GetInterfaceObject(string ProgID)
        {
            // Only colour ProgIDs give an object in this stub; AutoCAD can create any registered
            // ActiveX object from its ProgID.
            if (ProgID.StartsWith("AutoCAD.AcCmColor", StringComparison.OrdinalIgnoreCase)) return new AcadAcCmColor();
            throw Fail("Problem in loading application");
        }

        /// <summary>Records an ObjectARX module as loaded; a missing file fails as it would in the host.</summary>
        public void LoadArx(string Name)
        {
            if (!System.IO.File.Exists(Name)) throw Fail("LoadArx failed");
            if (!arx.Contains(Name)) arx.Add(Name);
        }

        public void UnloadArx(string Name) => arx.Remove(Name);
        public object ListArx() => arx.ToArray();
        /// <summary>
        /// Update does nothing in this stub, unlike AutoCAD, which redraws its window.
        /// </summary>
        public void Update() { }
        public void Quit() => Session.QuitStarting();

        #region Zoom (the active document's view)

        static Editor Ed => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
        readonly Stack<ViewTableRecord> views = new Stack<ViewTableRecord>();

        void SetView(Point3d min, Point3d max)
        {
            views.Push(Ed.GetCurrentView());
            var v = Ed.GetCurrentView();
            v.CenterPoint = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2);
            v.Height = Math.Max(max.Y - min.Y, 1e-6);
            v.Width = Math.Max(max.X - min.X, 1e-6);
            Ed.SetCurrentView(v);
        }

        public void ZoomExtents()
        {
            Database db = Ed.Document.Database;
            db.UpdateExt(true);
            if (db.Extmin.X <= db.Extmax.X) SetView(db.Extmin, db.Extmax);
        }

        /// <summary>
        /// ZoomAll zooms to the drawing extents in this stub; AutoCAD zooms to whichever is larger,
        /// the drawing limits or the extents.
        /// </summary>
        public void ZoomAll() => ZoomExtents();
        public void ZoomWindow(object LowerLeft, object UpperRight) => SetView(Pt(LowerLeft), Pt(UpperRight));

        public void ZoomCenter(object Center, double Magnify)
        {
            Point3d c = Pt(Center);
            double h = Magnify, w = Ed.GetCurrentView().Width / Math.Max(1e-6, Ed.GetCurrentView().Height) * h;
            SetView(new Point3d(c.X - w / 2, c.Y - h / 2, 0), new Point3d(c.X + w / 2, c.Y + h / 2, 0));
        }

        /// <summary>
        /// ScaleType is ignored in this stub, so every scale acts relative to the current view;
        /// AutoCAD also supports absolute and paper-space-relative scaling.
        /// </summary>
        public void ZoomScaled(double scale, int ScaleType)
        {
            var v = Ed.GetCurrentView();
            SetView(new Point3d(v.CenterPoint.X - v.Width / 2 / scale, v.CenterPoint.Y - v.Height / 2 / scale, 0),
                    new Point3d(v.CenterPoint.X + v.Width / 2 / scale, v.CenterPoint.Y + v.Height / 2 / scale, 0));
        }

        public void ZoomPrevious()
        {
            if (views.Count > 0) Ed.SetCurrentView(views.Pop());
        }

        #endregion
    }

    public interface IAcadDocuments : IEnumerable
    {
        int Count { get; }
        AcadDocument Item(object Index);
        AcadDocument Add(object Name = null);
        AcadDocument Open(string Name, object ReadOnly = null, object Password = null);
    }

    /// <summary>
    /// The documents. Calls may pass Missing for an argument left out, which cannot travel between
    /// processes: this object goes to the caller by value and leaves such arguments out before the
    /// call goes on to the application (AcadDocumentsCore).
    /// </summary>
    [Serializable]
    public sealed class AcadDocuments : IAcadDocuments
    {
        readonly AcadDocumentsCore core = new AcadDocumentsCore();
        static object A(object o) => o is Missing ? null : o;
        public int Count => core.Count;
        public AcadDocument Item(object Index) => core.Item(Index);
        public AcadDocument Add(object Name = null) => core.Add(A(Name));
        public AcadDocument Open(string Name, object ReadOnly = null, object Password = null) => core.Open(Name, A(ReadOnly), A(Password));
        public IEnumerator GetEnumerator() => core.GetEnumerator();
    }

    public sealed class AcadDocumentsCore : ComObject, IEnumerable
    {
        static List<Document> Docs => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Cast<Document>().ToList();
        public int Count => Docs.Count;
        public AcadDocument Item(object Index) =>
            AcadDocument.For(Index is string s ? Docs.FirstOrDefault(d => string.Equals(d.Name, s, StringComparison.OrdinalIgnoreCase)) : Docs[Convert.ToInt32(Index)]) ?? throw Fail("Key not found");
        /// <summary>
        /// AutoCAD takes this argument as the name of a template drawing to start the new document
        /// from; this stub uses it as the new document's name instead, and the document starts
        /// empty.
        /// </summary>
        public AcadDocument Add(object Name = null) =>
            AcadDocument.For(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Add(Given(Name) ? (string)Name : "Drawing" + (Count + 1) + ".dwg"));
        public IEnumerator GetEnumerator() => Docs.Select(AcadDocument.For).ToList().GetEnumerator();

        /// <summary>
        /// Opens a drawing file as a document of that name. Drawing files are not read here: the document
        /// starts empty. A missing file fails as it would in the host.
        /// </summary>
        public AcadDocument Open(string Name, object ReadOnly = null, object Password = null)
        {
            // ReadOnly and Password are ignored in this stub; AutoCAD opens the drawing read-only
            // when asked and uses the password for an encrypted file.
            if (!System.IO.File.Exists(Name)) throw Fail("Error opening drawing");
            return AcadDocument.For(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Add(Name));
        }
    }

    public class AcadDocument : ComObject
    {
        static readonly ConditionalWeakTable<Document, AcadDocument> docs = new ConditionalWeakTable<Document, AcadDocument>();
        static readonly ConditionalWeakTable<DBObject, AcadObject> objs = new ConditionalWeakTable<DBObject, AcadObject>();
        internal readonly Document doc;
        readonly AcadSelectionSets sets;
        AcadDocument(Document doc) { this.doc = doc; sets = new AcadSelectionSets(this); }

        internal static AcadDocument For(Document d) => d == null ? null : docs.GetValue(d, x => new AcadDocument(x));

        /// <summary>The COM object over a database object: one per object, of the kind that fits it.</summary>
        internal static AcadObject Wrap(DBObject o)
        {
            if (o == null) return null;
            return objs.GetValue(o, x =>
            {
                switch (x)
                {
                    case Line _: return new AcadLine(x);
                    case Polyline _: return new AcadLWPolyline(x);
                    case AttributeReference _: return new AcadAttributeReference(x);
                    case AttributeDefinition _: return new AcadAttribute(x);
                    case DBText _: return new AcadText(x);
                    case MText _: return new AcadMText(x);
                    case Circle _: return new AcadCircle(x);
                    case BlockReference _: return new AcadBlockReference(x);
                    case Entity _: return new AcadEntity(x);
                    case LayerTableRecord _: return new AcadLayer(x);
                    case BlockTableRecord b: return b.Name.Equals(BlockTableRecord.ModelSpace, StringComparison.OrdinalIgnoreCase) ? new AcadModelSpace(x) : new AcadBlock(x);
                    default: return new AcadObject(x);
                }
            });
        }

        internal Database Db => doc.Database;
        public string Name => System.IO.Path.GetFileName(doc.Name);
        public string FullName => doc.Name;
        public string Path => System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(doc.Name));
        public bool ReadOnly => doc.IsReadOnly;
        public bool Active => doc.IsActive;
        public AcadApplication Application => AcadApplication.Instance;
        /// <summary>
        /// ActiveSpace only records the value in this stub, whereas AutoCAD switches the document
        /// between model space and paper space.
        /// </summary>
        public AcActiveSpace ActiveSpace { get; set; } = AcActiveSpace.acModelSpace;
        public AcadModelSpace ModelSpace => (AcadModelSpace)Wrap(((BlockTable)Db.BlockTableId.Target)[BlockTableRecord.ModelSpace].Target);
        public AcadBlocks Blocks => new AcadBlocks(this);
        public AcadLayers Layers => new AcadLayers(this);
        public AcadSelectionSets SelectionSets => sets;
        public AcadUtility Utility => new AcadUtility(this);

        public AcadLayer ActiveLayer
        {
            get => (AcadLayer)Wrap(Db.Clayer.Target);
            set => Db.Clayer = value.Obj.ObjectId;
        }

        public object GetVariable(string Name) => ToCom(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(Name));
        public void SetVariable(string Name, object Value) => Session.SetVariable(Name, Value, true);

        /// <summary>Queues text on the command line, as if typed.</summary>
        public void SendCommand(string Command) => AcadStub.CommandLine.Send(Command, false);

        // As the embedded COM interop types do, the object comes back untyped (dynamic), so callers assign it to
        // the interface they expect.
        public dynamic HandleToObject(string Handle)
        {
            if (!long.TryParse(Handle, System.Globalization.NumberStyles.HexNumber, null, out long h) || !Db.TryGetObjectId(new Handle(h), out ObjectId id) || id.IsErased)
                throw Fail("Invalid object handle");
            return Wrap(id.Target);
        }

        public AcadObject ObjectIdToObject(long ObjectID) => (AcadObject)HandleToObject(ObjectID.ToString("X"));
        public void Activate() => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = doc;
        /// <summary>
        /// Regen does nothing in this stub, unlike AutoCAD, which regenerates the drawing's
        /// display.
        /// </summary>
        public void Regen(int WhichViewports) { }
        /// <summary>
        /// Save and SaveAs write nothing in this stub; AutoCAD writes the drawing to its file, and
        /// SaveAs writes it under the new name and format.
        /// </summary>
        public void Save() { }
        public void SaveAs(string FullFileName, object SaveAsType = null, object vSecurityParams = null) { }
        /// <summary>
        /// SaveChanges and FileName are ignored in this stub, so closing never saves; AutoCAD saves
        /// the drawing first when SaveChanges is true.
        /// </summary>
        public void Close(object SaveChanges = null, object FileName = null) => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Close(doc);
    }

    public class AcadObject : ComObject
    {
        internal readonly DBObject Obj;
        internal AcadObject(DBObject obj) { Obj = obj; }

        internal Database Db => Obj.Database;
        public string Handle => Obj.Handle.ToString();
        public long ObjectID => Obj.Handle.Value;
        public long OwnerID => Obj.OwnerId.Handle.Value;
        public string ObjectName => "AcDb" + Obj.GetType().Name.Replace("DB", "");
        public AcadApplication Application => AcadApplication.Instance;
        public AcadDocument Document => AcadDocument.For(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.GetDocument(Db));

        public void Delete()
        {
            if (Obj.IsErased) throw Fail("Object was erased");
            Obj.Erase();
        }

        /// <summary>Extended data from two arrays: group codes and values (the first pair names the application).</summary>
        public void SetXData(object XDataType, object XDataValue)
        {
            var codes = ((Array)XDataType).Cast<object>().Select(Convert.ToInt32).ToArray();
            var vals = ((Array)XDataValue).Cast<object>().ToArray();
            // The program registers no application name over COM (it names its XData by a handle or "CCZA"): a 1001 name is registered here.
            var apps = (RegAppTable)Db.RegAppTableId.Target;
            foreach (string app in codes.Select((c, i) => c == 1001 ? Convert.ToString(vals[i]) : null).Where(a => a != null && !apps.Has(a))) apps.Add(new RegAppTableRecord { Name = app });
            try
            {
                Obj.XData = new ResultBuffer(codes.Select((c, i) => new TypedValue(c, c >= 1010 && c <= 1033 && !(vals[i] is Point3d) ? Pt(vals[i]) : vals[i])).ToArray());
            }
            catch (Autodesk.AutoCAD.Runtime.Exception e)
            {
                throw Fail(e.Message);
            }
        }

        public void GetXData(string AppName, out object XDataType, out object XDataValue)
        {
            ResultBuffer rb = string.IsNullOrEmpty(AppName) ? Obj.XData : Obj.GetXDataForApplication(AppName);
            TypedValue[] v = rb?.AsArray() ?? new TypedValue[0];
            XDataType = v.Length == 0 ? null : v.Select(t => t.TypeCode).ToArray();
            XDataValue = v.Length == 0 ? null : v.Select(t => ToCom(t.Value)).ToArray();
        }
    }

    public class AcadAcCmColor : ComObject
    {
        Color color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, 256);
        internal AcadAcCmColor() { }
        internal AcadAcCmColor(Color c) { color = c; }
        internal Color Value => color;

        public AcColor ColorIndex
        {
            get => (AcColor)color.ColorIndex;
            set => color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)value);
        }

        public AcColorMethod ColorMethod
        {
            get => color.IsByLayer ? AcColorMethod.acColorMethodByLayer : color.IsByBlock ? AcColorMethod.acColorMethodByBlock
                 : color.IsByColor ? AcColorMethod.acColorMethodByRGB : AcColorMethod.acColorMethodByACI;
            set
            {
                // Only ByLayer and ByBlock change the colour in this stub, and any other method
                // leaves it as it was; AutoCAD applies the other colour methods as well.
                if (value == AcColorMethod.acColorMethodByLayer) color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, 256);
                else if (value == AcColorMethod.acColorMethodByBlock) color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByBlock, 0);
            }
        }

        public int Red => color.ColorValue.R;
        public int Green => color.ColorValue.G;
        public int Blue => color.ColorValue.B;
        public string ColorName => color.ColorName;
        public string BookName => color.BookName;
        public void SetRGB(int Red, int Green, int Blue) => color = Color.FromRgb((byte)Red, (byte)Green, (byte)Blue);
        /// <summary>Releases the colour object; nothing else holds it.</summary>
        public void Delete() { }
    }

    public class AcadEntity : AcadObject
    {
        internal AcadEntity(DBObject obj) : base(obj) { }
        internal Entity Ent => (Entity)Obj;

        public string Layer
        {
            get => Ent.Layer;
            set { try { Ent.Layer = value; } catch (Autodesk.AutoCAD.Runtime.Exception) { throw Fail("Key not found"); } }
        }

        public string Linetype { get => Ent.Linetype; set => Ent.Linetype = value; }
        public double LinetypeScale { get => Ent.LinetypeScale; set => Ent.LinetypeScale = value; }
        public bool Visible { get => Ent.Visible; set => Ent.Visible = value; }
        public ACAD_LWEIGHT Lineweight { get => (ACAD_LWEIGHT)(int)Ent.LineWeight; set => Ent.LineWeight = (LineWeight)(int)value; }
        public AcColor color { get => (AcColor)Ent.ColorIndex; set => Ent.ColorIndex = (int)value; }

        /// <summary>A copy of the colour; assigning one sets the entity's colour.</summary>
        public AcadAcCmColor TrueColor { get => new AcadAcCmColor(Ent.Color); set => Ent.Color = value.Value; }

        public string EntityName => ObjectName;
        /// <summary>
        /// Update and Highlight do nothing in this stub; AutoCAD redraws the entity and turns its
        /// highlighting on or off.
        /// </summary>
        public void Update() { }
        public void Highlight(bool HighlightFlag) { }

        public void GetBoundingBox(out object MinPoint, out object MaxPoint)
        {
            Extents3d e = Ent.GeometricExtents;
            MinPoint = Arr(e.MinPoint);
            MaxPoint = Arr(e.MaxPoint);
        }

        public void Move(object FromPoint, object ToPoint) => Ent.TransformBy(Matrix3d.Displacement(Pt(ToPoint) - Pt(FromPoint)));
        public void Rotate(object BasePoint, double RotationAngle) => Ent.TransformBy(Matrix3d.Rotation(RotationAngle, Vector3d.ZAxis, Pt(BasePoint)));
        public void ScaleEntity(object BasePoint, double ScaleFactor) => Ent.TransformBy(Matrix3d.Scaling(ScaleFactor, Pt(BasePoint)));

        /// <summary>A copy in the same block.</summary>
        public object Copy()
        {
            var c = (Entity)Ent.Clone();
            var owner = (BlockTableRecord)Ent.OwnerId.Target;
            owner.AppendEntity(c);
            return AcadDocument.Wrap(c);
        }

        public object IntersectWith(object IntersectObject, int option)
        {
            var pts = new Point3dCollection();
            Ent.IntersectWith(((AcadEntity)IntersectObject).Ent, (Intersect)option, pts, IntPtr.Zero, IntPtr.Zero);
            return pts.SelectMany(p => Arr(p)).ToArray();
        }

        public object Explode()
        {
            var set = new DBObjectCollection();
            Ent.Explode(set);
            var owner = (BlockTableRecord)Ent.OwnerId.Target;
            return set.Cast<Entity>().Select(e => { owner.AppendEntity(e); return (object)AcadDocument.Wrap(e); }).ToArray();
        }
    }

    public class AcadLine : AcadEntity
    {
        internal AcadLine(DBObject obj) : base(obj) { }
        Line L => (Line)Obj;
        public object StartPoint { get => Arr(L.StartPoint); set => L.StartPoint = Pt(value); }
        public object EndPoint { get => Arr(L.EndPoint); set => L.EndPoint = Pt(value); }
        public double Length => L.Length;
        public double Angle => L.Angle;
        public object Delta => Arr(Point3d.Origin + L.Delta);
    }

    public class AcadLWPolyline : AcadEntity
    {
        internal AcadLWPolyline(DBObject obj) : base(obj) { }
        Polyline P => (Polyline)Obj;

        /// <summary>The vertices as x1, y1, x2, y2, ...</summary>
        public object Coordinates
        {
            get => Enumerable.Range(0, P.NumberOfVertices).SelectMany(i => new[] { P.GetPoint2dAt(i).X, P.GetPoint2dAt(i).Y }).ToArray();
            set
            {
                double[] d = ((Array)value).Cast<object>().Select(Convert.ToDouble).ToArray();
                while (P.NumberOfVertices > d.Length / 2) P.RemoveVertexAt(P.NumberOfVertices - 1);
                for (int i = 0; i < d.Length / 2; i++)
                    if (i < P.NumberOfVertices) P.SetPointAt(i, new Point2d(d[2 * i], d[2 * i + 1]));
                    else P.AddVertexAt(i, new Point2d(d[2 * i], d[2 * i + 1]), 0, 0, 0);
            }
        }

        public bool Closed { get => P.Closed; set => P.Closed = value; }
        public double Length => P.Length;
        public double Area => P.Area;
        public double ConstantWidth { get => P.ConstantWidth; set => P.ConstantWidth = value; }
        public double Elevation { get => P.Elevation; set => P.Elevation = value; }
        public double GetBulge(int Index) => P.GetBulgeAt(Index);
        public void SetBulge(int Index, double bulge) => P.SetBulgeAt(Index, bulge);
        public void AddVertex(int Index, object vertex) { double[] d = (double[])vertex; P.AddVertexAt(Index, new Point2d(d[0], d[1]), 0, 0, 0); }

        public object Offset(double Distance)
        {
            var owner = (BlockTableRecord)P.OwnerId.Target;
            return P.GetOffsetCurves(Distance).Cast<Entity>().Select(e => { owner.AppendEntity(e); return (object)AcadDocument.Wrap(e); }).ToArray();
        }
    }

    public class AcadText : AcadEntity
    {
        internal AcadText(DBObject obj) : base(obj) { }
        DBText T => (DBText)Obj;
        public string TextString { get => T.TextString; set => T.TextString = value; }
        public object InsertionPoint { get => Arr(T.Position); set => T.Position = Pt(value); }
        public object TextAlignmentPoint { get => Arr(T.AlignmentPoint); set => T.AlignmentPoint = Pt(value); }
        public double Height { get => T.Height; set => T.Height = value; }
        public double Rotation { get => T.Rotation; set => T.Rotation = value; }
        public double ScaleFactor { get => T.WidthFactor; set => T.WidthFactor = value; }
        public string StyleName => T.TextStyleName;
    }

    public class AcadAttribute : AcadText
    {
        internal AcadAttribute(DBObject obj) : base(obj) { }
        AttributeDefinition A => (AttributeDefinition)Obj;
        public string TagString { get => A.Tag; set => A.Tag = value; }
        public string PromptString { get => A.Prompt; set => A.Prompt = value; }
        public bool Constant { get => A.Constant; set => A.Constant = value; }
        public bool Invisible { get => A.Invisible; set => A.Invisible = value; }
    }

    public class AcadAttributeReference : AcadText
    {
        internal AcadAttributeReference(DBObject obj) : base(obj) { }
        AttributeReference A => (AttributeReference)Obj;
        public string TagString { get => A.Tag; set => A.Tag = value; }
        public bool Invisible { get => A.Invisible; set => A.Invisible = value; }
        public bool Constant => A.IsConstant;
    }

    public class AcadMText : AcadEntity
    {
        internal AcadMText(DBObject obj) : base(obj) { }
        MText M => (MText)Obj;
        public string TextString { get => M.Contents; set => M.Contents = value; }
        public object InsertionPoint { get => Arr(M.Location); set => M.Location = Pt(value); }
        public double Height { get => M.TextHeight; set => M.TextHeight = value; }
        public double Width { get => M.Width; set => M.Width = value; }
        public double Rotation { get => M.Rotation; set => M.Rotation = value; }
    }

    public class AcadCircle : AcadEntity
    {
        internal AcadCircle(DBObject obj) : base(obj) { }
        Circle C => (Circle)Obj;
        public object Center { get => Arr(C.Center); set => C.Center = Pt(value); }
        public double Radius { get => C.Radius; set => C.Radius = value; }
        public double Diameter { get => C.Diameter; set => C.Diameter = value; }
        public double Area => C.Area;
        public double Circumference => C.Circumference;
    }

    public class AcadBlockReference : AcadEntity
    {
        internal AcadBlockReference(DBObject obj) : base(obj) { }
        BlockReference B => (BlockReference)Obj;
        public string Name => B.Name;
        /// <summary>
        /// EffectiveName gives the same value as Name in this stub; for a dynamic block reference,
        /// AutoCAD gives the name of the original block rather than that of its anonymous block.
        /// </summary>
        public string EffectiveName => B.Name;
        public object InsertionPoint { get => Arr(B.Position); set => B.Position = Pt(value); }
        public double Rotation { get => B.Rotation; set => B.Rotation = value; }
        public double XScaleFactor { get => B.ScaleFactors.X; set => B.ScaleFactors = new Scale3d(value, B.ScaleFactors.Y, B.ScaleFactors.Z); }
        public double YScaleFactor { get => B.ScaleFactors.Y; set => B.ScaleFactors = new Scale3d(B.ScaleFactors.X, value, B.ScaleFactors.Z); }
        public double ZScaleFactor { get => B.ScaleFactors.Z; set => B.ScaleFactors = new Scale3d(B.ScaleFactors.X, B.ScaleFactors.Y, value); }
        public bool HasAttributes => B.AttributeCollection.Count > 0;

        /// <summary>The attribute references, as an array of objects.</summary>
        public dynamic GetAttributes() => B.AttributeCollection.Cast<ObjectId>().Select(id => (object)AcadDocument.Wrap(id.Target)).ToArray();

        public object GetConstantAttributes() =>
            ((BlockTableRecord)B.BlockTableRecord.Target).Cast<ObjectId>().Select(id => id.Target).OfType<AttributeDefinition>()
                .Where(a => a.Constant).Select(a => (object)AcadDocument.Wrap(a)).ToArray();
    }

    public class AcadLayer : AcadObject
    {
        internal AcadLayer(DBObject obj) : base(obj) { }
        LayerTableRecord L => (LayerTableRecord)Obj;
        public string Name { get => L.Name; set => L.Name = value; }
        public bool LayerOn { get => !L.IsOff; set => L.IsOff = !value; }
        public bool Freeze
        {
            get => L.IsFrozen;
            set
            {
                if (value && Db.Clayer == L.ObjectId) throw Fail("Invalid layer");
                L.IsFrozen = value;
            }
        }
        public bool Lock { get => L.IsLocked; set => L.IsLocked = value; }
        public string Description { get => L.Description; set => L.Description = value; }
        public AcadAcCmColor TrueColor { get => new AcadAcCmColor(L.Color); set => L.Color = value.Value; }
        public AcColor color { get => (AcColor)L.Color.ColorIndex; set => L.Color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)value); }
        public ACAD_LWEIGHT Lineweight { get => (ACAD_LWEIGHT)(int)L.LineWeight; set => L.LineWeight = (LineWeight)(int)value; }
    }

    public class AcadLayers : ComObject, IEnumerable
    {
        readonly AcadDocument doc;
        internal AcadLayers(AcadDocument doc) { this.doc = doc; }
        LayerTable Table => (LayerTable)doc.Db.LayerTableId.Target;
        List<ObjectId> Ids => Table.Cast<ObjectId>().ToList();
        public int Count => Ids.Count;

        public AcadLayer Item(object Index)
        {
            if (Index is string s) return Table.Has(s) ? (AcadLayer)AcadDocument.Wrap(Table[s].Target) : throw Fail("Key not found");
            int i = Convert.ToInt32(Index);
            if (i < 0 || i >= Count) throw Fail("Index out of range");
            return (AcadLayer)AcadDocument.Wrap(Ids[i].Target);
        }

        public AcadLayer Add(string Name)
        {
            if (!Table.Has(Name)) Table.Add(new LayerTableRecord { Name = Name });
            return Item(Name);
        }

        public IEnumerator GetEnumerator() => Ids.Select(id => AcadDocument.Wrap(id.Target)).ToList().GetEnumerator();
    }

    /// <summary>A block definition: its entities, and methods that add new ones to it.</summary>
    public class AcadBlock : AcadObject, IEnumerable
    {
        internal AcadBlock(DBObject obj) : base(obj) { }
        BlockTableRecord B => (BlockTableRecord)Obj;
        public string Name { get => B.Name; set => B.Name = value; }
        public object Origin { get => Arr(B.Origin); set => B.Origin = Pt(value); }
        List<ObjectId> Ids => B.Cast<ObjectId>().ToList();
        public int Count => Ids.Count;
        public AcadEntity Item(object Index) => (AcadEntity)AcadDocument.Wrap(Ids[Convert.ToInt32(Index)].Target);
        public IEnumerator GetEnumerator() => Ids.Select(id => AcadDocument.Wrap(id.Target)).ToList().GetEnumerator();

        T Append<T>(Entity e) where T : AcadEntity
        {
            e.SetDatabaseDefaults(Db);
            B.AppendEntity(e);
            return (T)AcadDocument.Wrap(e);
        }

        public AcadLine AddLine(object StartPoint, object EndPoint) => Append<AcadLine>(new Line(Pt(StartPoint), Pt(EndPoint)));
        public AcadCircle AddCircle(object Center, double Radius) => Append<AcadCircle>(new Circle(Pt(Center), Vector3d.ZAxis, Radius));
        public AcadEntity AddPoint(object Point) => Append<AcadEntity>(new DBPoint(Pt(Point)));

        public AcadText AddText(string TextString, object InsertionPoint, double Height) =>
            Append<AcadText>(new DBText { TextString = TextString, Position = Pt(InsertionPoint), Height = Height, TextStyleId = Db.Textstyle });

        public AcadMText AddMText(object InsertionPoint, double Width, string Text) =>
            Append<AcadMText>(new MText { Location = Pt(InsertionPoint), Width = Width, Contents = Text, TextStyleId = Db.Textstyle });

        /// <summary>A polyline through x1, y1, x2, y2, ...</summary>
        public AcadLWPolyline AddLightWeightPolyline(object VerticesList)
        {
            double[] d = ((Array)VerticesList).Cast<object>().Select(Convert.ToDouble).ToArray();
            if (d.Length < 4 || d.Length % 2 != 0) throw Fail("Invalid input");
            var p = new Polyline();
            for (int i = 0; i < d.Length / 2; i++) p.AddVertexAt(i, new Point2d(d[2 * i], d[2 * i + 1]), 0, 0, 0);
            return Append<AcadLWPolyline>(p);
        }

        /// <summary>A reference to a block of the drawing, with its attributes filled from their definitions.</summary>
        public AcadBlockReference InsertBlock(object InsertionPoint, string Name, double Xscale, double Yscale, double Zscale, double Rotation, object Password = null)
        {
            var bt = (BlockTable)Db.BlockTableId.Target;
            // Only blocks already defined in the drawing can be inserted in this stub, and
            // Password is ignored; AutoCAD also accepts the path of a drawing file and inserts
            // that drawing as a block.
            if (!bt.Has(Name)) throw Fail("Key not found");
            var br = new BlockReference(Pt(InsertionPoint), bt[Name]) { ScaleFactors = new Scale3d(Xscale, Yscale, Zscale), Rotation = Rotation };
            AcadBlockReference r = Append<AcadBlockReference>(br);
            foreach (ObjectId id in (BlockTableRecord)bt[Name].Target)
                if (id.Target is AttributeDefinition ad && !ad.Constant)
                {
                    var ar = new AttributeReference();
                    ar.SetAttributeFromBlock(ad, br.BlockTransform);
                    br.AttributeCollection.AppendAttribute(ar);
                }
            return r;
        }
    }

    public class AcadModelSpace : AcadBlock
    {
        internal AcadModelSpace(DBObject obj) : base(obj) { }
    }

    public class AcadBlocks : ComObject, IEnumerable
    {
        readonly AcadDocument doc;
        internal AcadBlocks(AcadDocument doc) { this.doc = doc; }
        BlockTable Table => (BlockTable)doc.Db.BlockTableId.Target;
        public int Count => Table.Cast<ObjectId>().Count();
        public AcadBlock Item(object Index) =>
            Index is string s ? (Table.Has(s) ? (AcadBlock)AcadDocument.Wrap(Table[s].Target) : throw Fail("Key not found"))
                              : (AcadBlock)AcadDocument.Wrap(Table.Cast<ObjectId>().ElementAt(Convert.ToInt32(Index)).Target);
        public AcadBlock Add(object InsertionPoint, string Name)
        {
            if (!Table.Has(Name)) Table.Add(new BlockTableRecord { Name = Name, Origin = Pt(InsertionPoint) });
            return Item(Name);
        }
        public IEnumerator GetEnumerator() => Table.Cast<ObjectId>().Select(id => AcadDocument.Wrap(id.Target)).ToList().GetEnumerator();
    }

    public class AcadSelectionSets : ComObject, IEnumerable
    {
        readonly AcadDocument doc;
        internal readonly List<AcadSelectionSetCore> sets = new List<AcadSelectionSetCore>();
        internal AcadSelectionSets(AcadDocument doc) { this.doc = doc; }
        public int Count => sets.Count;

        public AcadSelectionSet Add(string Name)
        {
            if (sets.Any(s => s.Name == Name)) throw Fail("Duplicate record name");
            var set = new AcadSelectionSetCore(doc, this, Name);
            sets.Add(set);
            return new AcadSelectionSet(set);
        }

        public AcadSelectionSet Item(object Index) =>
            new AcadSelectionSet(Index is string s ? sets.FirstOrDefault(x => x.Name == s) ?? throw Fail("Key not found") : sets[Convert.ToInt32(Index)]);

        public IEnumerator GetEnumerator() => sets.Select(x => new AcadSelectionSet(x)).ToList().GetEnumerator();
    }

    /// <summary>
    /// A named selection set. Goes to the caller by value, leaving out Missing arguments before the call
    /// goes on to the set itself (AcadSelectionSetCore), as Missing cannot travel between processes.
    /// </summary>
    [Serializable]
    public sealed class AcadSelectionSet : IEnumerable
    {
        internal readonly AcadSelectionSetCore core;
        internal AcadSelectionSet(AcadSelectionSetCore core) { this.core = core; }
        static object A(object o) => o is Missing ? null : o;
        public string Name => core.Name;
        public int Count => core.Count;
        public AcadEntity Item(object Index) => core.Item(Index);
        public IEnumerator GetEnumerator() => core.GetEnumerator();
        public void SelectOnScreen(object FilterType = null, object FilterData = null) => core.SelectOnScreen(A(FilterType), A(FilterData));
        public void Select(AcSelect Mode, object Point1 = null, object Point2 = null, object FilterType = null, object FilterData = null) =>
            core.Select(Mode, A(Point1), A(Point2), A(FilterType), A(FilterData));
        public void SelectByPolygon(AcSelect Mode, object PointsList, object FilterType = null, object FilterData = null) =>
            core.SelectByPolygon(Mode, PointsList, A(FilterType), A(FilterData));
        public void AddItems(object Items) => core.AddItems(Items);
        public void RemoveItems(object Objects) => core.RemoveItems(Objects);
        public void Clear() => core.Clear();
        public void Erase() => core.Erase();
        public void Delete() => core.Delete();
        public void Highlight(bool HighlightFlag) => core.Highlight(HighlightFlag);
        public void Update() => core.Update();
    }

    public sealed class AcadSelectionSetCore : ComObject, IEnumerable
    {
        readonly AcadDocument doc;
        readonly AcadSelectionSets owner;
        readonly List<ObjectId> ids = new List<ObjectId>();
        internal AcadSelectionSetCore(AcadDocument doc, AcadSelectionSets owner, string name) { this.doc = doc; this.owner = owner; Name = name; }

        public string Name { get; }
        List<ObjectId> Live => ids.Where(i => !i.IsErased).ToList();
        public int Count => Live.Count;
        public AcadEntity Item(object Index) => (AcadEntity)AcadDocument.Wrap(Live[Convert.ToInt32(Index)].Target);
        public IEnumerator GetEnumerator() => Live.Select(i => AcadDocument.Wrap(i.Target)).ToList().GetEnumerator();

        void Take(PromptSelectionResult r)
        {
            if (r.Status != PromptStatus.OK) return;
            foreach (ObjectId id in r.Value.GetObjectIds()) if (!ids.Contains(id)) ids.Add(id);
        }

        Editor Ed => doc.doc.Editor;

        /// <summary>The user picks on the command line (see EditorInput.cs for the forms of answer).</summary>
        public void SelectOnScreen(object FilterType = null, object FilterData = null) =>
            Take(Ed.GetSelection(new PromptSelectionOptions(), Filter(FilterType, FilterData)));

        public void Select(AcSelect Mode, object Point1 = null, object Point2 = null, object FilterType = null, object FilterData = null)
        {
            SelectionFilter f = Filter(FilterType, FilterData);
            switch (Mode)
            {
                case AcSelect.acSelectionSetWindow: Take(Ed.SelectWindow(Pt(Point1), Pt(Point2), f)); break;
                case AcSelect.acSelectionSetCrossing: Take(Ed.SelectCrossingWindow(Pt(Point1), Pt(Point2), f)); break;
                case AcSelect.acSelectionSetPrevious: Take(Ed.SelectPrevious()); break;
                case AcSelect.acSelectionSetLast: Take(Ed.SelectLast()); break;
                case AcSelect.acSelectionSetAll: Take(Ed.SelectAll(f)); break;
                default: throw Fail("Invalid argument");
            }
        }

        public void SelectByPolygon(AcSelect Mode, object PointsList, object FilterType = null, object FilterData = null)
        {
            double[] d = ((Array)PointsList).Cast<object>().Select(Convert.ToDouble).ToArray();
            var pts = new Point3dCollection();
            for (int i = 0; i + 2 < d.Length; i += 3) pts.Add(new Point3d(d[i], d[i + 1], d[i + 2]));
            SelectionFilter f = Filter(FilterType, FilterData);
            switch (Mode)
            {
                case AcSelect.acSelectionSetFence: Take(Ed.SelectFence(pts, f)); break;
                case AcSelect.acSelectionSetWindowPolygon: Take(Ed.SelectWindowPolygon(pts, f)); break;
                case AcSelect.acSelectionSetCrossingPolygon: Take(Ed.SelectCrossingPolygon(pts, f)); break;
                default: throw Fail("Invalid argument");
            }
        }

        public void RemoveItems(object Objects)
        {
            foreach (AcadEntity e in (Array)Objects) ids.Remove(e.Obj.ObjectId);
        }

        public void Clear() => ids.Clear();
        public void Erase() { foreach (ObjectId id in Live) id.Target.Erase(); ids.Clear(); }
        public void Delete() { ids.Clear(); owner.sets.Remove(this); }
        // Object ids are process-bound: the entities travel as COM objects.
        public void AddItems(object Items)
        {
            foreach (AcadEntity e in (Array)Items) if (!ids.Contains(e.Obj.ObjectId)) ids.Add(e.Obj.ObjectId);
        }
        /// <summary>
        /// Highlight and Update do nothing in this stub; AutoCAD highlights the set's entities and
        /// redraws them.
        /// </summary>
        public void Highlight(bool HighlightFlag) { }
        public void Update() { }
    }

    /// <summary>
    /// Prompts on the command line. Goes to the caller by value, leaving out Missing arguments before the
    /// call goes on to the application (AcadUtilityCore), as Missing cannot travel between processes.
    /// </summary>
    [Serializable]
    public sealed class AcadUtility
    {
        readonly AcadUtilityCore core;
        internal AcadUtility(AcadDocument doc) { core = new AcadUtilityCore(doc); }
        static object A(object o) => o is Missing ? null : o;
        public void Prompt(string Message) => core.Prompt(Message);
        public object GetPoint(object Point = null, object Prompt = null) => core.GetPoint(A(Point), A(Prompt));
        public object GetCorner(object Point, object Prompt = null) => core.GetCorner(Point, A(Prompt));
        public string GetString(int HasSpaces, object Prompt = null) => core.GetString(HasSpaces, A(Prompt));
        public void GetEntity(out object PickedObject, out object PickedPoint, object Prompt = null) => core.GetEntity(out PickedObject, out PickedPoint, A(Prompt));
        public double GetDistance(object Point = null, object Prompt = null) => core.GetDistance(A(Point), A(Prompt));
        public int GetInteger(object Prompt = null) => core.GetInteger(A(Prompt));
        public double GetReal(object Prompt = null) => core.GetReal(A(Prompt));
        public object PolarPoint(object Point, double Angle, double Distance) => core.PolarPoint(Point, Angle, Distance);
    }

    /// <summary>Prompts on the command line (answers as in EditorInput.cs); input that is not given fails.</summary>
    public sealed class AcadUtilityCore : ComObject
    {
        readonly AcadDocument doc;
        internal AcadUtilityCore(AcadDocument doc) { this.doc = doc; }
        Editor Ed => doc.doc.Editor;
        static string Msg(object prompt) => Given(prompt) ? (string)prompt : "";

        public void Prompt(string Message) => Ed.WriteMessage(Message);

        public object GetPoint(object Point = null, object Prompt = null)
        {
            var o = new PromptPointOptions(Msg(Prompt));
            if (Given(Point)) { o.BasePoint = Pt(Point); o.UseBasePoint = true; }
            PromptPointResult r = Ed.GetPoint(o);
            if (r.Status != PromptStatus.OK) throw Fail(r.Status == PromptStatus.Keyword ? "User input is a keyword" : r.Status == PromptStatus.None ? "Null input" : "Method 'GetPoint' of object 'IAcadUtility' failed");
            return Arr(r.Value);
        }

        public object GetCorner(object Point, object Prompt = null)
        {
            PromptPointResult r = Ed.GetCorner(new PromptCornerOptions(Msg(Prompt), Pt(Point)));
            if (r.Status != PromptStatus.OK) throw Fail("Null input");
            return Arr(r.Value);
        }

        public string GetString(int HasSpaces, object Prompt = null)
        {
            PromptResult r = Ed.GetString(new PromptStringOptions(Msg(Prompt)) { AllowSpaces = HasSpaces != 0 });
            if (r.Status != PromptStatus.OK) throw Fail("User input is a keyword");
            return r.StringResult;
        }

        public void GetEntity(out object PickedObject, out object PickedPoint, object Prompt = null)
        {
            PromptEntityResult r = Ed.GetEntity(Msg(Prompt));
            if (r.Status != PromptStatus.OK) throw Fail("Null input");
            PickedObject = AcadDocument.Wrap(r.ObjectId.Target);
            PickedPoint = Arr(r.PickedPoint);
        }

        public double GetDistance(object Point = null, object Prompt = null)
        {
            var o = new PromptDistanceOptions(Msg(Prompt));
            if (Given(Point)) { o.BasePoint = Pt(Point); o.UseBasePoint = true; }
            PromptDoubleResult r = Ed.GetDistance(o);
            if (r.Status != PromptStatus.OK) throw Fail("Null input");
            return r.Value;
        }

        public int GetInteger(object Prompt = null)
        {
            PromptIntegerResult r = Ed.GetInteger(Msg(Prompt));
            if (r.Status != PromptStatus.OK) throw Fail("Null input");
            return r.Value;
        }

        public double GetReal(object Prompt = null)
        {
            PromptDoubleResult r = Ed.GetDouble(Msg(Prompt));
            if (r.Status != PromptStatus.OK) throw Fail("Null input");
            return r.Value;
        }

        public object PolarPoint(object Point, double Angle, double Distance)
        {
            Point3d p = Pt(Point);
            return Arr(p + new Vector3d(Math.Cos(Angle), Math.Sin(Angle), 0) * Distance);
        }
    }
}
