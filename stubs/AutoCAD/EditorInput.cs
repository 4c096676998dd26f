// Stand-in for AutoCAD: Autodesk.AutoCAD.EditorInput, written from the project's callers.
// The editor's prompts read their answers from the host's input, one line each (see AcadStub.CommandLine):
//   a point        x,y[,z]  or  @dx,dy[,dz] (from the last point)
//   a selection    handles (hex, space separated), ALL, W|C x1,y1 x2,y2, WP|CP|F x,y x,y ..., L (last), P (previous)
//   an entity      a handle, or a point near it
//   a keyword      its name or the start of it
//   an empty line  none (Enter);  ^C  cancels
// Selection filters are evaluated here (-4 operators <AND <OR <XOR <NOT and relational tests, wildcards).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Imitates the AutoCAD editor by reading each answer as one typed line from the host's command
    /// line instead of from screen picks. The prompt option classes carry a message and keywords
    /// into the Editor's Get methods. Most of those methods ask again until an answer parses, a
    /// keyword matches or the input is cancelled. Selections go through Selector, and
    /// SelectionFilter checks each entity against the filter. Jigs read through JigPrompts. The
    /// Editor keeps the last point typed, which relative @ input measures from, and the last
    /// selection made, which P and SelectPrevious reuse.
    /// </summary>
    public enum PromptStatus
    {
        None = 5000,
        Modeless = 5027,
        Other = 5028,
        OK = 5100,
        Keyword = -5005,
        Cancel = -5002,
        Error = -5001
    }

    [Flags]
    public enum UserInputControls
    {
        Accept3dCoordinates = 128,
        AcceptMouseUpAsPoint = 256,
        AnyBlankTerminatesInput = 512,
        InitialBlankTerminatesInput = 1024,
        AcceptOtherInputString = 2048,
        GovernedByUCSDetect = 4096,
        GovernedByOrthoMode = 8192,
        NoZDirectionOrtho = 16384,
        NullResponseAccepted = 1,
        NoZeroResponseAccepted = 2,
        NoNegativeResponseAccepted = 4,
        DoNotEchoCancelForCtrlC = 32,
        DoNotUpdateLastPoint = 64,
        NoDwgLimitsChecking = 8,
        UseBasePointElevation = 65536
    }

    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }

    #region Keywords and options

    public class Keyword
    {
        internal Keyword(string global, string local, string display) { GlobalName = global; LocalName = local; DisplayName = display; }
        public string GlobalName { get; }
        public string LocalName { get; }
        public string DisplayName { get; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsReadOnly => false;
    }

    public class KeywordCollection : IEnumerable
    {
        readonly List<Keyword> list = new List<Keyword>();
        public int Count => list.Count;
        public Keyword this[int index] => list[index];
        public string Default { get; set; } = "";
        public void Add(string globalName) => Add(globalName, globalName, globalName);
        public void Add(string globalName, string localName) => Add(globalName, localName, localName);
        public void Add(string globalName, string localName, string displayName) => list.Add(new Keyword(globalName, localName, displayName));
        public void Clear() => list.Clear();
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public string GetDisplayString(bool showNoDefault) => list.Count == 0 ? "" : " [" + string.Join("/", list.Select(k => k.DisplayName)) + "]";

        /// <summary>The keyword an answer names: the whole name, or a start that fits only one.</summary>
        internal Keyword Match(string input)
        {
            if (string.IsNullOrEmpty(input)) return null;
            Keyword exact = list.FirstOrDefault(k => string.Equals(k.LocalName, input, StringComparison.OrdinalIgnoreCase) ||
                                                    string.Equals(k.GlobalName, input.TrimStart('_'), StringComparison.OrdinalIgnoreCase));
            if (exact != null) return exact;
            var starts = list.Where(k => k.LocalName.StartsWith(input, StringComparison.OrdinalIgnoreCase)).ToList();
            return starts.Count == 1 ? starts[0] : null;
        }
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message ?? ""; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;
        public bool IsReadOnly => false;

        /// <summary>The message with its keywords in brackets, and their global names.</summary>
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            AppendKeywordsToMessage = false;
            Keywords.Clear();
            Match m = Regex.Match(messageAndKeywords, @"\[([^\]]*)\]");
            string[] locals = m.Success ? m.Groups[1].Value.Split('/') : new string[0];
            string[] globals = (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < globals.Length; i++) Keywords.Add(globals[i], i < locals.Length ? locals[i] : globals[i]);
        }

        internal string FullMessage => AppendKeywordsToMessage ? Message + Keywords.GetDisplayString(false) + (Keywords.Count > 0 ? ": " : "") : Message;
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public PromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords) { SetMessageAndKeywords(messageAndKeywords, globalKeywords); }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool UseDashedLine { get; set; }
        public bool LimitsChecked { get; set; }
    }

    public class PromptCornerOptions : PromptOptions
    {
        public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; }
        public Point3d BasePoint { get; set; }
        public bool AllowNone { get; set; }
        public bool UseDashedLine { get; set; }
        public bool LimitsChecked { get; set; }
    }

    public abstract class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public bool AllowArbitraryInput { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptDistanceOptions : PromptNumericalOptions
    {
        public PromptDistanceOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool UseDashedLine { get; set; }
        public bool Only2d { get; set; }
        public double DefaultValue { get; set; }
    }

    public class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public double DefaultValue { get; set; }
    }

    public class PromptIntegerOptions : PromptNumericalOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        public int DefaultValue { get; set; }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; } = "";
        public bool UseDefaultValue { get; set; }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords) { SetMessageAndKeywords(messageAndKeywords, globalKeywords); }
        public bool AllowNone { get; set; }
    }

    public class PromptEntityOptions : PromptOptions
    {
        readonly List<KeyValuePair<Type, bool>> allowed = new List<KeyValuePair<Type, bool>>();
        string reject = "";
        public PromptEntityOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        /// <summary>
        /// Stored but never read here: GetEntity returns objects on locked layers whatever this
        /// says, while AutoCAD rejects them when it is false.
        /// </summary>
        public bool AllowObjectOnLockedLayer { get; set; }
        public void SetRejectMessage(string message) => reject = message;
        /// <summary>
        /// AutoCAD throws unless SetRejectMessage was called before the first allowed class is
        /// added; this stub accepts the calls in any order.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch));
        public void RemoveAllowedClass(Type type) => allowed.RemoveAll(k => k.Key == type);
        internal string RejectMessage => reject;
        internal bool Allows(DBObject o) => allowed.Count == 0 || allowed.Any(k => k.Value ? o.GetType() == k.Key : k.Key.IsInstanceOfType(o));
    }

    public class PromptSelectionOptions
    {
        public PromptSelectionOptions() { }
        public string MessageForAdding { get; set; } = "";
        public string MessageForRemoval { get; set; } = "";
        public bool SingleOnly { get; set; }
        public bool SinglePickInSpace { get; set; }
        public bool AllowDuplicates { get; set; }
        /// <summary>
        /// Never read by GetSelection here, so objects on locked layers are still selected, unlike
        /// AutoCAD, which leaves them out when this is true.
        /// </summary>
        public bool RejectObjectsOnLockedLayers { get; set; }
        public bool RejectObjectsFromNonCurrentSpace { get; set; }
        public bool AllowSubSelections { get; set; }
        public bool ForceSubSelections { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
    }

    #endregion

    #region Results

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult) { Status = status; StringResult = stringResult ?? ""; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => "(" + Status + "," + StringResult + ")";
    }

    public sealed class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, string s, Point3d value) : base(status, s) { Value = value; }
        public Point3d Value { get; }
    }

    public sealed class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, string s, double value) : base(status, s) { Value = value; }
        public double Value { get; }
    }

    public sealed class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus status, string s, int value) : base(status, s) { Value = value; }
        public int Value { get; }
    }

    public sealed class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, string s, ObjectId id, Point3d picked) : base(status, s) { ObjectId = id; PickedPoint = picked; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public sealed class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public enum SelectionMethod { NonGraphical = 0, PickPoint = 1, Window = 2, Crossing = 3, Fence = 4, SubEntity = 5, Unavailable = -1 }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId id, SelectionMethod method) { ObjectId = id; SelectionMethod = method; }
        public ObjectId ObjectId { get; }
        public SelectionMethod SelectionMethod { get; }
        /// <summary>The object and how it was picked, e.g. ((93),PickPoint): TextManager's mode 256 reads the second field.</summary>
        public override string ToString() => "(" + ObjectId + "," + SelectionMethod + ")";
    }

    public class SelectionSet : IEnumerable, IDisposable
    {
        readonly List<SelectedObject> items;
        internal SelectionSet(IEnumerable<ObjectId> ids, SelectionMethod method) { items = ids.Select(i => new SelectedObject(i, method)).ToList(); }
        public int Count => items.Count;
        public SelectedObject this[int index] => items[index];
        public ObjectId[] GetObjectIds() => items.Select(i => i.ObjectId).ToArray();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public void Dispose() { }
        public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids, SelectionMethod.NonGraphical);
        /// <summary>The picked objects in pick order, each after a "((" as TextManager's mode 256 cuts them.</summary>
        public override string ToString() => "(" + string.Concat(items) + ")";
    }

    #endregion

    #region Selection filter

    public class SelectionFilter
    {
        readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] value) { values = value ?? new TypedValue[0]; }
        public TypedValue[] GetFilter() => (TypedValue[])values.Clone();

        /// <summary>Whether an entity passes: the list is read as an AND of its terms.</summary>
        internal bool Passes(Entity e)
        {
            int i = 0;
            bool ok = true;
            while (i < values.Length) ok &= Term(e, ref i);
            return ok;
        }

        bool Term(Entity e, ref int i)
        {
            TypedValue v = values[i];
            if (v.TypeCode == (short)DxfCode.Operator)
            {
                string op = Convert.ToString(v.Value).Trim().ToUpperInvariant();
                if (op.StartsWith("<") && op.Length > 1 && char.IsLetter(op[1]))
                {
                    string name = op.Substring(1);
                    i++;
                    var results = new List<bool>();
                    while (i < values.Length && !(values[i].TypeCode == (short)DxfCode.Operator &&
                                                  string.Equals(Convert.ToString(values[i].Value).Trim(), name + ">", StringComparison.OrdinalIgnoreCase)))
                        results.Add(Term(e, ref i));
                    if (i >= values.Length) throw new Exception(ErrorStatus.InvalidInput);
                    i++;
                    switch (name)
                    {
                        case "AND": return results.All(r => r);
                        case "OR": return results.Any(r => r);
                        case "XOR": return results.Count(r => r) == 1;
                        case "NOT": return !results.All(r => r);
                        default: throw new Exception(ErrorStatus.InvalidInput);
                    }
                }
                // A relational test applies to the value that follows it.
                i++;
                TypedValue target = values[i++];
                return Compare(e, target, op);
            }
            i++;
            return Compare(e, v, "=");
        }

        static bool Compare(Entity e, TypedValue t, string op)
        {
            int code = t.TypeCode;
            if (code == (short)DxfCode.ExtendedDataRegAppName)
                return e.XDataApplications.Any(a => WcMatch(a, Convert.ToString(t.Value)));
            object actual = e.DxfValue(code);
            if (actual == null) return false;
            if (op == "*") return true;
            if (actual is string s) return WcMatch(s, Convert.ToString(t.Value));
            if (actual is Point3d p)
            {
                Point3d q = t.Value is Point3d tp ? tp : t.Value is Point2d t2 ? new Point3d(t2.X, t2.Y, 0) : Point3d.Origin;
                string[] ops = op.Split(',');
                double[] a = p.ToArray(), b = q.ToArray();
                for (int k = 0; k < 3; k++) if (!Relate(a[k], b[k], ops.Length == 3 ? ops[k].Trim() : op)) return false;
                return true;
            }
            return Relate(Convert.ToDouble(actual, CultureInfo.InvariantCulture), Convert.ToDouble(t.Value, CultureInfo.InvariantCulture), op);
        }

        static bool Relate(double a, double b, string op)
        {
            const double eps = 1e-10;
            switch (op)
            {
                case "*": return true;
                case "=": return Math.Abs(a - b) <= eps * Math.Max(1, Math.Abs(b));
                case "!=": case "/=": case "<>": return Math.Abs(a - b) > eps * Math.Max(1, Math.Abs(b));
                case "<": return a < b;
                case "<=": return a <= b;
                case ">": return a > b;
                case ">=": return a >= b;
                case "&": return ((long)a & (long)b) != 0;
                case "&=": return ((long)a & (long)b) == (long)b;
                default: throw new Exception(ErrorStatus.InvalidInput);
            }
        }

        /// <summary>Wildcard match without regard to case: * ? # @ . ~ [..] and ` escapes; commas separate alternatives.</summary>
        internal static bool WcMatch(string text, string pattern)
        {
            foreach (string alt in SplitAlternatives(pattern ?? ""))
            {
                bool negate = alt.StartsWith("~") && alt.Length > 1;
                string p = negate ? alt.Substring(1) : alt;
                if (Regex.IsMatch(text ?? "", "^" + ToRegex(p) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline) != negate) return true;
            }
            return false;
        }

        static IEnumerable<string> SplitAlternatives(string pattern)
        {
            var cur = new System.Text.StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '`' && i + 1 < pattern.Length) { cur.Append(pattern[i]).Append(pattern[++i]); continue; }
                if (pattern[i] == ',') { yield return cur.ToString(); cur.Clear(); continue; }
                cur.Append(pattern[i]);
            }
            yield return cur.ToString();
        }

        static string ToRegex(string p)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < p.Length; i++)
            {
                char c = p[i];
                switch (c)
                {
                    case '`': if (i + 1 < p.Length) sb.Append(Regex.Escape(p[++i].ToString())); break;
                    case '*': sb.Append(".*"); break;
                    case '?': sb.Append('.'); break;
                    case '#': sb.Append("[0-9]"); break;
                    case '@': sb.Append("\\p{L}"); break;
                    case '.': sb.Append("[^\\p{L}0-9]"); break;
                    case '[':
                        int end = p.IndexOf(']', i + 1);
                        if (end < 0) { sb.Append("\\["); break; }
                        string set = p.Substring(i + 1, end - i - 1);
                        bool neg = set.StartsWith("~");
                        if (neg) set = set.Substring(1);
                        sb.Append('[').Append(neg ? "^" : "").Append(set.Replace("\\", "\\\\").Replace("^", "\\^")).Append(']');
                        i = end;
                        break;
                    default: sb.Append(Regex.Escape(c.ToString())); break;
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>Finds the entities a selection takes.</summary>
    internal static class Selector
    {
        /// <summary>The entities of the model space (and, for ALL, of every layout), oldest first.</summary>
        internal static IEnumerable<Entity> Entities(Database db, bool everyLayout, bool visibleOnly)
        {
            var bt = (BlockTable)db.BlockTableId.Target;
            foreach (ObjectId bid in bt)
            {
                var btr = (BlockTableRecord)bid.Target;
                if (!(everyLayout ? btr.IsLayout : bid == db.CurrentSpaceId)) continue;
                foreach (ObjectId id in btr)
                {
                    var e = (Entity)id.Target;
                    if (visibleOnly && !IsVisible(e)) continue;
                    yield return e;
                }
            }
        }

        static bool IsVisible(Entity e) => e.Visible && !(e.LayerId.Target is LayerTableRecord l && (l.IsOff || l.IsFrozen));

        internal static List<ObjectId> Pick(IEnumerable<Entity> ents, SelectionFilter filter) =>
            ents.Where(e => filter == null || filter.Passes(e)).Select(e => e.ObjectId).ToList();

        /// <summary>Sample points of an entity: ends of its pieces, arc midpoints and its spots.</summary>
        static List<Point3d> Samples(Entity e)
        {
            var pts = new List<Point3d>(e.Spots());
            foreach (Seg s in e.Outline())
            {
                pts.Add(s.A); pts.Add(s.B);
                if (s.IsArc) for (int k = 1; k < 8; k++) pts.Add(s.At(k / 8.0));
            }
            return pts;
        }

        static bool Crosses(Entity e, List<Seg> edges) =>
            e.Outline().Any(s => edges.Any(ed => Geo.Intersect(s, ed, false, false, true).Count > 0));

        static List<Seg> Edges(IList<Point3d> poly, bool closed)
        {
            var edges = new List<Seg>();
            for (int i = 0; i + 1 < poly.Count; i++) edges.Add(Seg.Line(poly[i], poly[i + 1]));
            if (closed && poly.Count > 2) edges.Add(Seg.Line(poly[poly.Count - 1], poly[0]));
            return edges;
        }

        internal static List<ObjectId> Polygon(Database db, IList<Point3d> poly, bool crossing, SelectionFilter filter)
        {
            List<Seg> edges = Edges(poly, true);
            return Pick(Entities(db, false, true).Where(e =>
            {
                List<Point3d> pts = Samples(e);
                if (pts.Count == 0) return false;
                bool anyIn = pts.Any(p => Geo.Inside(poly, p));
                bool allIn = pts.All(p => Geo.Inside(poly, p));
                bool cross = Crosses(e, edges);
                return crossing ? anyIn || cross : allIn && !cross;
            }), filter);
        }

        internal static List<ObjectId> Window(Database db, Point3d a, Point3d b, bool crossing, SelectionFilter filter)
        {
            var poly = new List<Point3d> { new Point3d(a.X, a.Y, 0), new Point3d(b.X, a.Y, 0), new Point3d(b.X, b.Y, 0), new Point3d(a.X, b.Y, 0) };
            if (crossing) return Polygon(db, poly, true, filter);
            double x0 = Math.Min(a.X, b.X), x1 = Math.Max(a.X, b.X), y0 = Math.Min(a.Y, b.Y), y1 = Math.Max(a.Y, b.Y);
            // An entity inside the window has its whole extent inside it.
            return Pick(Entities(db, false, true).Where(e => e.TryGetExtents(out Extents3d x) &&
                x.MinPoint.X >= x0 && x.MaxPoint.X <= x1 && x.MinPoint.Y >= y0 && x.MaxPoint.Y <= y1), filter);
        }

        internal static List<ObjectId> Fence(Database db, IList<Point3d> fence, SelectionFilter filter)
        {
            List<Seg> edges = Edges(fence, false);
            return Pick(Entities(db, false, true).Where(e => Crosses(e, edges) ||
                e.Spots().Any(p => edges.Any(ed => Geo.PlanDistance(Geo.Closest(ed, p, false, false, out double t), p) < 1e-9))), filter);
        }

        /// <summary>The topmost entity whose outline or spot lies within the aperture of a point.</summary>
        internal static Entity AtPoint(Database db, Point3d p, double aperture)
        {
            Entity best = null;
            double bestD = aperture;
            foreach (Entity e in Entities(db, false, true))
            {
                foreach (Seg s in e.Outline())
                {
                    double d = Geo.PlanDistance(Geo.Closest(s, p, false, false, out double t), p);
                    if (d <= bestD) { bestD = d; best = e; }
                }
                foreach (Point3d q in e.Spots())
                {
                    double d = Geo.PlanDistance(q, p);
                    if (d <= bestD) { bestD = d; best = e; }
                }
            }
            return best;
        }
    }

    #endregion

    #region Jigs

    public abstract class Jig
    {
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        internal SamplerStatus RunSampler(JigPrompts prompts) => Sampler(prompts);
        internal virtual bool RunUpdate() => true;
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        protected Entity Entity { get; }
        public Entity GetEntity() => Entity;
        protected abstract bool Update();
        internal override bool RunUpdate() => Update();
    }

    public abstract class JigPromptOptions
    {
        protected JigPromptOptions() { }
        protected JigPromptOptions(string message) { Message = message; }
        public string Message { get; set; } = "";
        public UserInputControls UserInputControls { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            var o = new PromptKeywordOptions(messageAndKeywords, globalKeywords);
            Message = o.Message;
            AppendKeywordsToMessage = false;
            Keywords.Clear();
            foreach (Keyword k in o.Keywords) Keywords.Add(k.GlobalName, k.LocalName, k.DisplayName);
        }
    }

    public class JigPromptPointOptions : JigPromptOptions
    {
        public JigPromptPointOptions() { }
        public JigPromptPointOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }

    public class JigPromptDistanceOptions : JigPromptOptions
    {
        public JigPromptDistanceOptions() { }
        public JigPromptDistanceOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }

    /// <summary>What a jig's sampler reads: one answer per drag, taken from the host's input.</summary>
    public class JigPrompts
    {
        readonly Editor ed;
        internal JigPrompts(Editor ed) { this.ed = ed; }
        internal PromptResult Last { get; private set; }

        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            var o = new PromptPointOptions(options.Message) { AppendKeywordsToMessage = options.AppendKeywordsToMessage, BasePoint = options.BasePoint, UseBasePoint = options.UseBasePoint };
            o.AllowNone = (options.UserInputControls & UserInputControls.NullResponseAccepted) != 0;
            o.AllowArbitraryInput = (options.UserInputControls & UserInputControls.AcceptOtherInputString) != 0;
            foreach (Keyword k in options.Keywords) o.Keywords.Add(k.GlobalName, k.LocalName, k.DisplayName);
            var r = ed.GetPoint(o);
            Last = r;
            return r;
        }

        public PromptPointResult AcquirePoint(string message) => AcquirePoint(new JigPromptPointOptions(message));

        public PromptDoubleResult AcquireDistance(JigPromptDistanceOptions options)
        {
            var o = new PromptDistanceOptions(options.Message) { BasePoint = options.BasePoint, UseBasePoint = options.UseBasePoint };
            foreach (Keyword k in options.Keywords) o.Keywords.Add(k.GlobalName, k.LocalName, k.DisplayName);
            var r = ed.GetDistance(o);
            Last = r;
            return r;
        }
    }

    #endregion

    /// <summary>The command-line editor of a document.</summary>
    public sealed class Editor
    {
        readonly Document doc;
        ObjectId[] implied = new ObjectId[0], previous = new ObjectId[0];
        Point3d lastPoint;

        internal Editor(Document doc) { this.doc = doc; }

        public Document Document => doc;
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
        public bool IsQuiescent => AcadStub.CommandLine.IsQuiescent;
        /// <summary>
        /// Fixed at false, even while Drag runs a jig, unlike AutoCAD, which reports true during a
        /// drag.
        /// </summary>
        public bool IsDragging => false;

        public void WriteMessage(string message) => AcadStub.CommandLine.Write(message);
        public void WriteMessage(string message, params object[] parameter) => AcadStub.CommandLine.Write(string.Format(message, parameter));

        #region Reading answers

        static string Clean(string message) => (message ?? "").Replace("\r\n", "\n").TrimStart('\n');

        /// <summary>Reads one answer; null means cancelled.</summary>
        string Read(string message)
        {
            string line = AcadStub.CommandLine.Prompt(Clean(message));
            if (line == null || line.Trim() == AcadStub.CommandLine.CancelWord) { WriteMessage("*Cancel*\n"); return null; }
            return line.Trim();
        }

        internal bool TryParsePoint(string s, out Point3d p)
        {
            p = Point3d.Origin;
            bool relative = s.StartsWith("@");
            string[] parts = (relative ? s.Substring(1) : s).Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            p = relative ? lastPoint + new Vector3d(v[0], v[1], v[2]) : new Point3d(v);
            return true;
        }

        PromptPointResult ReadPoint(string message, KeywordCollection keywords, bool allowNone, bool arbitrary)
        {
            while (true)
            {
                string s = Read(message);
                if (s == null) return new PromptPointResult(PromptStatus.Cancel, "", Point3d.Origin);
                if (s.Length == 0)
                {
                    if (allowNone) return new PromptPointResult(PromptStatus.None, "", Point3d.Origin);
                    WriteMessage("Point or option keyword required.\n");
                    continue;
                }
                if (TryParsePoint(s, out Point3d p))
                {
                    lastPoint = p;
                    return new PromptPointResult(PromptStatus.OK, "", p);
                }
                Keyword k = keywords.Match(s);
                if (k != null) return new PromptPointResult(PromptStatus.Keyword, k.GlobalName, Point3d.Origin);
                if (arbitrary) return new PromptPointResult(PromptStatus.Keyword, s, Point3d.Origin);
                WriteMessage("Point or option keyword required.\n");
            }
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        public PromptPointResult GetPoint(PromptPointOptions options) =>
            ReadPoint(options.FullMessage, options.Keywords, options.AllowNone, options.AllowArbitraryInput);

        public PromptPointResult GetCorner(string message, Point3d basePoint) => GetCorner(new PromptCornerOptions(message, basePoint));

        public PromptPointResult GetCorner(PromptCornerOptions options) =>
            ReadPoint(options.FullMessage, options.Keywords, options.AllowNone, false);

        public PromptDoubleResult GetDistance(string message) => GetDistance(new PromptDistanceOptions(message));

        /// <summary>A number, or a point measured from the base point (or from a first point asked for).</summary>
        public PromptDoubleResult GetDistance(PromptDistanceOptions options)
        {
            while (true)
            {
                string s = Read(options.FullMessage);
                if (s == null) return new PromptDoubleResult(PromptStatus.Cancel, "", 0);
                if (s.Length == 0)
                {
                    if (options.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, "", options.DefaultValue);
                    if (options.AllowNone) return new PromptDoubleResult(PromptStatus.None, "", 0);
                    WriteMessage("Requires numeric distance or two points.\n");
                    continue;
                }
                double d;
                if (TryParsePoint(s, out Point3d p))
                {
                    Point3d from = options.UseBasePoint ? options.BasePoint : p;
                    Point3d to = p;
                    if (!options.UseBasePoint)
                    {
                        PromptPointResult second = ReadPoint("Specify second point: ", new KeywordCollection(), false, false);
                        if (second.Status != PromptStatus.OK) return new PromptDoubleResult(second.Status, "", 0);
                        to = second.Value;
                    }
                    d = options.Only2d ? Geo.PlanDistance(from, to) : from.DistanceTo(to);
                }
                else if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    Keyword k = options.Keywords.Match(s);
                    if (k != null) return new PromptDoubleResult(PromptStatus.Keyword, k.GlobalName, 0);
                    WriteMessage("Requires numeric distance or two points.\n");
                    continue;
                }
                if ((d < 0 && !options.AllowNegative) || (d == 0 && !options.AllowZero))
                {
                    WriteMessage(d == 0 ? "Value must be nonzero.\n" : "Value must be positive.\n");
                    continue;
                }
                return new PromptDoubleResult(PromptStatus.OK, "", d);
            }
        }

        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            while (true)
            {
                string s = Read(options.FullMessage);
                if (s == null) return new PromptDoubleResult(PromptStatus.Cancel, "", 0);
                if (s.Length == 0)
                {
                    if (options.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, "", options.DefaultValue);
                    if (options.AllowNone) return new PromptDoubleResult(PromptStatus.None, "", 0);
                }
                else if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                {
                    if ((d < 0 && !options.AllowNegative) || (d == 0 && !options.AllowZero)) { WriteMessage("Value out of range.\n"); continue; }
                    return new PromptDoubleResult(PromptStatus.OK, "", d);
                }
                else if (options.Keywords.Match(s) is Keyword k) return new PromptDoubleResult(PromptStatus.Keyword, k.GlobalName, 0);
                WriteMessage("Requires numeric value.\n");
            }
        }

        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));

        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            while (true)
            {
                string s = Read(options.FullMessage);
                if (s == null) return new PromptIntegerResult(PromptStatus.Cancel, "", 0);
                if (s.Length == 0)
                {
                    if (options.UseDefaultValue) return new PromptIntegerResult(PromptStatus.OK, "", options.DefaultValue);
                    if (options.AllowNone) return new PromptIntegerResult(PromptStatus.None, "", 0);
                }
                else if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n))
                {
                    if (n < options.LowerLimit || n > options.UpperLimit || (n < 0 && !options.AllowNegative) || (n == 0 && !options.AllowZero))
                    { WriteMessage("Value out of range.\n"); continue; }
                    return new PromptIntegerResult(PromptStatus.OK, "", n);
                }
                else if (options.Keywords.Match(s) is Keyword k) return new PromptIntegerResult(PromptStatus.Keyword, k.GlobalName, 0);
                WriteMessage("Requires an integer value.\n");
            }
        }

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));

        public PromptResult GetString(PromptStringOptions options)
        {
            string line = AcadStub.CommandLine.Prompt(Clean(options.FullMessage));
            if (line == null || line.Trim() == AcadStub.CommandLine.CancelWord) { WriteMessage("*Cancel*\n"); return new PromptResult(PromptStatus.Cancel, ""); }
            if (line.Length == 0 && options.UseDefaultValue) line = options.DefaultValue;
            if (!options.AllowSpaces) line = line.Trim().Split(' ')[0];
            return new PromptResult(PromptStatus.OK, line);
        }

        public PromptResult GetKeywords(string messageAndKeywords, params string[] globalKeywords) =>
            GetKeywords(new PromptKeywordOptions(messageAndKeywords, string.Join(" ", globalKeywords)));

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            while (true)
            {
                string s = Read(options.FullMessage);
                if (s == null) return new PromptResult(PromptStatus.Cancel, "");
                if (s.Length == 0)
                {
                    if (!string.IsNullOrEmpty(options.Keywords.Default)) return new PromptResult(PromptStatus.OK, options.Keywords.Default);
                    if (options.AllowNone) return new PromptResult(PromptStatus.None, "");
                }
                else if (options.Keywords.Match(s) is Keyword k) return new PromptResult(PromptStatus.OK, k.GlobalName);
                WriteMessage("Invalid option keyword.\n");
            }
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));

        /// <summary>An entity by its handle, or the one nearest a picked point.</summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            Database db = doc.Database;
            while (true)
            {
                string s = Read(options.FullMessage);
                if (s == null) return new PromptEntityResult(PromptStatus.Cancel, "", ObjectId.Null, Point3d.Origin);
                if (s.Length == 0)
                {
                    if (options.AllowNone) return new PromptEntityResult(PromptStatus.None, "", ObjectId.Null, Point3d.Origin);
                    return new PromptEntityResult(PromptStatus.Error, "", ObjectId.Null, Point3d.Origin);
                }
                if (options.Keywords.Match(s) is Keyword k) return new PromptEntityResult(PromptStatus.Keyword, k.GlobalName, ObjectId.Null, Point3d.Origin);
                Entity e = null;
                Point3d picked = Point3d.Origin;
                if (TryParsePoint(s, out Point3d p))
                {
                    picked = p;
                    e = Selector.AtPoint(db, p, doc.view.Height / 100);
                }
                else if (long.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long h) && db.TryGetObjectId(new Handle(h), out ObjectId id) &&
                         !id.IsErased && id.Target is Entity he && Selector.Entities(db, true, false).Contains(he))
                {
                    e = he;
                    picked = e.TryGetExtents(out Extents3d x) ? x.MinPoint + (x.MaxPoint - x.MinPoint) * 0.5 : Point3d.Origin;
                }
                if (e == null) { WriteMessage("Nothing selected.\n"); continue; }
                if (!options.Allows(e)) { WriteMessage(Clean(options.RejectMessage).TrimStart('\n') + "\n"); continue; }
                return new PromptEntityResult(PromptStatus.OK, "", e.ObjectId, picked);
            }
        }

        #endregion

        #region Selection

        PromptSelectionResult Result(List<ObjectId> ids, SelectionMethod method)
        {
            if (ids.Count == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            previous = ids.ToArray();
            return new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids, method));
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);

        /// <summary>Reads one selection line (handles, ALL, W/C/WP/CP/F with points, L, P); the filter then applies.</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            Database db = doc.Database;
            string message = string.IsNullOrEmpty(options.MessageForAdding) ? "Select objects: " : options.MessageForAdding;
            while (true)
            {
                string s = Read(message);
                if (s == null) return new PromptSelectionResult(PromptStatus.Cancel, null);
                if (s.Length == 0) return new PromptSelectionResult(PromptStatus.Error, null);
                if (options.Keywords.Match(s) is Keyword k && !s.Contains(","))
                    return new PromptSelectionResult(PromptStatus.Keyword, null);
                string[] tokens = s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string mode = tokens[0].ToUpperInvariant();
                var pts = new List<Point3d>();
                bool bad = false;
                foreach (string t in tokens.Skip(1))
                {
                    if (TryParsePoint(t, out Point3d p)) pts.Add(p);
                    else bad = true;
                }
                List<ObjectId> ids = null;
                SelectionMethod method = SelectionMethod.PickPoint;
                switch (mode)
                {
                    case "ALL": ids = Selector.Pick(Selector.Entities(db, true, false), filter); method = SelectionMethod.NonGraphical; break;
                    case "W": if (pts.Count == 2 && !bad) { ids = Selector.Window(db, pts[0], pts[1], false, filter); method = SelectionMethod.Window; } break;
                    case "C": if (pts.Count == 2 && !bad) { ids = Selector.Window(db, pts[0], pts[1], true, filter); method = SelectionMethod.Crossing; } break;
                    case "WP": if (pts.Count >= 3 && !bad) { ids = Selector.Polygon(db, pts, false, filter); method = SelectionMethod.Window; } break;
                    case "CP": if (pts.Count >= 3 && !bad) { ids = Selector.Polygon(db, pts, true, filter); method = SelectionMethod.Crossing; } break;
                    case "F": if (pts.Count >= 2 && !bad) { ids = Selector.Fence(db, pts, filter); method = SelectionMethod.Fence; } break;
                    case "L":
                        ids = Selector.Pick(Selector.Entities(db, false, true).Reverse().Take(1), filter);
                        break;
                    case "P":
                        ids = Selector.Pick(previous.Where(i => !i.IsErased).Select(i => (Entity)i.Target), filter);
                        break;
                    default:
                        ids = new List<ObjectId>();
                        var all = new HashSet<Entity>(Selector.Entities(db, true, false));
                        foreach (string t in tokens)
                        {
                            if (long.TryParse(t, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long h) && db.TryGetObjectId(new Handle(h), out ObjectId id) &&
                                !id.IsErased && id.Target is Entity e && all.Contains(e))
                            {
                                if (filter == null || filter.Passes(e)) { if (!ids.Contains(id) || options.AllowDuplicates) ids.Add(id); }
                            }
                            else if (TryParsePoint(t, out Point3d p) && Selector.AtPoint(db, p, doc.view.Height / 100) is Entity pe)
                            {
                                if ((filter == null || filter.Passes(pe)) && !ids.Contains(pe.ObjectId)) ids.Add(pe.ObjectId);
                            }
                            else WriteMessage("*Invalid selection*: " + t + "\n");
                        }
                        break;
                }
                if (ids == null) { WriteMessage("*Invalid selection*\n"); continue; }
                if (options.SingleOnly && ids.Count > 1) ids = ids.Take(1).ToList();
                WriteMessage(ids.Count + " found\n");
                return Result(ids, method);
            }
        }

        public PromptSelectionResult SelectAll() => SelectAll(null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Result(Selector.Pick(Selector.Entities(doc.Database, true, false), filter), SelectionMethod.NonGraphical);

        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2) => SelectWindow(pt1, pt2, null);
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Result(Selector.Window(doc.Database, pt1, pt2, false, filter), SelectionMethod.Window);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) => SelectCrossingWindow(pt1, pt2, null);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Result(Selector.Window(doc.Database, pt1, pt2, true, filter), SelectionMethod.Crossing);
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon) => SelectWindowPolygon(polygon, null);
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon, SelectionFilter filter) => Result(Selector.Polygon(doc.Database, polygon.items, false, filter), SelectionMethod.Window);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon) => SelectCrossingPolygon(polygon, null);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter) => Result(Selector.Polygon(doc.Database, polygon.items, true, filter), SelectionMethod.Crossing);
        public PromptSelectionResult SelectFence(Point3dCollection fence) => SelectFence(fence, null);
        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter) => Result(Selector.Fence(doc.Database, fence.items, filter), SelectionMethod.Fence);
        public PromptSelectionResult SelectPrevious() => Result(previous.Where(i => !i.IsErased).ToList(), SelectionMethod.NonGraphical);
        public PromptSelectionResult SelectLast() => Result(Selector.Entities(doc.Database, false, true).Reverse().Take(1).Select(e => e.ObjectId).ToList(), SelectionMethod.NonGraphical);
        public PromptSelectionResult SelectImplied() => Result(implied.Where(i => !i.IsErased).ToList(), SelectionMethod.NonGraphical);
        public void SetImpliedSelection(ObjectId[] selectedObjects) { implied = selectedObjects ?? new ObjectId[0]; }
        public void SetImpliedSelection(SelectionSet selectionSet) { implied = selectionSet?.GetObjectIds() ?? new ObjectId[0]; }

        #endregion

        #region Jigs, view and display

        /// <summary>
        /// One drag: the jig's sampler reads one answer. The result has the answer's status (a keyword, none,
        /// cancel); an accepted point updates the entity, unless the sampler saw no change.
        /// </summary>
        public PromptResult Drag(Jig jig)
        {
            // AutoCAD calls the sampler again and again as the cursor moves, updating the entity
            // each time, until an answer ends the drag; here the sampler runs once per call.
            var prompts = new JigPrompts(this);
            SamplerStatus st = jig.RunSampler(prompts);
            PromptResult last = prompts.Last ?? new PromptResult(PromptStatus.OK, "");
            if (last.Status != PromptStatus.OK) return new PromptResult(last.Status, last.StringResult);
            if (st == SamplerStatus.Cancel) return new PromptResult(PromptStatus.Cancel, "");
            if (st == SamplerStatus.OK) jig.RunUpdate();
            return new PromptResult(PromptStatus.OK, "");
        }

        public ViewTableRecord GetCurrentView() => new ViewTableRecord
        {
            CenterPoint = doc.view.CenterPoint, Height = doc.view.Height, Width = doc.view.Width,
            Target = doc.view.Target, ViewDirection = doc.view.ViewDirection, ViewTwist = doc.view.ViewTwist
        };

        public void SetCurrentView(ViewTableRecord value)
        {
            doc.view = new ViewTableRecord
            {
                CenterPoint = value.CenterPoint, Height = value.Height, Width = value.Width,
                Target = value.Target, ViewDirection = value.ViewDirection, ViewTwist = value.ViewTwist
            };
        }

        /// <summary>Screen-only calls: there is no screen, so nothing is drawn.</summary>
        public void DrawVector(Point3d from, Point3d to, int color, bool drawHighlighted) { }
        public void DrawVectors(ResultBuffer rb, Matrix3d transform) { }
        public void Regen() { }
        public void UpdateScreen() { }
        public void UpdateTiledViewportsFromDatabase() { }
        public void PostCommandPrompt() { }

        #endregion
    }
}
