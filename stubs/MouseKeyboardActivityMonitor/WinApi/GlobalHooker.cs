// Stand-in for MouseKeyboardActivityMonitor (a global keyboard and mouse hook library that no registry
// serves): WinApi.GlobalHooker, which installs hooks for the whole desktop (all threads) through user32.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MouseKeyboardActivityMonitor.WinApi
{
    /// <summary>Installs hooks that see the input of every thread on the desktop.</summary>
    public class GlobalHooker
    {
        public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool UnhookWindowsHookEx(IntPtr idHook);

        [DllImport("user32.dll")]
        internal static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetModuleHandle(string lpModuleName);

        /// <summary>A global hook belongs to the program's module and to no one thread.</summary>
        internal IntPtr Subscribe(int hookId, HookProc callback)
        {
            IntPtr handle = SetWindowsHookEx(hookId, callback, GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName), 0);
            if (handle == IntPtr.Zero) throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            return handle;
        }
    }
}
