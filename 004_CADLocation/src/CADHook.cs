/*
 * Reacts to keyboard messages delivered through a Windows hook callback and turns two keys into
 * drawing actions. On the F5 key-down it counts the numbered viewport records of the active
 * document and queues one of two commands. On the key-up of a second key it locks the document and
 * adds the basic layers, the basic blocks and the registered application name, using the shared
 * colours from DefineAttribute. Every other message goes on to CallNextHookEx, so other hooks
 * still see it. KeyBoardHookStruct mirrors the record a low-level keyboard hook hands to the
 * callback.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CADLocation
{
    public class CADHook
    {
        [DllImport("user32.dll")]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        public static extern int GetCurrentThreadId();

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetModuleHandle(string name);

        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        public delegate int HookProc(int nCode, int wParam, IntPtr lParam);
        /// <summary>
        /// A delegate passed to SetWindowsHookEx must stay referenced for as long as the hook is
        /// installed, or the garbage collector may reclaim it while native code still calls it.
        /// This field can hold that reference for the lifetime of the CADHook.
        /// </summary>
        public HookProc KeyBoardHookProcedure;
        public Dictionary<string, string> Docs { get; set; }
        public CADHook()
        {
            Dictionary<String, String> newdocs = new Dictionary<string, string>();
            this.Docs = newdocs;
        }
        /// <summary>
        /// Accept F5
        /// </summary>
        public int KeyBoardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Windows requires negative codes to be passed on without processing. Otherwise lParam
            // points at a KeyBoardHookStruct, which PtrToStructure copies out.
            if (nCode >= 0)
            {
                KeyBoardHookStruct KeyDataFromHook = (KeyBoardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyBoardHookStruct));
                switch (wParam)
                {
                    case 0x0100://WM_KEYDOWM
                        // 0x74 is the F5 virtual-key code, and it is matched only on key-down.
                        if (KeyDataFromHook.vkCode == 0x0074)
                        {
                            int nLayout;
                            if (this.Docs == null)
                            {
                                this.Docs = new Dictionary<string, string>();
                            }
                            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                            if (doc != null && !doc.IsReadOnly)
                            {
                                // The transaction is only read from, so disposing it without
                                // Commit leaves the database unchanged.
                                Transaction trans = doc.Database.StartTransaction();
                                var viewportTable = trans.GetObject(doc.Database.ViewportTableId, OpenMode.ForRead) as ViewportTable;
                                nLayout = 0;
                                foreach (var item in viewportTable)
                                {
                                    var viewportTableRecord = item.GetObject(OpenMode.ForRead) as ViewportTableRecord;
                                    // Only records with a positive Number are counted. For
                                    // example, records numbered 2 and 3 give nLayout 2, so ss is
                                    // sent, while a single numbered record gives 1, so zz is sent.
                                    if (viewportTableRecord.Number > 0)
                                        nLayout++;
                                    viewportTableRecord.Dispose();
                                }

                                viewportTable.Dispose();
                                trans.Dispose();
                                if (nLayout > 1)
                                {
                                    // SendStringToExecute only queues the command text. The
                                    // command runs after this callback returns, with the document
                                    // activated and the command not echoed.
                                    doc.SendStringToExecute("ss\n", true, false, false);
                                }
                                else
                                {
                                    doc.SendStringToExecute("zz\n", true, false, false);
                                }
                            }
                            // Returning non-zero stops the key from going further, so F5 is
                            // consumed even when there is no writable document and no command is
                            // queued.
                            return 1;
                        }
                        break;
                    case 0x101://WM_KEYUP
                        // This key is matched on key-up, so holding it down and letting it
                        // auto-repeat still runs the setup once per release.
                        if (KeyDataFromHook.vkCode == 0x005A)
                        {
                            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                            if (doc != null && !doc.IsReadOnly)
                            {
                                Database db = doc.Database;
                                LayerManeger LM = new LayerManeger();
                                BlockManager BM = new BlockManager();
                                DocumentLock Lock = null;
                                try
                                {
                                    // Changing the database from outside a command needs the
                                    // document lock. Layers come first, then blocks, then the
                                    // registered application name, all under that one lock.
                                    Lock = doc.LockDocument();
                                    LM.AddBasicLayer(db, DefineAttribute.colorattr, LayerManeger.Layers);
                                    BM.AddBasicBlock(doc.Database, BM.Blocks);
                                    XDataHelp.CheckRegAppName(doc.Database);
                                }
                                catch (System.Exception er)
                                {
                                    // Any failure is written to the log and swallowed, so the
                                    // message still goes on to the next hook.
                                    ExMethod.WriteLog(er);
                                }
                                finally
                                {
                                    if (Lock != null)
                                        Lock.Dispose();
                                }
                            }
                        }
                        break;
                }
            }
            return CallNextHookEx(Hook, nCode, wParam, lParam);
        }
        /// <summary>
        /// Installs the low-level keyboard hook once; the delegate is kept in KeyBoardHookProcedure.
        /// </summary>
        public void Hook_Start()
        {
            if (Hook == 0)
            {
                KeyBoardHookProcedure = new HookProc(KeyBoardHookProc);
                Hook = SetWindowsHookEx(WH_KEYBOARD_LL, KeyBoardHookProcedure, GetModuleHandle(System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName), 0);
            }
        }
        /// <summary>
        /// 卸载钩子
        /// </summary>
        public void Hook_Clear()
        {
            if (Hook != 0)
            {
                UnhookWindowsHookEx(Hook);
                Hook = 0;
            }
        }
        [StructLayout(LayoutKind.Sequential)]
        public class KeyBoardHookStruct
        {
            /// <summary>
            /// The fields follow the native low-level keyboard record in order, and vkCode is the
            /// virtual-key code tested above.
            /// </summary>
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }
        public const int WH_KEYBOARD_LL = 13;
        static int Hook;
    }
}
