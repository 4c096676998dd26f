// Stand-in for AutoCAD: Autodesk.AutoCAD.DatabaseServices (the drawing database, its ids, transactions,
// symbol tables, dictionaries and extended data), written from the project's callers.
// The drawing lives in memory: each object gets a handle when it joins a database, and an ObjectId
// refers to the live object. A transaction keeps a copy of each object it opens for write and puts
// it back if it ends without Commit; objects it added are taken out again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    [Serializable]
    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;
        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
        public override bool Equals(object obj) => obj is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        /// <summary>Upper-case hexadecimal, as handles are written.</summary>
        public override string ToString() => Value.ToString("X");
    }

    /// <summary>The place of one object in a database; an object that takes over another's id takes its slot.</summary>
    internal sealed class IdSlot
    {
        internal DBObject Obj;
        internal Database Db;
        internal long Handle;
    }

    /// <summary>Refers to one object of a database.</summary>
    public struct ObjectId : IComparable<ObjectId>
    {
        readonly IdSlot slot;
        internal ObjectId(IdSlot slot) { this.slot = slot; }
        internal DBObject Target => slot?.Obj;
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => slot == null;
        public bool IsValid => slot != null;
        public bool IsErased => Target != null && Target.IsErased;
        /// <summary>
        /// IsEffectivelyErased only repeats IsErased in this stub; in AutoCAD it is also true when
        /// an object that owns this one has been erased.
        /// </summary>
        public bool IsEffectivelyErased => IsErased;
        public Handle Handle => new Handle(slot == null ? 0 : slot.Handle);
        public Database Database => slot?.Db;
        public Database OriginalDatabase => slot?.Db;
        /// <summary>The DXF name of the object's class, e.g. LINE or LWPOLYLINE.</summary>
        public string ObjectClassDxfName => Target?.DxfName;
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        /// <summary>
        /// The object is opened directly whether or not a transaction is running; in AutoCAD this
        /// call opens through the top transaction and throws when none is active.
        /// </summary>
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (slot == null) throw new Exception(ErrorStatus.NullObjectId);
            return slot.Db.Open(this, mode, openErased, forceOpenOnLockedLayer);
        }
        public int CompareTo(ObjectId other) => Handle.Value.CompareTo(other.Handle.Value);
        public static bool operator ==(ObjectId a, ObjectId b) => ReferenceEquals(a.slot, b.slot);
        public static bool operator !=(ObjectId a, ObjectId b) => !ReferenceEquals(a.slot, b.slot);
        public override bool Equals(object obj) => obj is ObjectId o && o == this;
        public override int GetHashCode() => slot == null ? 0 : slot.GetHashCode();
        public override string ToString() => "(" + Handle.Value + ")";
    }

    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);

    public class ObjectErasedEventArgs : EventArgs
    {
        public ObjectErasedEventArgs(DBObject dbo, bool erased) { DBObject = dbo; Erased = erased; }
        public DBObject DBObject { get; }
        public bool Erased { get; }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject dbo) { DBObject = dbo; }
        public DBObject DBObject { get; }
    }

    /// <summary>Base of every object that can live in a drawing database.</summary>
    public abstract class DBObject : GraphicsInterface.Drawable
    {
        internal IdSlot slot;
        ObjectId ownerId;
        internal bool erased;
        List<TypedValue> xdata = new List<TypedValue>();

        /// <summary>The class name as selection filters and DXF see it (LINE, LWPOLYLINE, INSERT, ...).</summary>
        internal virtual string DxfName => GetType().Name.ToUpperInvariant();

        public Database Database => slot?.Db;
        public ObjectId ObjectId => slot == null ? ObjectId.Null : new ObjectId(slot);
        public ObjectId Id => ObjectId;
        public Handle Handle => new Handle(slot == null ? 0 : slot.Handle);
        public ObjectId OwnerId { get => ownerId; set => ownerId = value; }
        public bool IsErased => erased;
        public bool IsNewObject => slot == null;
        public bool IsPersistent => slot != null;
        public bool IsWriteEnabled { get; internal set; } = true;
        public bool IsReadEnabled => true;

        /// <summary>Gives this object the id of another (which leaves the database).</summary>
        internal void TakeOver(DBObject old)
        {
            slot = old.slot;
            slot.Obj = this;
            ownerId = old.ownerId;
            old.slot = null;
            slot.Db.TransactionManager.RecordNew(this);
        }

        /// <summary>Takes a copy for the open transaction (if any) before a change.</summary>
        internal void WillModify()
        {
            IsWriteEnabled = true;
            Database?.TransactionManager.RecordModify(this);
        }

        public void UpgradeOpen() => WillModify();
        public void DowngradeOpen() { IsWriteEnabled = false; }
        public void Erase() => Erase(true);

        /// <summary>
        /// This stub does not check that the object is open for write before erasing, unlike
        /// AutoCAD, which throws eNotOpenForWrite for an object opened only for read.
        /// </summary>
        public virtual void Erase(bool erasing)
        {
            if (erased == erasing) return;
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            WillModify();
            erased = erasing;
            OnErased(erasing);
            Database.RaiseObjectErased(this, erasing);
        }

        internal virtual void OnErased(bool erasing) { }

        /// <summary>All the extended data, each application's group starting with its 1001 name; null when there is none.</summary>
        public ResultBuffer XData
        {
            get => xdata.Count == 0 ? null : new ResultBuffer(xdata.ToArray());
            // Like Erase, this setter does not require write access here, whereas AutoCAD requires
            // the object to be open for write before its extended data can be set.
            set
            {
                // Each application named in the buffer has its group replaced; a name with no data after it removes the group.
                if (value == null) return;
                TypedValue[] values = value.AsArray();
                int i = 0;
                while (i < values.Length)
                {
                    if (values[i].TypeCode != (short)DxfCode.ExtendedDataRegAppName) throw new Exception(ErrorStatus.InvalidInput);
                    string app = Convert.ToString(values[i].Value);
                    if (Database != null && !Database.IsRegApp(app)) throw new Exception(ErrorStatus.RegappIdNotFound);
                    int j = i + 1;
                    while (j < values.Length && values[j].TypeCode != (short)DxfCode.ExtendedDataRegAppName) j++;
                    RemoveXData(app);
                    if (j > i + 1) xdata.AddRange(values.Skip(i).Take(j - i));
                    i = j;
                }
            }
        }

        void RemoveXData(string app)
        {
            int s = FindXData(app);
            if (s < 0) return;
            int e = s + 1;
            while (e < xdata.Count && xdata[e].TypeCode != (short)DxfCode.ExtendedDataRegAppName) e++;
            xdata.RemoveRange(s, e - s);
        }

        int FindXData(string app) => xdata.FindIndex(v => v.TypeCode == (short)DxfCode.ExtendedDataRegAppName &&
                                                        string.Equals(Convert.ToString(v.Value), app, StringComparison.OrdinalIgnoreCase));

        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            int s = FindXData(applicationName);
            if (s < 0) return null;
            int e = s + 1;
            while (e < xdata.Count && xdata[e].TypeCode != (short)DxfCode.ExtendedDataRegAppName) e++;
            return new ResultBuffer(xdata.Skip(s).Take(e - s).ToArray());
        }

        internal IEnumerable<string> XDataApplications =>
            xdata.Where(v => v.TypeCode == (short)DxfCode.ExtendedDataRegAppName).Select(v => Convert.ToString(v.Value));

        /// <summary>The COM object over this database object (AcadEntity for an entity).</summary>
        public object AcadObject => global::AutoCAD.AcadDocument.Wrap(this);

        /// <summary>A copy that belongs to no database.</summary>
        public virtual object Clone()
        {
            var c = (DBObject)MemberwiseClone();
            Snapshots.CopyLists(c);
            c.slot = null; c.ownerId = ObjectId.Null; c.erased = false;
            c.xdata = new List<TypedValue>(xdata);
            return c;
        }

        /// <summary>
        /// Dispose does nothing in this stub; in AutoCAD, disposing an object that is not in a
        /// database deletes its native object.
        /// </summary>
        public override void Dispose() { }
    }

    /// <summary>Copies of objects taken before a change, put back when a transaction aborts.</summary>
    static class Snapshots
    {
        internal static object Take(DBObject o)
        {
            var copy = (DBObject)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(o.GetType());
            CopyFields(o, copy);
            return copy;
        }

        internal static void Restore(DBObject o, object copy) => CopyFields((DBObject)copy, o);

        static void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CloneValue(f.GetValue(from)));
        }

        /// <summary>Gives lists of the object fresh copies, so a clone does not share them.</summary>
        internal static void CopyLists(object o)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(o, CloneValue(f.GetValue(o)));
        }

        static object CloneValue(object v)
        {
            if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(v.GetType(), v);
            return v;
        }
    }

    /// <summary>The drawing database.</summary>
    public sealed class Database : IDisposable
    {
        readonly Dictionary<long, IdSlot> objects = new Dictionary<long, IdSlot>();
        long nextHandle = 1;

        public Database() : this(true, false) { }

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            var bt = new BlockTable(); BlockTableId = Add(bt, ObjectId.Null);
            var lt = new LayerTable(); LayerTableId = Add(lt, ObjectId.Null);
            var ltt = new LinetypeTable(); LinetypeTableId = Add(ltt, ObjectId.Null);
            var tst = new TextStyleTable(); TextStyleTableId = Add(tst, ObjectId.Null);
            var rat = new RegAppTable(); RegAppTableId = Add(rat, ObjectId.Null);
            var vpt = new ViewportTable(); ViewportTableId = Add(vpt, ObjectId.Null);
            var vt = new ViewTable(); ViewTableId = Add(vt, ObjectId.Null);
            var nod = new DBDictionary(); NamedObjectsDictionaryId = Add(nod, ObjectId.Null);
            if (!buildDefaultDrawing) return;
            CurrentSpaceId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            Clayer = lt.Add(new LayerTableRecord { Name = "0" });
            ltt.Add(new LinetypeTableRecord { Name = "ByBlock" });
            ltt.Add(new LinetypeTableRecord { Name = "ByLayer" });
            Celtype = ltt["ByLayer"];
            ltt.Add(new LinetypeTableRecord { Name = "Continuous", AsciiDescription = "Solid line" });
            Textstyle = tst.Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            rat.Add(new RegAppTableRecord { Name = "ACAD" });
            vpt.Add(new ViewportTableRecord { Name = "*Active", Number = 2, Height = 297, Width = 420, CenterPoint = new Point2d(210, 148.5) });
            nod.SetAt("ACAD_GROUP", new DBDictionary());
        }

        /// <summary>Puts an object into this database under a new handle.</summary>
        internal ObjectId Add(DBObject obj, ObjectId owner)
        {
            if (obj.Database != null) throw new Exception(ErrorStatus.AlreadyInDb);
            long h = nextHandle++;
            obj.slot = new IdSlot { Obj = obj, Db = this, Handle = h };
            obj.OwnerId = owner;
            objects.Add(h, obj.slot);
            TransactionManager.RecordNew(obj);
            return obj.ObjectId;
        }

        /// <summary>Takes back an object added in a transaction that did not commit.</summary>
        internal void Remove(DBObject obj)
        {
            objects.Remove(obj.Handle.Value);
            obj.erased = true;
        }

        internal DBObject Open(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            DBObject obj = id.Target;
            if (obj.Database != this) throw new Exception(ErrorStatus.NotInDatabase);
            if (obj.IsErased && !openErased) throw new Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite)
            {
                if (!forceOpenOnLockedLayer && obj is Entity e && e.LayerId.Target is LayerTableRecord layer && layer.IsLocked)
                    throw new Exception(ErrorStatus.OnLockedLayer);
                obj.WillModify();
            }
            else obj.IsWriteEnabled = false;
            return obj;
        }

        internal IEnumerable<DBObject> Objects => objects.Values.Select(s => s.Obj).ToList();

        /// <summary>
        /// createIfNotFound and xRefId are ignored, so an unknown handle always throws here;
        /// AutoCAD, when asked to create, gives a new id for the handle instead.
        /// </summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int xRefId)
        {
            if (objects.TryGetValue(objHandle.Value, out IdSlot slot)) return new ObjectId(slot);
            throw new Exception(ErrorStatus.UnknownHandle);
        }

        public bool TryGetObjectId(Handle objHandle, out ObjectId id)
        {
            id = objects.TryGetValue(objHandle.Value, out IdSlot slot) ? new ObjectId(slot) : ObjectId.Null;
            return !id.IsNull;
        }

        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId ViewportTableId { get; }
        public ObjectId ViewTableId { get; }
        public ObjectId NamedObjectsDictionaryId { get; }
        public ObjectId CurrentSpaceId { get; set; }
        /// <summary>The current layer, linetype and text style.</summary>
        public ObjectId Clayer { get; set; }
        public ObjectId Celtype { get; set; }
        public ObjectId Textstyle { get; set; }
        public Color Cecolor { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public LineWeight Celweight { get; set; } = LineWeight.ByLayer;
        public bool LineWeightDisplay { get; set; }
        public bool TileMode { get; set; } = true;
        public double Ltscale { get; set; } = 1;
        public double Textsize { get; set; } = 2.5;
        public string Filename { get; internal set; } = "";
        public Point3d Extmin { get; private set; } = new Point3d(1e20, 1e20, 1e20);
        public Point3d Extmax { get; private set; } = new Point3d(-1e20, -1e20, -1e20);
        public Point3d Pextmin { get; private set; } = new Point3d(1e20, 1e20, 1e20);
        public Point3d Pextmax { get; private set; } = new Point3d(-1e20, -1e20, -1e20);
        public TransactionManager TransactionManager { get; }
        public Transaction StartTransaction() => TransactionManager.StartTransaction();

        /// <summary>Recomputes the model space (and paper space) extents from the entities.</summary>
        public void UpdateExt(bool bBestFit)
        {
            var bt = (BlockTable)BlockTableId.Target;
            Extents3d m = SpaceExtents(bt, BlockTableRecord.ModelSpace), p = SpaceExtents(bt, BlockTableRecord.PaperSpace);
            Extmin = m.MinPoint; Extmax = m.MaxPoint;
            Pextmin = p.MinPoint; Pextmax = p.MaxPoint;
        }

        static Extents3d SpaceExtents(BlockTable bt, string name)
        {
            var ext = new Extents3d();
            if (!bt.Has(name)) return ext;
            foreach (ObjectId id in (BlockTableRecord)bt[name].Target)
                if (id.Target is Entity e && e.TryGetExtents(out Extents3d x)) ext.AddExtents(x);
            return ext;
        }

        internal bool IsRegApp(string name) => ((RegAppTable)RegAppTableId.Target).Has(name);

        public event ObjectErasedEventHandler ObjectErased;
        public event ObjectEventHandler ObjectAppended;
        internal void RaiseObjectErased(DBObject obj, bool erased) => ObjectErased?.Invoke(this, new ObjectErasedEventArgs(obj, erased));
        internal void RaiseObjectAppended(DBObject obj) => ObjectAppended?.Invoke(this, new ObjectEventArgs(obj));

        /// <summary>
        /// Dispose does nothing in this stub, so the database keeps working afterwards; in AutoCAD
        /// it releases the native database.
        /// </summary>
        public void Dispose() { }
    }

    public static class HostApplicationServices
    {
        static Database working;
        /// <summary>The database that commands work on: the active document's, unless set otherwise.</summary>
        public static Database WorkingDatabase
        {
            get => working ?? ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database;
            set => working = value;
        }
    }

    public class TransactionManager
    {
        readonly Database db;
        internal readonly List<Transaction> stack = new List<Transaction>();
        internal TransactionManager(Database db) { this.db = db; }
        public Database Database => db;
        public Transaction StartTransaction()
        {
            var t = new Transaction(this);
            stack.Add(t);
            return t;
        }
        public Transaction TopTransaction => stack.Count == 0 ? null : stack[stack.Count - 1];
        public int NumberOfActiveTransactions => stack.Count;
        /// <summary>
        /// Like ObjectId.GetObject here, this opens the object without going through any
        /// transaction; AutoCAD's manager opens through the top transaction and throws when none is
        /// active.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.GetObject(mode);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => id.GetObject(mode, openErased);
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) => TopTransaction?.AddNewlyCreatedDBObject(obj, add);
        /// <summary>
        /// Both graphics calls have empty bodies in this stub; in AutoCAD they queue pending
        /// changes and push them to the display.
        /// </summary>
        public void QueueForGraphicsFlush() { }
        public void FlushGraphics() { }

        internal void RecordModify(DBObject o) => TopTransaction?.RecordModify(o);
        internal void RecordNew(DBObject o) => TopTransaction?.RecordNew(o);
        internal void End(Transaction t) => stack.Remove(t);
    }

    public class Transaction : IDisposable
    {
        readonly TransactionManager manager;
        internal readonly Dictionary<DBObject, object> before = new Dictionary<DBObject, object>();
        internal readonly List<DBObject> added = new List<DBObject>();
        bool ended;
        internal Transaction(TransactionManager manager) { this.manager = manager; }
        public TransactionManager TransactionManager => manager;

        internal void RecordModify(DBObject o)
        {
            if (added.Contains(o) || before.ContainsKey(o)) return;
            before[o] = Snapshots.Take(o);
        }

        internal void RecordNew(DBObject o) { if (!added.Contains(o)) added.Add(o); }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (ended) throw new Exception(ErrorStatus.NoActiveTransactions);
            return id.GetObject(mode, openErased, forceOpenOnLockedLayer);
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (obj.Database == null) return;
            if (add) RecordNew(obj);
            else added.Remove(obj);
        }

        public void Commit()
        {
            if (ended) return;
            ended = true;
            manager.End(this);
            // A nested transaction hands what it holds to the one around it.
            Transaction outer = manager.TopTransaction;
            if (outer == null) return;
            foreach (var kv in before) if (!outer.before.ContainsKey(kv.Key) && !outer.added.Contains(kv.Key)) outer.before[kv.Key] = kv.Value;
            foreach (DBObject o in added) outer.RecordNew(o);
        }

        public void Abort()
        {
            if (ended) return;
            ended = true;
            manager.End(this);
            foreach (var kv in before) Snapshots.Restore(kv.Key, kv.Value);
            for (int i = added.Count - 1; i >= 0; i--)
            {
                DBObject o = added[i];
                if (o.Database == null) continue;
                (o.OwnerId.Target as BlockTableRecord)?.Forget(o.ObjectId);
                o.Database.Remove(o);
            }
        }

        public void Dispose() => Abort();
    }

    #region Symbol tables

    public abstract class SymbolTable : DBObject, IEnumerable
    {
        internal readonly List<ObjectId> records = new List<ObjectId>();

        public bool Has(string key) => Find(key) != null;
        public bool Has(ObjectId id) => records.Contains(id) && !id.IsErased;

        public ObjectId this[string key]
        {
            get
            {
                SymbolTableRecord r = Find(key);
                if (r == null) throw new Exception(ErrorStatus.KeyNotFound);
                return r.ObjectId;
            }
        }

        internal SymbolTableRecord Find(string key) =>
            records.Select(id => (SymbolTableRecord)id.Target).FirstOrDefault(r => !r.IsErased && string.Equals(r.Name, key, StringComparison.OrdinalIgnoreCase));

        public ObjectId Add(SymbolTableRecord value)
        {
            if (string.IsNullOrEmpty(value.Name) || Has(value.Name)) throw new Exception(ErrorStatus.DuplicateRecordName);
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            WillModify();
            ObjectId id = Database.Add(value, ObjectId);
            records.Add(id);
            return id;
        }

        /// <summary>
        /// IncludingErased returns the table itself, so enumerating it still skips erased records;
        /// in AutoCAD it also yields the erased ones.
        /// </summary>
        public SymbolTable IncludingErased => this;
        public SymbolTableEnumerator GetEnumerator() => new SymbolTableEnumerator(records.Where(id => !id.IsErased).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SymbolTableEnumerator : IEnumerator
    {
        readonly List<ObjectId> ids;
        int i = -1;
        internal SymbolTableEnumerator(List<ObjectId> ids) { this.ids = ids; }
        public ObjectId Current => ids[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < ids.Count;
        public void Reset() { i = -1; }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; } = "";
        public bool IsDependent => Name.Contains("|");
        public bool IsResolved => true;
    }

    public sealed class BlockTable : SymbolTable { internal override string DxfName => "BLOCK_TABLE"; }
    public sealed class LayerTable : SymbolTable { internal override string DxfName => "LAYER_TABLE"; }
    public sealed class LinetypeTable : SymbolTable { internal override string DxfName => "LTYPE_TABLE"; }
    public sealed class TextStyleTable : SymbolTable { internal override string DxfName => "STYLE_TABLE"; }
    public sealed class RegAppTable : SymbolTable { internal override string DxfName => "APPID_TABLE"; }
    public sealed class ViewportTable : SymbolTable { internal override string DxfName => "VPORT_TABLE"; }
    public sealed class ViewTable : SymbolTable { internal override string DxfName => "VIEW_TABLE"; }

    public sealed class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        internal override string DxfName => "BLOCK_RECORD";
        internal readonly List<ObjectId> entities = new List<ObjectId>();
        ObjectId drawOrder;

        public Point3d Origin { get; set; }
        public string Comments { get; set; } = "";
        public bool Explodable { get; set; } = true;
        public bool IsLayout => Name.StartsWith("*Model_Space", StringComparison.OrdinalIgnoreCase) || Name.StartsWith("*Paper_Space", StringComparison.OrdinalIgnoreCase);
        public bool IsAnonymous => Name.StartsWith("*") && !IsLayout;
        /// <summary>
        /// This is always false here, because the stub holds no external references; in AutoCAD it
        /// is true for the block of an attached xref.
        /// </summary>
        public bool IsFromExternalReference => false;
        public bool HasAttributeDefinitions => entities.Any(id => !id.IsErased && id.Target is AttributeDefinition);
        /// <summary>The block's icon; BLOCKICON makes it.</summary>
        public System.Drawing.Bitmap PreviewIcon { get; set; }
        public bool HasPreviewIcon => PreviewIcon != null;

        public ObjectId AppendEntity(Entity entity)
        {
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            WillModify();
            ObjectId id = Database.Add(entity, ObjectId);
            entities.Add(id);
            if (!drawOrder.IsNull) ((DrawOrderTable)drawOrder.Target).order.Add(id);
            entity.Appended(Database);
            Database.RaiseObjectAppended(entity);
            return id;
        }

        internal void Forget(ObjectId id)
        {
            entities.Remove(id);
            if (!drawOrder.IsNull) ((DrawOrderTable)drawOrder.Target).order.Remove(id);
        }

        /// <summary>The draw order of the block's entities, made on first use.</summary>
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (drawOrder.IsNull && Database != null)
                {
                    var table = new DrawOrderTable { BlockId = ObjectId };
                    table.order.AddRange(entities);
                    drawOrder = Database.Add(table, ObjectId);
                }
                return drawOrder;
            }
        }

        /// <summary>
        /// directOnly is ignored, so only references whose block is this record are returned;
        /// AutoCAD, with directOnly false, also returns references reached through nested blocks.
        /// </summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool includeErased)
        {
            var ids = new ObjectIdCollection();
            if (Database == null) return ids;
            foreach (DBObject o in Database.Objects)
                if (o is BlockReference br && !(o is AttributeReference) && br.BlockTableRecord == ObjectId && (includeErased || !o.IsErased) && !br.OwnerId.IsNull)
                    ids.Add(o.ObjectId);
            return ids;
        }

        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(entities.Where(id => !id.IsErased).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// IncludingErased is the record itself here, so its enumeration still skips erased
        /// entities; in AutoCAD it also yields the erased ones.
        /// </summary>
        public BlockTableRecord IncludingErased => this;
    }

    public sealed class BlockTableRecordEnumerator : IEnumerator, IDisposable
    {
        readonly List<ObjectId> ids;
        int i = -1;
        internal BlockTableRecordEnumerator(List<ObjectId> ids) { this.ids = ids; }
        public void Dispose() { }
        public ObjectId Current => ids[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < ids.Count;
        public void Reset() { i = -1; }
    }

    public sealed class LayerTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "LAYER";
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public bool IsFrozen { get; set; }
        public bool IsOff { get; set; }
        public bool IsLocked { get; set; }
        public bool IsHidden { get; set; }
        public bool IsPlottable { get; set; } = true;
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
        public ObjectId LinetypeObjectId { get; set; }
        public string Description { get; set; } = "";
        public Transparency Transparency { get; set; }
    }

    public sealed class LinetypeTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "LTYPE";
        List<double> dashes = new List<double>();
        List<string> texts = new List<string>();
        List<int> shapeNumbers = new List<int>();
        List<Vector2d> shapeOffsets = new List<Vector2d>();
        List<double> shapeRotations = new List<double>();
        List<double> shapeScales = new List<double>();
        List<ObjectId> shapeStyles = new List<ObjectId>();
        public string AsciiDescription { get; set; } = "";
        public string Comments { get; set; } = "";
        public double PatternLength { get; set; }
        public bool IsScaledToFit { get; set; }

        /// <summary>Setting the number of dashes sizes the per-dash lists.</summary>
        public int NumDashes
        {
            get => dashes.Count;
            set
            {
                Resize(dashes, value, 0.0); Resize(texts, value, ""); Resize(shapeNumbers, value, 0);
                Resize(shapeOffsets, value, new Vector2d()); Resize(shapeRotations, value, 0.0);
                Resize(shapeScales, value, 1.0); Resize(shapeStyles, value, ObjectId.Null);
            }
        }

        static void Resize<T>(List<T> list, int n, T fill)
        {
            while (list.Count > n) list.RemoveAt(list.Count - 1);
            while (list.Count < n) list.Add(fill);
        }

        public double DashLengthAt(int index) => dashes[index];
        public void SetDashLengthAt(int index, double value) => dashes[index] = value;
        public string TextAt(int index) => texts[index];
        public void SetTextAt(int index, string value) => texts[index] = value;
        public int ShapeNumberAt(int index) => shapeNumbers[index];
        public void SetShapeNumberAt(int index, int value) => shapeNumbers[index] = value;
        public Vector2d ShapeOffsetAt(int index) => shapeOffsets[index];
        public void SetShapeOffsetAt(int index, Vector2d value) => shapeOffsets[index] = value;
        public double ShapeRotationAt(int index) => shapeRotations[index];
        public void SetShapeRotationAt(int index, double value) => shapeRotations[index] = value;
        public double ShapeScaleAt(int index) => shapeScales[index];
        public void SetShapeScaleAt(int index, double value) => shapeScales[index] = value;
        public ObjectId ShapeStyleAt(int index) => shapeStyles[index];
        public void SetShapeStyleAt(int index, ObjectId value) => shapeStyles[index] = value;
    }

    public sealed class TextStyleTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "STYLE";
        public string FileName { get; set; } = "";
        public string BigFontFileName { get; set; } = "";
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1;
        public double ObliquingAngle { get; set; }
    }

    public sealed class RegAppTableRecord : SymbolTableRecord { internal override string DxfName => "APPID"; }

    public abstract class AbstractViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 297;
        public double Width { get; set; } = 420;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
    }

    public sealed class ViewportTableRecord : AbstractViewTableRecord
    {
        internal override string DxfName => "VPORT";
        public int Number { get; set; }
    }

    public sealed class ViewTableRecord : AbstractViewTableRecord
    {
        internal override string DxfName => "VIEW";
    }

    #endregion

    #region Dictionaries and tables of data

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        internal override string DxfName => "DICTIONARY";
        List<DBDictionaryEntry> entries = new List<DBDictionaryEntry>();
        int IndexOf(string key) => entries.FindIndex(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase) && !e.Value.IsErased);
        public int Count => entries.Count(e => !e.Value.IsErased);
        public bool Contains(string key) => IndexOf(key) >= 0;
        public bool Contains(ObjectId id) => entries.Any(e => e.Value == id && !id.IsErased);
        public ObjectId GetAt(string key)
        {
            int i = IndexOf(key);
            if (i < 0) throw new Exception(ErrorStatus.KeyNotFound);
            return entries[i].Value;
        }

        /// <summary>Stores an object under a key, adding it to the database when it is new; replaces what the key held.</summary>
        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            WillModify();
            ObjectId id = newValue.Database == null ? Database.Add(newValue, ObjectId) : newValue.ObjectId;
            int i = IndexOf(searchKey);
            if (i >= 0) entries[i] = new DBDictionaryEntry(searchKey, id);
            else entries.Add(new DBDictionaryEntry(searchKey, id));
            return id;
        }

        public ObjectId Remove(string key)
        {
            ObjectId id = GetAt(key);
            WillModify();
            entries.RemoveAt(IndexOf(key));
            return id;
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator() => entries.Where(e => !e.Value.IsErased).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum CellType
    {
        Unknown = 0,
        Integer = 1,
        Double = 2,
        CharPtr = 3,
        Point = 4,
        ObjectId = 5,
        HardOwnerId = 6,
        SoftOwnerId = 7,
        HardPointerId = 8,
        SoftPointerId = 9,
        Bool = 10,
        Vector = 11
    }

    [Serializable]
    public class DataCell
    {
        public DataCell() { }
        public object Value { get; private set; }
        public CellType CellType { get; private set; }
        public void SetString(string value) { Value = value; CellType = CellType.CharPtr; }
        public void SetInteger(int value) { Value = value; CellType = CellType.Integer; }
        public void SetDouble(double value) { Value = value; CellType = CellType.Double; }
        public void SetBool(bool value) { Value = value; CellType = CellType.Bool; }
        public void SetPoint(Point3d value) { Value = value; CellType = CellType.Point; }
        public void SetObjectId(ObjectId value) { Value = value; CellType = CellType.ObjectId; }
        public override string ToString() => Convert.ToString(Value);
    }

    public class DataCellCollection : ListCollection<DataCell>
    {
        public DataCellCollection() { }
    }

    /// <summary>A table of typed columns kept in a dictionary.</summary>
    public class DataTable : DBObject
    {
        internal override string DxfName => "DATATABLE";
        List<string> columnNames = new List<string>();
        List<CellType> columnTypes = new List<CellType>();
        List<DataCell[]> rows = new List<DataCell[]>();
        public string TableName { get; set; } = "";
        public int NumColumns => columnNames.Count;
        public int NumRows => rows.Count;
        public void AppendColumn(CellType type, string colName)
        {
            columnNames.Add(colName);
            columnTypes.Add(type);
            for (int i = 0; i < rows.Count; i++) rows[i] = rows[i].Concat(new[] { new DataCell() }).ToArray();
        }
        public string GetColumnNameAt(int index) => columnNames[index];
        public CellType GetColumnTypeAt(int index) => columnTypes[index];
        public int GetColumnIndexAtName(string name) => columnNames.IndexOf(name);

        /// <summary>Adds a row; with validation, the cells must match the columns in number and type.</summary>
        public void AppendRow(DataCellCollection row, bool validate)
        {
            if (validate)
            {
                if (row.Count != columnNames.Count) throw new Exception(ErrorStatus.InvalidInput);
                for (int i = 0; i < row.Count; i++)
                    if (row[i].CellType != columnTypes[i] && row[i].CellType != CellType.Unknown) throw new Exception(ErrorStatus.InvalidInput);
            }
            var cells = new DataCell[columnNames.Count];
            for (int i = 0; i < cells.Length; i++) cells[i] = i < row.Count ? row[i] : new DataCell();
            rows.Add(cells);
        }
        public DataCell GetCellAt(int row, int column) => rows[row][column];
        public DataCellCollection GetRowAt(int row)
        {
            var c = new DataCellCollection();
            foreach (DataCell d in rows[row]) c.Add(d);
            return c;
        }
    }

    /// <summary>The drawing order of a block's entities (first is drawn first, i.e. at the bottom).</summary>
    public class DrawOrderTable : DBObject
    {
        internal override string DxfName => "SORTENTSTABLE";
        internal List<ObjectId> order = new List<ObjectId>();
        public ObjectId BlockId { get; internal set; }

        public void MoveToTop(ObjectIdCollection ids) { Take(ids); order.AddRange(ids.items); }
        public void MoveToBottom(ObjectIdCollection ids) { Take(ids); order.InsertRange(0, ids.items); }
        public void MoveAbove(ObjectIdCollection ids, ObjectId target)
        {
            Take(ids);
            order.InsertRange(IndexOfTarget(target) + 1, ids.items);
        }
        public void MoveBelow(ObjectIdCollection ids, ObjectId target)
        {
            Take(ids);
            order.InsertRange(IndexOfTarget(target), ids.items);
        }
        public ObjectIdCollection GetFullDrawOrder(byte honorSortentsMask)
        {
            var c = new ObjectIdCollection();
            foreach (ObjectId id in order) if (!id.IsErased) c.Add(id);
            return c;
        }
        int IndexOfTarget(ObjectId target)
        {
            int i = order.IndexOf(target);
            if (i < 0) throw new Exception(ErrorStatus.InvalidInput);
            return i;
        }
        void Take(ObjectIdCollection ids)
        {
            WillModify();
            foreach (ObjectId id in ids) if (!order.Remove(id)) throw new Exception(ErrorStatus.InvalidInput);
        }
    }

    #endregion

    #region Collections and typed values

    public class ObjectIdCollection : ListCollection<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { items.AddRange(ids); }
    }

    public class DBObjectCollection : ListCollection<DBObject>, IDisposable
    {
        public DBObjectCollection() { }
        public void Dispose() { }
    }

    [Serializable]
    public struct TypedValue
    {
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => "(" + TypeCode + "," + Value + ")";
        public override bool Equals(object obj) => obj is TypedValue t && t.TypeCode == TypeCode && Equals(t.Value, Value);
        public override int GetHashCode() => TypeCode ^ (Value?.GetHashCode() ?? 0);
    }

    /// <summary>A list of typed values: extended data, filter lists and command arguments.</summary>
    public class ResultBuffer : DisposableWrapper, IEnumerable
    {
        readonly List<TypedValue> values = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { this.values.AddRange(values); }
        public void Add(TypedValue value) => values.Add(value);
        public void Add(object value) => values.Add((TypedValue)value);
        public TypedValue[] AsArray() => values.ToArray();
        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(values.ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// The values as an unmanaged chain (see native/accore.c: each node holds the next node, the
        /// type code and a value: a UTF-16 string pointer, a double, an int or three doubles).
        /// </summary>
        public new IntPtr UnmanagedObject
        {
            // Each read builds a new native chain from the values and writes any value that is not
            // a string, real or point as a 32-bit integer; AutoCAD instead returns the pointer to
            // the buffer's own chain.
            get
            {
                IntPtr head = IntPtr.Zero;
                for (int i = values.Count - 1; i >= 0; i--)
                {
                    IntPtr node = Marshal.AllocHGlobal(IntPtr.Size + 8 + 24);
                    for (int b = 0; b < IntPtr.Size + 32; b++) Marshal.WriteByte(node, b, 0);
                    Marshal.WriteIntPtr(node, head);
                    Marshal.WriteInt16(node, IntPtr.Size, values[i].TypeCode);
                    IntPtr val = node + IntPtr.Size + 8;
                    object v = values[i].Value;
                    switch (v)
                    {
                        case string s: Marshal.WriteIntPtr(val, Marshal.StringToHGlobalUni(s)); break;
                        case double d: Marshal.Copy(new[] { d }, 0, val, 1); break;
                        case Point3d p: Marshal.Copy(p.ToArray(), 0, val, 3); break;
                        case null: break;
                        default: Marshal.WriteInt32(val, Convert.ToInt32(v)); break;
                    }
                    head = node;
                }
                return head;
            }
        }

        /// <summary>Reads back a chain written by UnmanagedObject (strings, reals, integers and points by their codes).</summary>
        public static ResultBuffer Create(IntPtr head, bool autoDelete)
        {
            var rb = new ResultBuffer();
            for (IntPtr node = head; node != IntPtr.Zero; node = Marshal.ReadIntPtr(node))
            {
                short code = Marshal.ReadInt16(node, IntPtr.Size);
                IntPtr val = node + IntPtr.Size + 8;
                object v;
                if (code == 5005 || (code >= 0 && code < 10) || code == 1000 || code == 1001 || code == -4 || code == 5006)
                    v = Marshal.PtrToStringUni(Marshal.ReadIntPtr(val));
                else if (code == 5001 || code == 5040 || (code >= 40 && code < 60) || (code >= 1040 && code <= 1042))
                { var d = new double[1]; Marshal.Copy(val, d, 0, 1); v = d[0]; }
                else if (code == 5002 || code == 5009 || (code >= 10 && code < 20) || code == 1010)
                { var d = new double[3]; Marshal.Copy(val, d, 0, 3); v = new Point3d(d); }
                else v = Marshal.ReadInt32(val);
                rb.Add(new TypedValue(code, v));
            }
            return rb;
        }
    }

    public sealed class ResultBufferEnumerator : IEnumerator
    {
        readonly List<TypedValue> values;
        int i = -1;
        internal ResultBufferEnumerator(List<TypedValue> values) { this.values = values; }
        public TypedValue Current => values[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < values.Count;
        public void Reset() { i = -1; }
    }

    public enum DxfCode
    {
        Invalid = -9999,
        XDictionary = -6,
        PReactors = -5,
        Operator = -4,
        XDataStart = -3,
        FirstEntityId = -2,
        HeaderId = -2,
        End = -1,
        Start = 0,
        Text = 1,
        XRefPath = 1,
        ShapeName = 2,
        BlockName = 2,
        AttributeTag = 2,
        SymbolTableName = 2,
        MstyleName = 2,
        SymTableRecName = 2,
        AttributePrompt = 3,
        DimStyleName = 3,
        LinetypeProse = 3,
        TextFontFile = 3,
        Description = 3,
        DimPostString = 3,
        TextBigFontFile = 4,
        DimensionAlternativePrefixSuffix = 4,
        CLShapeName = 4,
        SymbolTableRecordName = 4,
        Handle = 5,
        DimensionBlock = 5,
        DimBlk1 = 6,
        LinetypeName = 6,
        DimBlk2 = 7,
        TextStyleName = 7,
        LayerName = 8,
        CLShapeText = 9,
        XCoordinate = 10,
        YCoordinate = 20,
        ZCoordinate = 30,
        Elevation = 38,
        Thickness = 39,
        Real = 40,
        TxtSize = 40,
        ViewportHeight = 40,
        TxtStyleXScale = 41,
        ViewWidth = 41,
        ViewportAspect = 41,
        TxtStylePSize = 42,
        ViewLensLength = 42,
        ViewFrontClip = 43,
        ViewBackClip = 44,
        ShapeXOffset = 44,
        ShapeYOffset = 45,
        ViewHeight = 45,
        ShapeScale = 46,
        PixelScale = 47,
        LinetypeScale = 48,
        DashLength = 49,
        MlineOffset = 49,
        LinetypeElement = 49,
        Angle = 50,
        ViewportSnapAngle = 50,
        ViewportTwist = 51,
        Visibility = 60,
        LayerLinetype = 61,
        Color = 62,
        HasSubentities = 66,
        ViewportVisibility = 67,
        ViewportActive = 68,
        ViewportNumber = 69,
        Int16 = 70,
        ViewMode = 71,
        CircleSides = 72,
        ViewportZoom = 73,
        ViewportIcon = 74,
        ViewportSnap = 75,
        ViewportGrid = 76,
        ViewportSnapStyle = 77,
        ViewportSnapPair = 78,
        Int32 = 90,
        Subclass = 100,
        EmbeddedObjectStart = 101,
        ControlString = 102,
        DimVarHandle = 105,
        UcsOrg = 110,
        UcsOrientationX = 111,
        UcsOrientationY = 112,
        XReal = 140,
        Int64 = 160,
        XInt16 = 170,
        NormalX = 210,
        NormalY = 220,
        NormalZ = 230,
        XXInt16 = 270,
        Int8 = 280,
        RenderMode = 281,
        Bool = 290,
        XTextString = 300,
        BinaryChunk = 310,
        ArbitraryHandle = 320,
        SoftPointerId = 330,
        HardPointerId = 340,
        SoftOwnershipId = 350,
        HardOwnershipId = 360,
        LineWeight = 370,
        PlotStyleNameType = 380,
        PlotStyleNameId = 390,
        ExtendedInt16 = 400,
        LayoutName = 410,
        ColorRgb = 420,
        ColorName = 430,
        Alpha = 440,
        GradientObjType = 450,
        GradientPatType = 451,
        GradientTintType = 452,
        GradientColCount = 453,
        GradientAngle = 460,
        GradientShift = 461,
        GradientTintVal = 462,
        GradientColVal = 463,
        GradientName = 470,
        Comment = 999,
        ExtendedDataAsciiString = 1000,
        /// <summary>1001: the application name that opens a group of extended data.</summary>
        ExtendedDataRegAppName = 1001,
        ExtendedDataAppName = 1001,
        ExtendedDataControlString = 1002,
        ExtendedDataLayerName = 1003,
        ExtendedDataBinaryChunk = 1004,
        ExtendedDataHandle = 1005,
        ExtendedDataXCoordinate = 1010,
        ExtendedDataWorldXCoordinate = 1011,
        ExtendedDataWorldXDisp = 1012,
        ExtendedDataWorldXDir = 1013,
        ExtendedDataYCoordinate = 1020,
        ExtendedDataWorldYCoordinate = 1021,
        ExtendedDataWorldYDisp = 1022,
        ExtendedDataWorldYDir = 1023,
        ExtendedDataZCoordinate = 1030,
        ExtendedDataWorldZCoordinate = 1031,
        ExtendedDataWorldZDisp = 1032,
        ExtendedDataWorldZDir = 1033,
        ExtendedDataReal = 1040,
        ExtendedDataDist = 1041,
        ExtendedDataScale = 1042,
        ExtendedDataInteger16 = 1070,
        ExtendedDataInteger32 = 1071,
        TextString = 1
    }

    public enum LineWeight
    {
        ByLineWeightDefault = -3,
        ByBlock = -2,
        ByLayer = -1,
        LineWeight000 = 0,
        LineWeight005 = 5,
        LineWeight009 = 9,
        LineWeight013 = 13,
        LineWeight015 = 15,
        LineWeight018 = 18,
        LineWeight020 = 20,
        LineWeight025 = 25,
        LineWeight030 = 30,
        LineWeight035 = 35,
        LineWeight040 = 40,
        LineWeight050 = 50,
        LineWeight053 = 53,
        LineWeight060 = 60,
        LineWeight070 = 70,
        LineWeight080 = 80,
        LineWeight090 = 90,
        LineWeight100 = 100,
        LineWeight106 = 106,
        LineWeight120 = 120,
        LineWeight140 = 140,
        LineWeight158 = 158,
        LineWeight200 = 200,
        LineWeight211 = 211
    }

    #endregion
}
