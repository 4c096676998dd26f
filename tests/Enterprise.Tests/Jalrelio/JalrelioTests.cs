/*
 * Exercises the Jalrelio library through xUnit facts: the service locator and its messenger,
 * attribute-driven property validation and argument contracts, DataTable-to-model mapping, switch
 * parsing and the NT number helpers, ordered application initializers, a named mutex, the
 * context-bound async collection, and console output redirection. Several facts touch process-wide
 * state: ServiceLocator.Default, the messenger it hands out, the static Initialized list,
 * SynchronizationContext.Current and Console.Out. Each fact that changes one of these clears or
 * restores it, so the facts do not depend on the order xUnit runs them in. The messenger fact
 * relies on the messenger already being registered, which the first fact checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Jalrelio;
using Jalrelio.Collections.ObjectModel;
using Jalrelio.ComponentModel;
using Jalrelio.Data;
using Jalrelio.Data.Attributes;
using Jalrelio.Data.ValidationRules;
using Jalrelio.Diagnostics.Contracts;
using Jalrelio.ServiceLocation;
using Jalrelio.Threading;
using Jalrelio.Windows.Messaging;
using Xunit;

namespace Enterprise.Tests.JalrelioTests
{
    public class JalrelioTests
    {
        [Fact]
        public void Module_initializer_registers_the_messenger_in_the_service_locator()
        {
            // Nothing in the tests registers it: Jalrelio's module initializer does on load.
            var messenger = ((IServiceProvider)ServiceLocator.Default).GetService<IMessenger>();
            // The explicit IServiceProvider path and the generic GetService on the locator must
            // return the same single Messenger instance.
            Assert.IsType<Messenger>(messenger);
            Assert.Same(messenger, ServiceLocator.Default.GetService<IMessenger>());
            // Registering IMessenger again, here with an object that does not implement it, must
            // throw ArgumentException.
            Assert.Throws<ArgumentException>(() => ServiceLocator.Default.RegisterService<IMessenger>(new object()));
            // An unregistered type throws KeyNotFoundException rather than yielding null.
            Assert.Throws<KeyNotFoundException>(() => ServiceLocator.Default.GetService<IFormattable>());
        }

        /// <summary>
        /// Records every payload delivered to it, so the asserts can check both which messages
        /// arrived and their order.
        /// </summary>
        class Recipient { public readonly List<string> Got = new List<string>(); }

        // The closure built here is referenced by nothing but the messenger once this returns.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Listen(IMessenger messenger, Recipient recipient, string suffix)
        {
            // The lambda captures recipient and suffix; after Listen returns, only the messenger
            // refers to it, which is what the forced collection in the next fact tests.
            messenger.Register<Message<string>>(recipient, "Save", m => recipient.Got.Add(m.Content + suffix));
        }

        [Fact]
        public void Messenger_delivers_by_exact_type_and_token_until_unregistered()
        {
            var messenger = ServiceLocator.Default.GetService<IMessenger>();
            Recipient a = new Recipient(), b = new Recipient();
            Listen(messenger, a, "!");
            messenger.Register<Message<string>>(b, "Save", m => b.Got.Add(m.Content));
            messenger.Register<Message<string>>(b, "Close", m => b.Got.Add("close " + m.Content));
            messenger.Register<Message<int>>(b, "Save", m => b.Got.Add("int"));
            // After a full collection, a's handler must still fire for "x", so registration has to
            // keep the closure from Listen alive while a is reachable.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // "x" under token Save reaches a as "x!" and b's Save handler for Message<string>.
            messenger.Send(new Message<string>("x"), "Save");
            // No handler is registered for token Other, so "y" is dropped.
            messenger.Send(new Message<string>("y"), "Other");
            // Same token, but Message<object> matches neither the Message<string> nor the
            // Message<int> handlers: dispatch is by exact type, not assignability.
            messenger.Send(new Message<object>("z"), "Save");
            messenger.Unregister(a);
            messenger.Send(new Message<string>("w"), "Save");
            messenger.Send(new Message<string>("c"), "Close");
            // Unregistering b removes all of its handlers under both tokens, so "v" reaches
            // nobody.
            messenger.Unregister(b);
            messenger.Send(new Message<string>("v"), "Close");

            Assert.Equal(new[] { "x!" }, a.Got);
            Assert.Equal(new[] { "x", "w", "close c" }, b.Got);
        }

        class Settings
        {
            /// <summary>
            /// Order puts Required before IsMatch, so a blank name reports the Required message
            /// rather than the pattern's.
            /// </summary>
            [Required(Order = 0), IsMatch(@"^\w+$", "letters only", Order = 1)] public string Name { get; set; }
            [InRange(1, 10)] public int Level { get; set; }
            [IsUri] public string Home { get; set; }
            [FileExists] public string Log { get; set; }
            [DirectoryExists] public string Root { get; set; }
            [SearchPattern] public string Filter { get; set; }
        }

        [Fact]
        public void Property_rules_and_contracts_report_the_first_failure()
        {
            var dir = Path.GetTempPath();
            // Each value sits where it must still pass: Level 10 is the inclusive top of
            // InRange(1, 10), Log is this test assembly's own file and Root is the temp folder.
            var good = new Settings { Name = "ab", Level = 10, Home = "http://localhost/", Log = typeof(JalrelioTests).Assembly.Location, Root = dir, Filter = "a..b*" };
            // Full success is an empty string, not null.
            Assert.Equal("", new PropertyValidator<object>(good).Validate());

            // Each property breaks its own rule: Level is one above the range, Home is not an
            // absolute URI, Log names a folder, Root a subfolder never created, Filter starts with
            // a parent-directory step.
            var bad = new Settings { Name = " ", Level = 11, Home = "local", Log = dir, Root = Path.Combine(dir, "none"), Filter = @"..\x" };
            var validator = new PropertyValidator<object>(bad);
            // With no name given, only the first failure comes back; a whitespace-only Name counts
            // as missing.
            Assert.Equal("必填。", validator.Validate());
            bad.Name = "a b";
            Assert.Equal("letters only", validator.Validate("Name"));
            // The expression overload names the property through the lambda instead of a string.
            Assert.Equal("给定的值已超出取值范围。", validator.Validate(() => bad.Level));
            // Only a non-empty message is required for Home; its wording is not pinned here.
            Assert.NotEqual("", validator.Validate("Home"));
            Assert.Equal("指定的文件不存在。", validator.Validate("Log"));
            Assert.Equal("给定路径不引用磁盘上的现有目录。", validator.Validate("Root"));
            Assert.StartsWith("搜索模式不能", validator.Validate("Filter"));

            string text = null;
            // Requires takes the variable as an expression, so the exception's ParamName is the
            // variable's own name, "text".
            Assert.Equal("text", Assert.Throws<ArgumentNullException>(() => Contract.Requires(() => text).NotNull()).ParamName);
            var missing = bad.Root;
            Assert.EndsWith(missing, Assert.Throws<DirectoryNotFoundException>(() => Contract.Requires(() => missing).DirectoryExists()).Message);
            int level = 0;
            // 0 lies below the inclusive lower bound 1.
            Assert.Throws<ArgumentOutOfRangeException>(() => Contract.Requires(() => level).InRange(1, 10));
        }

        /// <summary>
        /// Only SqlDataField members are mapped; Note has no attribute, so its "kept" initializer
        /// survives even though the table has a Note column.
        /// </summary>
        [SqlDataTable]
        public class Row
        {
            [SqlDataField] public string Name { get; set; }
            [SqlDataField] public int Age { get; set; }
            public string Note { get; set; } = "kept";
        }

        [Fact]
        public void DataTable_rows_map_to_models_by_SqlDataField_names_ignoring_case()
        {
            var table = new DataTable();
            table.Columns.Add("NAME");
            table.Columns.Add("age", typeof(int));
            table.Columns.Add("Note");
            table.Rows.Add("a", 3, "x");
            // DBNull in the int column leaves Age at its default, 0.
            table.Rows.Add("b", DBNull.Value, "y");

            var rows = table.ToModelArray<Row>();

            Assert.Equal(new[] { "a:3:kept", "b:0:kept" }, Array.ConvertAll(rows, r => r.Name + ":" + r.Age + ":" + r.Note));
        }

        [Fact]
        public void Arguments_parse_switches_and_NT_computes_gcd_and_lcm()
        {
            // Switches may start with /, - or --, and take their value after = or :, or from the
            // next token; the quotes around 'x y' are stripped.
            var args = new Arguments(new[] { "/a", "'x y'", "-b", "--c=1", "/d:2" });
            // Lookup ignores case ("A" finds /a), a bare switch reads "true" and an absent one
            // gives null.
            Assert.Equal(new[] { "x y", "true", "1", "2", null }, new[] { args["A"], args["b"], args["c"], args["d"], args["e"] });
            Assert.True(new Arguments(null).IsEmpty);
            // GCD(12, 18) = 6; LCM(4, 6) = 4 × 6 / 2 = 12; GCD(0, 5) = 5, so zero is a valid
            // operand.
            Assert.Equal(new[] { 6, 12, 5 }, new[] { NT.GCD(12, 18), NT.LCM(4, 6), NT.GCD(0, 5) });
        }

        internal static readonly List<int> Initialized = new List<int>();
        /// <summary>
        /// Step is abstract and must not be run; Late is declared before Early, so the expected 10,
        /// 20 shows order comes from the numbers, not from declaration order.
        /// </summary>
        abstract class Step : ApplicationInitializer { protected Step(int order) : base(order) { } public override void Initialize() { Initialized.Add(Order); } protected abstract int Order { get; } }
        class Late : Step { public Late() : base(20) { } protected override int Order => 20; }
        class Early : Step { public Early() : base(10) { } protected override int Order => 10; }

        [Fact]
        public void ApplicationServices_runs_concrete_initializers_in_order()
        {
            Initialized.Clear();
            ApplicationServices.Initialize(typeof(JalrelioTests).Assembly);
            Assert.Equal(new[] { 10, 20 }, Initialized);
        }

        [Fact]
        public void MutexExtended_holds_the_named_mutex_until_disposed()
        {
            // A fresh name per run keeps mutexes left from other runs or tests out of the way.
            string name = "Enterprise.Tests." + Guid.NewGuid().ToString("N");
            // True here, and the owner thread can still take the mutex afterwards, so Wait does
            // not keep holding it.
            Assert.True(MutexExtended.Wait(name));
            using (var taken = new System.Threading.ManualResetEvent(false))
            using (var release = new System.Threading.ManualResetEvent(false))
            {
                // The holder is a separate thread, so the check at 164 comes from a thread that
                // does not own the mutex; taken signals ownership, release lets the owner dispose.
                var owner = new System.Threading.Thread(() =>
                {
                    using ((IDisposable)new MutexExtended(name)) { taken.Set(); release.WaitOne(); }
                });
                owner.Start();
                taken.WaitOne();
                Assert.False(MutexExtended.Wait(name));
                release.Set();
                owner.Join();
            }
            Assert.True(MutexExtended.Wait(name));
        }

        [Fact]
        public void AsyncObservableCollection_made_without_a_context_refuses_async_adds_on_the_caller()
        {
            AsyncObservableCollection<int> list = null;
            // The collection is built on a thread with no SynchronizationContext.
            var maker = new System.Threading.Thread(() => list = new AsyncObservableCollection<int>());
            maker.Start();
            maker.Join();
            // With no context captured, AsyncAdd fails on the caller's thread, and the failed call
            // leaves IsHandling false.
            Assert.Throws<InvalidOperationException>(() => list.AsyncAdd(() => 1));
            Assert.False(list.IsHandling);
        }

        /// <summary>
        /// Queues posts instead of running them, so the test decides when each one runs and on
        /// which thread.
        /// </summary>
        class QueueContext : System.Threading.SynchronizationContext
        {
            public readonly System.Collections.Concurrent.BlockingCollection<Action> Posts = new System.Collections.Concurrent.BlockingCollection<Action>();
            public override void Post(System.Threading.SendOrPostCallback d, object state) { Posts.Add(() => d(state)); }
            /// <summary>
            /// The 5-second bound makes a missing post fail the test instead of hanging it.
            /// </summary>
            public Action Next() { Action post; Assert.True(Posts.TryTake(out post, 5000)); return post; }
        }

        [Fact]
        public void AsyncObservableCollection_rethrows_a_failing_factory_on_its_context_and_stops_handling()
        {
            var context = new QueueContext();
            var previous = System.Threading.SynchronizationContext.Current;
            // The context is current only while the collection is constructed, so the collection
            // uses the one present at creation.
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            var list = new AsyncObservableCollection<int>();
            System.Threading.SynchronizationContext.SetSynchronizationContext(previous);

            list.AsyncAdd(() => { throw new FormatException("bad"); });
            // The first post rethrows the factory's exception; the second, run next, must leave
            // the collection not handling and empty.
            Assert.Equal("bad", Assert.Throws<FormatException>(context.Next()).Message);
            context.Next()();
            Assert.False(list.IsHandling);
            Assert.Empty(list);
        }

        [Fact]
        public void Clearing_RedirectStandardOutput_gives_Console_Out_back_at_once()
        {
            TextWriter console = Console.Out;
            var lines = new List<string>();
            using (var got = new System.Threading.ManualResetEvent(false))
            {
                // The handler may run on another thread, hence the lock around the shared list.
                ConsoleUtilities.StandardOutputDataReceivedEventHandler handler = d => { lock (lines) lines.Add(d); got.Set(); };
                ConsoleUtilities.StandardOutputDataReceived += handler;
                try
                {
                    // Each round needs the last worker to have finished and closed its pipe.
                    string[] texts = Enumerable.Range(0, 40).Select(i => "line " + i).ToArray();
                    foreach (string text in texts)
                    {
                        got.Reset();
                        ConsoleUtilities.RedirectStandardOutput = true;
                        // Polls up to 500 × 10 ms = 5 s for the redirect to replace Console.Out.
                        for (int i = 0; i < 500 && Console.Out == console; i++) System.Threading.Thread.Sleep(10);
                        Console.WriteLine(text);
                        Assert.True(got.WaitOne(5000));

                        ConsoleUtilities.RedirectStandardOutput = false;
                        // Switching off must restore the exact original writer right away, with no
                        // polling.
                        Assert.Same(console, Console.Out);
                    }
                    // A grace period, so any late or duplicate delivery would still show up in the
                    // comparison.
                    System.Threading.Thread.Sleep(200);
                    lock (lines) Assert.Equal(texts, lines);
                }
                finally
                {
                    ConsoleUtilities.StandardOutputDataReceived -= handler;
                    Console.SetOut(console);
                }
            }
        }
    }
}
