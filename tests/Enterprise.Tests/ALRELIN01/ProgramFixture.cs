using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ALRELIN._0._1;
using Xunit;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>
    /// The program as it runs: one app domain of its own (IPCServer.Load publishes the Transfer once per domain, and
    /// the add-in's client channel lives in the test domain), one UI thread, one main window FormParent shown as Main
    /// shows it. Tests hand it static methods or lambdas that capture nothing (they cross into that domain);
    /// values go in and out through Run's argument and result.
    /// </summary>
    public sealed class ProgramFixture : MarshalByRefObject
    {
        [System.Runtime.InteropServices.DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        static readonly Lazy<ProgramFixture> program = new Lazy<ProgramFixture>(() =>
        {
            var domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
            return (ProgramFixture)domain.CreateInstanceAndUnwrap(typeof(ProgramFixture).Assembly.FullName, typeof(ProgramFixture).FullName);
        });

        /// <summary>The main window, inside the program's domain.</summary>
        public static FormParent Main { get; private set; }

        Control ui;

        public ProgramFixture()
        {
            // The program finds its files (Extension, Code, bak, ErrorLog …) beside its exe through
            // Application.StartupPath, which Mono takes from the process's first argument: it is pointed at the
            // program's exe in the test's output folder, as if the program had been started from there.
            mono_runtime_set_main_args(1, new[] { typeof(FormParent).Assembly.Location });
            // Mono runs a module initializer once per process, in the first domain that uses the module: Jalrelio's
            // (it registers the messenger FormParent asks for) is run here as the program's own start runs it.
            System.Runtime.CompilerServices.RuntimeHelpers.RunModuleConstructor(typeof(Jalrelio.ServiceLocation.ServiceLocator).Module.ModuleHandle);
            var started = new ManualResetEvent(false);
            Exception failed = null;
            var thread = new Thread(() =>
            {
                // Errors in the program's message handling are logged as Main has them logged (Program.Application_ThreadException).
                Application.ThreadException += (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
                    typeof(FormParent).Assembly.GetType("ALRELIN._0._1.Program").GetMethod("Application_ThreadException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));
                try
                {
                    ui = new Control();
                    ui.CreateControl();
                    Main = new FormParent();
                    Main.Show();
                }
                catch (Exception e) { failed = e; }
                started.Set();
                if (failed == null) Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            started.WaitOne();
            if (failed != null) ExceptionDispatchInfo.Capture(failed).Throw();
        }

        /// <summary>Runs a step of a test on the program's UI thread.</summary>
        public static void Run(Action step) => program.Value.Invoke(step, null);

        public static T Run<T>(Func<T> step) => (T)program.Value.Invoke(step, null);

        public static TResult Run<TArg, TResult>(Func<TArg, TResult> step, TArg arg) => (TResult)program.Value.Invoke(step, new object[] { arg });

        object Invoke(Delegate step, object[] args)
        {
            object result = null;
            Exception error = null;
            ui.Invoke((MethodInvoker)(() =>
            {
                try { result = step.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { error = e.InnerException; }
            }));
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>A MarshalByRefObject of the test's made in the program's domain (e.g. to watch its callbacks).</summary>
        public static T Create<T>() where T : MarshalByRefObject => (T)program.Value.Make(typeof(T).FullName);

        object Make(string type) => Activator.CreateInstance(typeof(ProgramFixture).Assembly.GetType(type));

        /// <summary>
        /// A new .ccza in a folder of its own, copied from the embedded template 框架表13/18 as a new file is; returns
        /// its path. Call inside Run.
        /// </summary>
        public static string NewProjectFile(string quota = "18")
        {
            string dir = Path.Combine(Path.GetTempPath(), "ccza-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "test.ccza");
            var resources = new System.Resources.ResourceManager("ALRELIN._0._1.Properties.Resources", typeof(FormParent).Assembly);
            File.WriteAllBytes(path, (byte[])resources.GetObject("框架表" + quota));
            return path;
        }

        /// <summary>
        /// Answers every modal dialog of the given type that opens while the returned object lives (create it inside
        /// Run): answer gets the dialog and returns the result to close it with (null leaves it open). Texts holds the
        /// text of each dialog answered.
        /// </summary>
        public static DialogAnswer Answer<T>(Func<T, DialogResult?> answer) where T : Form => new DialogAnswer(f => f is T t ? answer(t) : null);

        /// <summary>Closes every NoticeBox with the given result.</summary>
        public static DialogAnswer AnswerNotices(DialogResult result = DialogResult.OK) => Answer<NoticeBox>(_ => result);

        public sealed class DialogAnswer : IDisposable
        {
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            public readonly List<string> Texts = new List<string>();

            public DialogAnswer(Func<Form, DialogResult?> answer)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        var result = answer(f);
                        if (result == null) continue;
                        Texts.Add(string.Join(" ", new[] { f.Text }.Concat(f.Controls.Cast<Control>().SelectMany(All).Select(c => c.Text))));
                        f.DialogResult = result.Value;
                    }
                };
                timer.Start();
            }

            static IEnumerable<Control> All(Control c) => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));

            public void Dispose() { timer.Dispose(); }
        }
    }

    /// <summary>The program's non-public members, reached as the tests' steps reach them.</summary>
    static class Members
    {
        public const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

        /// <summary>The field of that name, declared by the object's type or a base type.</summary>
        public static T Field<T>(object o, string name)
        {
            for (var type = o.GetType(); ; type = type.BaseType)
                if (type.GetField(name, Any) is System.Reflection.FieldInfo field) return (T)field.GetValue(o);
        }

        /// <summary>Calls the method of that name that takes as many arguments as given.</summary>
        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethods(Any).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
    }

    /// <summary>Every test that uses the program (or its IPC channel) runs in this one collection, one at a time.</summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection { }
}
