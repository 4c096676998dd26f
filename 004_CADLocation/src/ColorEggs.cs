/*
 * The hidden commands' work: ending the Windows session through ExitWindowsEx. DoExitWin passes
 * its flags as given (1 shuts down); Explode forces the shut-down without waiting for programs.
 */
using System.Runtime.InteropServices;

namespace CADLocation
{
    public static class ColorEggs
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(int uFlags, int dwReason);

        private const int EWX_SHUTDOWN = 0x1;
        private const int EWX_FORCE = 0x4;

        /// <summary>
        /// 退出Windows，返回是否成功
        /// </summary>
        public static bool DoExitWin(int flg)
        {
            return ExitWindowsEx(flg, 0);
        }

        public static void Explode()
        {
            DoExitWin(EWX_SHUTDOWN | EWX_FORCE);
        }
    }
}
