/*
 * Gets a Window's native handle, creating the handle on request when the window has none yet.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Jalrelio.Windows {
    public static class WindowExtensions {
        /// <summary>
        /// 获取当前 System.Windows.Window 对象的窗口句柄。
        /// </summary>
        /// <param name="ensureHandle">若此消息不存在，则为 true，否则为 false。</param>
        public static IntPtr GetHandle(this Window window, bool ensureHandle = false) {
            var wih = new WindowInteropHelper(window);
            // Without ensureHandle, a window not yet shown returns IntPtr.Zero; with it,
            // EnsureHandle creates the handle without showing the window.
            return wih.Handle == IntPtr.Zero && ensureHandle ? wih.EnsureHandle() : wih.Handle;
        } // public static IntPtr GetHandle(this Window window) {...}
    } // public static class WindowExtensions {...}
} // namespace Jalrelio.Windows
