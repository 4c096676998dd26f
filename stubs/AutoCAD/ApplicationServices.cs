// Stand-in for AutoCAD: Autodesk.AutoCAD.ApplicationServices (and .Core), written from the project's
// callers: the application with its documents and system variables. Both Application classes share
// one DocumentManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => Session.Documents;
        public static Version Version => Session.Version;
        public static object GetSystemVariable(string name) => Session.GetVariable(name);
        public static void SetSystemVariable(string name, object value) => Session.SetVariable(name, value, false);
        public static event EventHandler QuitWillStart { add => Session.QuitWillStart += value; remove => Session.QuitWillStart -= value; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => Session.Documents;
        public static Version Version => Session.Version;
        public static object GetSystemVariable(string name) => Session.GetVariable(name);
        public static void SetSystemVariable(string name, object value) => Session.SetVariable(name, value, false);
        public static event EventHandler QuitWillStart { add => Session.QuitWillStart += value; remove => Session.QuitWillStart -= value; }
        /// <summary>The COM application object over this session.</summary>
        public static object AcadApplication => global::AutoCAD.AcadApplication.Instance;
        /// <summary>
        /// Writes the message to the command line between asterisks and returns at once, unlike
        /// AutoCAD, which shows a modal alert box.
        /// </summary>
        public static void ShowAlertDialog(string message) => AcadStub.CommandLine.Write("** " + message + " **\n");
    }

    /// <summary>What both Application classes share: the documents, the version and the system variables.</summary>
    internal static class Session
    {
        internal static readonly DocumentCollection Documents = new DocumentCollection();
        /// <summary>
        /// Fixed at 24.0 in this stub, whereas AutoCAD reports the release that is running.
        /// </summary>
        internal static readonly Version Version = new Version(24, 0);
        internal static EventHandler QuitWillStart;

        /// <summary>The variables the application keeps (the document's own are read from its drawing).</summary>
        static readonly Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["GRIPOBJLIMIT"] = (short)100,
            ["CVPORT"] = (short)2,
            ["TRUSTEDPATHS"] = "",
            ["SNAPMODE"] = (short)0,
            ["GRIDMODE"] = (short)0,
            ["TRANSPARENCYDISPLAY"] = (short)1,
            ["CONSTRAINTINFER"] = (short)0,
            ["OSMODE"] = (short)4133,
            ["AUTOSNAP"] = (short)63,
            ["SHORTCUTMENU"] = (short)11,
            ["DRAWORDERCTL"] = (short)3,
            ["PICKFIRST"] = (short)1,
            ["FILEDIA"] = (short)1,
            ["CMDECHO"] = (short)1,
            ["MIRRTEXT"] = (short)0,
            ["SCREENSIZE"] = new Point2d(1920, 1080),
            ["SECURELOAD"] = (short)1,
        };

        internal static void QuitStarting() => QuitWillStart?.Invoke(null, EventArgs.Empty);

        internal static object GetVariable(string name)
        {
            Document doc = Documents.MdiActiveDocument;
            Database db = doc?.Database;
            switch (name.ToUpperInvariant())
            {
                case "CLAYER": return db == null ? "0" : ((LayerTableRecord)db.Clayer.Target).Name;
                case "LWDISPLAY": return (short)(db != null && db.LineWeightDisplay ? 1 : 0);
                case "TILEMODE": return (short)(db == null || db.TileMode ? 1 : 0);
                case "DWGNAME": return doc == null ? "" : System.IO.Path.GetFileName(doc.Name);
                case "DWGPREFIX": return doc == null ? "" : System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(doc.Name)) + System.IO.Path.DirectorySeparatorChar;
                case "EXTMIN": return db?.Extmin ?? Point3d.Origin;
                case "EXTMAX": return db?.Extmax ?? Point3d.Origin;
                case "VIEWCTR": { var v = doc?.view; return v == null ? Point3d.Origin : new Point3d(v.CenterPoint.X, v.CenterPoint.Y, 0); }
                case "VIEWSIZE": return doc?.view?.Height ?? 297.0;
                // Only 0 or 1 here, unlike AutoCAD, where CMDACTIVE also adds bits for transparent
                // commands, scripts and dialog boxes.
                case "CMDACTIVE": return (short)(AcadStub.CommandLine.ActiveCommands > 0 ? 1 : 0);
            }
            lock (vars)
            {
                if (vars.TryGetValue(name, out object v)) return v;
            }
            throw new Exception(ErrorStatus.InvalidInput);
        }

        /// <summary>Sets a variable; from .NET the value must have the variable's type, over COM it is converted.</summary>
        internal static void SetVariable(string name, object value, bool convert)
        {
            Database db = Documents.MdiActiveDocument?.Database;
            switch (name.ToUpperInvariant())
            {
                case "CLAYER": db.Clayer = ((LayerTable)db.LayerTableId.Target)[(string)value]; return;
                case "LWDISPLAY": db.LineWeightDisplay = Convert.ToInt32(value) != 0; return;
                case "TILEMODE": db.TileMode = Convert.ToInt32(value) != 0; return;
            }
            lock (vars)
            {
                if (!vars.TryGetValue(name, out object old)) throw new Exception(ErrorStatus.InvalidInput);
                if (old.GetType() != value.GetType())
                {
                    if (!convert) throw new Exception(ErrorStatus.InvalidInput);
                    value = Convert.ChangeType(value, old.GetType());
                }
                vars[name] = value;
            }
        }
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentDestroyedEventArgs : EventArgs
    {
        public DocumentDestroyedEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public class DocumentCollection : IEnumerable
    {
        readonly List<Document> docs = new List<Document>();
        Document active;
        internal DocumentCollection() { }

        public int Count => docs.Count;
        public IEnumerator GetEnumerator() => docs.ToList().GetEnumerator();

        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                if (value == active) return;
                if (active != null) DocumentToBeDeactivated?.Invoke(this, new DocumentCollectionEventArgs(active));
                active = value;
                HostApplicationServices.WorkingDatabase = null;
                if (value != null) DocumentBecameCurrent?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }

        public Document CurrentDocument => active;
        public Document GetDocument(Database db) => docs.FirstOrDefault(d => d.Database == db);

        /// <summary>Opens a new drawing under the given name and makes it current.</summary>
        public Document Add(string name)
        {
            var doc = new Document(name);
            docs.Add(doc);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            MdiActiveDocument = doc;
            return doc;
        }

        /// <summary>Closes a drawing without saving it.</summary>
        public void Close(Document doc)
        {
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(doc));
            docs.Remove(doc);
            if (active == doc) MdiActiveDocument = docs.LastOrDefault();
            DocumentDestroyed?.Invoke(this, new DocumentDestroyedEventArgs(doc.Name));
        }

        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentBecameCurrent;
        public event DocumentCollectionEventHandler DocumentToBeDeactivated;
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;
        public event DocumentDestroyedEventHandler DocumentDestroyed;
    }

    public enum DocumentLockMode { NotLocked = 0, AutoWrite = 1, ProtectedAutoWrite = 2, Read = 4, ProtectedRead = 8, Write = 16, ExclusiveWrite = 32 }

    public sealed class DocumentLock : IDisposable
    {
        readonly Document doc;
        internal DocumentLock(Document doc) { this.doc = doc; doc.locks++; }
        public void Dispose() { if (doc != null) { doc.locks--; } }
    }

    public sealed class Document
    {
        internal int locks;
        internal ViewTableRecord view = new ViewTableRecord { CenterPoint = new Point2d(210, 148.5), Height = 297, Width = 420 };

        internal Document(string name)
        {
            Name = name;
            Database = new Database(true, false) { Filename = name };
            Editor = new Editor(this);
        }

        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;
        /// <summary>
        /// Always false in this stub, even for a drawing that AutoCAD would open read-only.
        /// </summary>
        public bool IsReadOnly => false;
        public bool IsActive => Session.Documents.MdiActiveDocument == this;
        public bool IsDisposed => false;
        public Hashtable UserData { get; } = new Hashtable();
        /// <summary>
        /// Gives "?" while any command runs, not the running command's name as AutoCAD does.
        /// </summary>
        public string CommandInProgress => AcadStub.CommandLine.ActiveCommands > 0 ? "?" : "";

        public DocumentLock LockDocument() => new DocumentLock(this);
        /// <summary>
        /// The mode and command names are ignored and the lock never fails, so LockMode reports
        /// Write for any lock, unlike AutoCAD, which keeps the requested mode.
        /// </summary>
        public DocumentLock LockDocument(DocumentLockMode lockMode, string globalCommandName, string localCommandName, bool promptIfFails) => new DocumentLock(this);
        public DocumentLockMode LockMode() => locks > 0 ? DocumentLockMode.Write : DocumentLockMode.NotLocked;

        /// <summary>Queues text to run as if typed; sent while a command runs, it waits for the command to end.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            if (activate) Session.Documents.MdiActiveDocument = this;
            // wrapUpInactiveDoc and echoCommand are ignored here, whereas AutoCAD acts on both.
            AcadStub.CommandLine.Send(command, true);
        }

        /// <summary>The COM document over this document.</summary>
        public object GetAcadDocument() => global::AutoCAD.AcadDocument.For(this);
        public object AcadDocument => GetAcadDocument();
    }
}
