// Stand-in for AutoCAD: its command line, written for the project's callers. The host feeds it the
// lines it reads; commands and the editor's prompts take their input from it, and what the editor
// writes goes to standard output. Strings sent to execute (SendStringToExecute, COM SendCommand)
// are queued in front of the typed lines; those sent from inside a command wait until it ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace AcadStub
{
    /// <summary>A command the host knows: the add-in's [CommandMethod]s and the host's own.</summary>
    public sealed class CommandInfo
    {
        public CommandInfo(string name, CommandFlags flags, Action run) { Name = name; Flags = flags; Run = run; }
        public string Name { get; }
        public CommandFlags Flags { get; }
        public Action Run { get; }
    }

    public static class CommandLine
    {
        /// <summary>A line holding only this word cancels the prompt (or command) that reads it.</summary>
        public const string CancelWord = "^C";

        static readonly object sync = new object();
        static readonly LinkedList<string> sent = new LinkedList<string>();   // queued by SendStringToExecute / SendCommand
        static readonly Queue<string> typed = new Queue<string>();            // lines from the host's input
        static readonly List<string> deferred = new List<string>();           // sent while a command runs
        static bool endOfInput;
        static int promptWaiters;
        static readonly Dictionary<string, CommandInfo> commands = new Dictionary<string, CommandInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Where messages go (standard output unless the host says otherwise).</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>How many commands are running (0 when the program is idle).</summary>
        public static int ActiveCommands { get; private set; }

        public static bool IsQuiescent { get { lock (sync) return ActiveCommands == 0 && promptWaiters == 0; } }

        static CommandLine()
        {
            NativeCommands.Install();
        }

        static bool atLineStart = true;

        public static void Write(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            lock (Out) { Out.Write(text); Out.Flush(); atLineStart = text.EndsWith("\n"); }
        }

        /// <summary>Writes a prompt on a line of its own (its leading new lines only say so).</summary>
        static void WritePrompt(string message)
        {
            string m = (message ?? "").Replace("\r\n", "\n").TrimStart('\n');
            Write((atLineStart ? "" : "\n") + m);
        }

        #region Input

        /// <summary>The host hands over one line it has read.</summary>
        public static void Feed(string line)
        {
            lock (sync) { typed.Enqueue(line); System.Threading.Monitor.PulseAll(sync); }
        }

        /// <summary>The host's input has ended: prompts then read as cancelled and the host stops when idle.</summary>
        public static void EndOfInput()
        {
            lock (sync) { endOfInput = true; System.Threading.Monitor.PulseAll(sync); }
        }

        /// <summary>Queues text as if typed: a new line, a space or a return ends each item; Esc and Ctrl+C cancel.</summary>
        public static void Send(string text, bool deferWhileBusy)
        {
            var items = new List<string>();
            var cur = new System.Text.StringBuilder();
            foreach (char c in text.Replace("\r\n", "\n"))
            {
                if (c == '\x1B' || c == '\x03') { items.Add(CancelWord); cur.Clear(); }
                else if (c == '\n' || c == '\r' || c == ' ') { items.Add(cur.ToString()); cur.Clear(); }
                else cur.Append(c);
            }
            if (cur.Length > 0) items.Add(cur.ToString());
            lock (sync)
            {
                if (deferWhileBusy && ActiveCommands > 0) deferred.AddRange(items);
                else foreach (string s in items) sent.AddLast(s);
                System.Threading.Monitor.PulseAll(sync);
            }
        }

        /// <summary>Puts lines in front of all other input (the arguments of a command run by acedCmd).</summary>
        internal static void Push(IEnumerable<string> lines)
        {
            lock (sync)
            {
                foreach (string s in lines.Reverse()) sent.AddFirst(s);
                System.Threading.Monitor.PulseAll(sync);
            }
        }

        static string Take()
        {
            if (sent.Count > 0) { string s = sent.First.Value; sent.RemoveFirst(); return s; }
            if (typed.Count > 0) return typed.Dequeue();
            return null;
        }

        /// <summary>The next command line for the host to run, waiting while prompts are pending; null at the end of input.</summary>
        public static string NextCommand()
        {
            lock (sync)
            {
                while (true)
                {
                    if (promptWaiters == 0)
                    {
                        string s = Take();
                        if (s != null) return s;
                        if (endOfInput) return null;
                    }
                    System.Threading.Monitor.Wait(sync);
                }
            }
        }

        /// <summary>Writes a prompt and reads its answer, echoed after it; null when input has ended.</summary>
        public static string Prompt(string message)
        {
            WritePrompt(message);
            string line;
            lock (sync)
            {
                promptWaiters++;
                try
                {
                    while ((line = Take()) == null && !endOfInput) System.Threading.Monitor.Wait(sync);
                }
                finally
                {
                    promptWaiters--;
                    System.Threading.Monitor.PulseAll(sync);
                }
            }
            Write((line ?? CancelWord) + "\n");
            return line;
        }

        #endregion

        #region Commands

        public static void Register(CommandInfo command) { lock (commands) commands[command.Name] = command; }

        public static CommandInfo Find(string name)
        {
            lock (commands) return commands.TryGetValue(name.TrimStart('_', '.', '-'), out CommandInfo c) || commands.TryGetValue(name, out c) ? c : null;
        }

        public static IEnumerable<CommandInfo> Commands { get { lock (commands) return commands.Values.ToList(); } }

        /// <summary>Runs a command to its end; strings it sent to execute are queued afterwards.</summary>
        public static bool Run(string name)
        {
            CommandInfo c = Find(name);
            if (c == null) return false;
            lock (sync) ActiveCommands++;
            try
            {
                c.Run();
            }
            finally
            {
                lock (sync)
                {
                    ActiveCommands--;
                    if (ActiveCommands == 0)
                    {
                        for (int i = deferred.Count - 1; i >= 0; i--) sent.AddFirst(deferred[i]);
                        deferred.Clear();
                    }
                    System.Threading.Monitor.PulseAll(sync);
                }
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Answers acedCmd (accore.dll) through native/accore.c: the native function hands the argument
    /// chain back here, and the command named first runs at once with the rest as its input.
    /// </summary>
    static class NativeCommands
    {
        public const int RTNORM = 5100, RTERROR = -5001;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int CmdHandler(IntPtr rb);

        [DllImport("accore", EntryPoint = "acadstub_set_cmd_handler", CallingConvention = CallingConvention.Cdecl)]
        static extern void SetHandler(CmdHandler handler);

        static CmdHandler keep;

        internal static void Install()
        {
            keep = Handle;
            try { SetHandler(keep); }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }

        static int Handle(IntPtr rb)
        {
            TypedValue[] args = ResultBuffer.Create(rb, false).AsArray();
            if (args.Length == 0 || !(args[0].Value is string name) || CommandLine.Find(name) == null) return RTERROR;
            CommandLine.Push(args.Skip(1).Select(a => a.Value is Autodesk.AutoCAD.Geometry.Point3d p
                ? string.Join(",", p.ToArray().Select(d => d.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                : Convert.ToString(a.Value, System.Globalization.CultureInfo.InvariantCulture)));
            return CommandLine.Run(name) ? RTNORM : RTERROR;
        }
    }
}
