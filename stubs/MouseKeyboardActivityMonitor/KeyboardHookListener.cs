// Stand-in for MouseKeyboardActivityMonitor (a global keyboard and mouse hook library that no registry
// serves): KeyboardHookListener, with the members 007 calls. Enabled installs a low-level keyboard hook
// (user32 SetWindowsHookEx, WH_KEYBOARD_LL) and each key pressed anywhere on the desktop raises KeyDown,
// each key released KeyUp; a handler that sets Handled keeps the key from the other programs.
// Under Mono the Win32 stand-in installs the hook and never calls it, so no key is reported there.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor.WinApi;

namespace MouseKeyboardActivityMonitor
{
    /// <summary>Reports the keys pressed anywhere on the desktop while Enabled.</summary>
    public class KeyboardHookListener
    {
        const int WH_KEYBOARD_LL = 13;
        const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;

        readonly GlobalHooker hooker;
        /// <summary>Kept here while the hook is installed: native code holds only a pointer to it.</summary>
        GlobalHooker.HookProc callback;
        IntPtr handle;

        public KeyboardHookListener(GlobalHooker hooker)
        {
            this.hooker = hooker;
        }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        /// <summary>True while the hook is installed; setting it installs or removes the hook.</summary>
        public bool Enabled
        {
            get { return handle != IntPtr.Zero; }
            set
            {
                if (value == Enabled) return;
                if (value)
                {
                    callback = HookCallback;
                    handle = hooker.Subscribe(WH_KEYBOARD_LL, callback);
                }
                else
                {
                    GlobalHooker.UnhookWindowsHookEx(handle);
                    handle = IntPtr.Zero;
                    callback = null;
                }
            }
        }

        /// <summary>lParam points to a KBDLLHOOKSTRUCT, whose first field is the virtual key code.</summary>
        IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                int message = wParam.ToInt32();
                KeyEventArgs e = new KeyEventArgs((Keys)Marshal.ReadInt32(lParam) | Control.ModifierKeys);
                if (message == WM_KEYDOWN || message == WM_SYSKEYDOWN) KeyDown?.Invoke(this, e);
                else if (message == WM_KEYUP || message == WM_SYSKEYUP) KeyUp?.Invoke(this, e);
                if (e.Handled) return (IntPtr)1;
            }
            return GlobalHooker.CallNextHookEx(handle, nCode, wParam, lParam);
        }
    }
}
