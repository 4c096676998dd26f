// Stand-in for AutoCAD: the host program, written for the project's add-in (CADLocation.dll).
// It opens a drawing, loads the add-in named on its command line, finds its [CommandMethod]s by
// reflection (one instance of the declaring class per document, as AutoCAD makes them) and reads
// standard input a line at a time: a command name runs that command, and the command's prompts take
// the following lines (see EditorInput.cs for the forms of answer; ^C cancels). What the editor
// writes goes to standard output. A few drawing commands of its own put entities in the drawing.
//
//   mono AcadHost.exe [--ipc] [--dwg NAME] ADDIN.dll [ADDIN2.dll ...]
//
// --ipc publishes the COM application object for other processes at ipc://AutoCAD.Application/Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace AcadStub.Host
{
    public static class Program
    {
        public const string IpcPort = "AutoCAD.Application";
        public const string IpcObject = "Application";

        static readonly Dictionary<Document, Dictionary<Type, object>> instances = new Dictionary<Document, Dictionary<Type, object>>();

        [STAThread]
        public static int Main(string[] args)
        {
            var addins = new List<string>();
            string dwg = "Drawing1.dwg";
            bool ipc = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--ipc") ipc = true;
                else if (args[i] == "--dwg" && i + 1 < args.Length) dwg = args[++i];
                else addins.Add(args[i]);
            }

            Document doc = Application.DocumentManager.Add(dwg);
            CommandLine.Write("Drawing " + doc.Name + " opened.\n");
            DrawingCommands.Register();
            foreach (string path in addins) LoadAddin(path);

            if (ipc)
            {
                ChannelServices.RegisterChannel(new IpcServerChannel(IpcPort, IpcPort), false);   // its own name: the add-in's client channel takes the default one
                RemotingServices.Marshal((MarshalByRefObject)Application.AcadApplication, IpcObject);
                CommandLine.Write("Application published at ipc://" + IpcPort + "/" + IpcObject + "\n");
            }

            var reader = new System.Threading.Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) CommandLine.Feed(line);
                CommandLine.EndOfInput();
            }) { IsBackground = true };
            reader.Start();

            string input;
            while ((input = CommandLine.NextCommand()) != null)
            {
                string name = input.Trim();
                if (name.Length == 0 || name == CommandLine.CancelWord) continue;
                CommandLine.Write("Command: " + name + "\n");
                if (name.Equals("QUIT", StringComparison.OrdinalIgnoreCase) || name.Equals("EXIT", StringComparison.OrdinalIgnoreCase)) break;
                try
                {
                    if (!CommandLine.Run(name)) CommandLine.Write("Unknown command \"" + name.ToUpperInvariant() + "\".\n");
                }
                catch (System.Exception e)
                {
                    System.Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    CommandLine.Write("Unhandled exception in " + name + ": " + inner.GetType().FullName + ": " + inner.Message + "\n");
                    Console.Error.WriteLine(inner);
                }
            }
            ((AutoCAD.AcadApplication)Application.AcadApplication).Quit();
            return 0;
        }

        /// <summary>Loads an add-in and registers the commands its public classes declare.</summary>
        static void LoadAddin(string path)
        {
            string full = Path.GetFullPath(path);
            string dir = Path.GetDirectoryName(full);
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string candidate = Path.Combine(dir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(candidate) ? Assembly.LoadFrom(candidate) : null;
            };
            Assembly asm = Assembly.LoadFrom(full);
            Type[] types;
            try { types = asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            int count = 0;
            foreach (Type type in types.Where(t => t.IsClass))
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    foreach (CommandMethodAttribute a in m.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                    {
                        MethodInfo method = m;
                        CommandLine.Register(new CommandInfo(a.GlobalName, a.Flags, () => method.Invoke(method.IsStatic ? null : InstanceFor(method.DeclaringType), null)));
                        count++;
                    }
            CommandLine.Write("Loaded " + asm.GetName().Name + ": " + count + " commands.\n");
        }

        /// <summary>The add-in object that runs commands in the current document, made on first use.</summary>
        static object InstanceFor(Type type)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (!instances.TryGetValue(doc, out var byType)) instances[doc] = byType = new Dictionary<Type, object>();
            if (!byType.TryGetValue(type, out object o)) byType[type] = o = Activator.CreateInstance(type);
            return o;
        }
    }
}
