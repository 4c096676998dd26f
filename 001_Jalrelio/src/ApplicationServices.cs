/*
 * Runs every start-up routine that ApplicationInitializer finds on a separate background thread,
 * and blocks the caller until they finish. An exception from any routine stops the rest. It is
 * kept in a captured local, then rethrown on the caller's thread wrapped in
 * AssemblyInitializationException.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Jalrelio.ComponentModel;

namespace Jalrelio
{
    /// <summary>
    /// 统一进行应用程序的初始化。
    /// </summary>
    public static class ApplicationServices
    {
        /// <summary>
        /// 初始化应用程序。
        /// </summary>
        /// <param name="assembly">呼叫程序集。</param>
        [DebuggerStepThrough]
        public static void Initialize(Assembly assembly = null)
        {
            Exception thrownException = null;
            Thread thread = new Thread(delegate(object parameter)
            {
                try
                {
                    // A null assembly is passed through unchanged, and GetInitializerSortedSet
                    // then scans the entry assembly. Building the sorted set already creates and
                    // orders every routine, so a clash in order numbers fails before any
                    // Initialize runs.
                    foreach (var initializer in ApplicationInitializer.GetInitializerSortedSet(parameter as Assembly))
                    {
                        initializer.Initialize();
                    }

                    Console.WriteLine("初始化已完成...");
                }
                catch (Exception ex)
                {
                    thrownException = ex;
                }
            });
            thread.IsBackground = true;
            thread.Name = "Application Initializer";
            thread.Start(assembly);
            // Join makes the call synchronous. Without it, the check below could run before the
            // thread had set thrownException.
            thread.Join();

            if (thrownException != null)
            {
                throw new AssemblyInitializationException(assembly, thrownException);
            }
        }
    }
}
