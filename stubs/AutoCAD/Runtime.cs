// Stand-in for AutoCAD: Autodesk.AutoCAD.Runtime, written from the project's callers.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Transparent = 1,
        UsePickSet = 2,
        Redraw = 4,
        NoPerspective = 8,
        NoMultiple = 16,
        NoTileMode = 32,
        NoPaperSpace = 64,
        NoOem = 256,
        Undefined = 512,
        InProgress = 1024,
        Defun = 2048,
        NoNewStack = 65536,
        NoInternalLock = 131072,
        DocReadLock = 524288,
        DocExclusiveLock = 1048576,
        Session = 2097152,
        Interruptible = 4194304,
        NoHistory = 8388608,
        NoUndoMarker = 16777216,
        NoBlockEditor = 33554432
    }

    /// <summary>Marks a public instance (or static) method without parameters as a command of the host.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) : this(globalName, CommandFlags.Modal) { }
        public CommandMethodAttribute(string globalName, CommandFlags flags) { GlobalName = globalName; Flags = flags; }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(globalName, flags) { GroupName = groupName; }
        public string GlobalName { get; }
        public string GroupName { get; }
        public CommandFlags Flags { get; }
    }

    public enum ErrorStatus
    {
        OK = 0,
        NotImplementedYet = 3,
        InvalidInput = 5,
        KeyNotFound = 52,
        DuplicateKey = 53,
        InvalidIndex = 57,
        WasErased = 83,
        NotOpenForWrite = 85,
        UnknownHandle = 92,
        NullObjectId = 94,
        DuplicateRecordName = 115,
        RegappIdNotFound = 153,
        InvalidKey = 155,
        NotInDatabase = 197,
        NoActiveTransactions = 230,
        OnLockedLayer = 234,
        NotApplicable = 241,
        NullExtents = 292,
        AlreadyInDb = 116,
        CannotBeErasedByCaller = 390,
        UserBreak = 473
    }

    /// <summary>The error the host raises when a database call fails.</summary>
    [Serializable]
    public class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.OK) { }
        public Exception(ErrorStatus status) : base("e" + status) { ErrorStatus = status; }
        public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public ErrorStatus ErrorStatus { get; }
    }

    /// <summary>A progress count for the status bar; there is no status bar here, so it only keeps count.</summary>
    public class ProgressMeter : IDisposable
    {
        public int Limit { get; private set; }
        public int Position { get; private set; }
        public string Label { get; private set; } = "";
        public void SetLimit(int max) { Limit = max; }
        public void Start() { Start(""); }
        public void Start(string displayString) { Label = displayString; Position = 0; }
        public void MeterProgress() { Position++; }
        public void Stop() { }
        public void Dispose() { }
    }

    /// <summary>Base of the objects that wrap a native one.</summary>
    public abstract class DisposableWrapper : IDisposable
    {
        public bool IsDisposed { get; private set; }
        public IntPtr UnmanagedObject { get; protected set; }
        public virtual void Dispose() { IsDisposed = true; }
    }
}
