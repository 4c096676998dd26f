/*
 * Intercepts key-down presses of F1 to F4 in a keyboard hook callback and turns them into actions
 * on the form held in BasicCADFunc.frm and the control held in BasicCADFunc.con. For F1, F2 and F4
 * it stores a BasicCADFunc callback in BasicCADFunc.action and posts message 96 to that form, with
 * wParam 1, 2 or 4 telling the keys apart. F3 hides the form and opens an F3提取工程量 dialog, whose
 * callback shows the form again and fills the text in. IPCServer.isLeisure is the shared busy
 * flag: every path that starts work clears it, and while it is false all four keys are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
    public static partial class KHook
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
        public static extern IntPtr GetModuleHandle(string lpModuleName);
        /// <summary>
        /// 向特定窗体线程发送消息
        /// </summary>
        /// <param name="hWnd">特定窗体句柄</param>
        /// <param name="Msg">要发送的消息 范围 0x0000 ~ 0x0400（WM_USER-1）系统定义的消息   WM_USER = 0x0400   (WM_USER ~ 0x7FFF)用户自定义消息</param>
        /// <param name="wParam">不定类型的32位值，msg为自定义类型时</param>
        /// <param name="lParam">不定类型的32位值，msg为自定义类型时</param>
        /// <returns>执行结果</returns>
        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        /// <summary>
        /// 向特定窗体线程发送消息
        /// </summary>
        /// <param name="hWnd">特定窗体句柄</param>
        /// <param name="Msg">要发送的消息 范围 0x0000 ~ 0x0400（WM_USER-1）系统定义的消息   WM_USER = 0x0400   (WM_USER ~ 0x7FFF)用户自定义消息</param>
        /// <param name="wParam">不定类型的32位值，msg为自定义类型时</param>
        /// <param name="lParam">不定类型的32位值，msg为自定义类型时</param>
        /// <returns>执行结果</returns>
        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        /// <summary>
        /// Marshal.PtrToStructure fills this from the memory lParam points to, so the fields must
        /// keep this order and these sizes to line up with the native record the hook receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class KeyBoardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }
        /// <summary>
        /// This is the signature the native hook chain calls back with, and KeyBoardHookProc
        /// matches it.
        /// </summary>
        public delegate int HookProc(int nCode, int wParam, IntPtr lParam);
        static int hHook1 = 0;
        static int hHook2 = 0;
        /// <summary>
        /// A static field keeps any delegate stored here reachable. That matters for a delegate
        /// handed to SetWindowsHookEx, because native code holds only a pointer to it while the
        /// hook is installed.
        /// </summary>
        private static HookProc KeyBoardHookProcedure;
        /// <summary>
        /// 安装全局键盘钩子(WH_KEYBOARD_LL)，在CAD中按F1~F4时转给当前计算窗口；已安装时不重复安装
        /// </summary>
        public static void Hook_Start()
        {
            if (hHook1 != 0) return;
            KeyBoardHookProcedure = new HookProc(KeyBoardHookProc);
            hHook1 = SetWindowsHookEx(13, KeyBoardHookProcedure, GetModuleHandle(System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName), 0);
        }
        /// <summary>
        /// 卸载键盘钩子
        /// </summary>
        public static void Hook_Clear()
        {
            if (hHook1 != 0) UnhookWindowsHookEx(hHook1);
            hHook1 = 0;
        }
        /// <summary>
        /// 主屏幕的范围
        /// </summary>
        static Rectangle GetScreenRes()
        {
            return Screen.PrimaryScreen.Bounds;
        }
        /// <summary>
        /// Returns 1 to keep a handled key from reaching its target window; otherwise it lets the key
        /// through by passing it on along the hook chain (CallNextHookEx), as every path that does
        /// not claim the key does, including one that throws.
        /// </summary>
        public static int KeyBoardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // A negative code means the hook must not process the message, only pass it on.
            if (nCode < 0)
            {
                return CallNextHookEx(hHook1, nCode, wParam, lParam);
            }
            try
            {
                KeyBoardHookStruct MyKeyBoardHookStruct = (KeyBoardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyBoardHookStruct));
                // 256 is WM_KEYDOWN, so key releases and all other messages fall through to the
                // final CallNextHookEx.
                if (wParam == 256)
                {
                    // While an earlier action is still running, F1 to F4 (virtual keys 112 to 115)
                    // are swallowed, so no second request can start.
                    if (!IPCServer.isLeisure && (MyKeyBoardHookStruct.vkCode == (int)Keys.F1 || MyKeyBoardHookStruct.vkCode == (int)Keys.F2 || MyKeyBoardHookStruct.vkCode == (int)Keys.F3 || MyKeyBoardHookStruct.vkCode == (int)Keys.F4))
                    {
                        return 1;
                    }
                    if (MyKeyBoardHookStruct.vkCode == (int)Keys.F1)
                    {
                        // With no form in BasicCADFunc.frm the key passes through unchanged.
                        Form frm = BasicCADFunc.frm;
                        if (frm == null)
                        {
                            return CallNextHookEx(hHook1, nCode, wParam, lParam);
                        }
                        // A form whose name contains 桥架和防雷接地计算窗口 does not take these shortcuts,
                        // and F1, F2 and F4 all skip it.
                        if (frm.Name.Contains("桥架和防雷接地计算窗口"))
                        {
                            return CallNextHookEx(hHook1, nCode, wParam, lParam);
                        }
                        {
                            // The callback and the busy flag are set before posting, so whatever
                            // handles message 96 finds them already in place.
                            BasicCADFunc.action = new Action<object>(BasicCADFunc.GetDBResult);
                            IPCServer.isLeisure = false;
                            // PostMessage queues the message and returns at once, so the hook
                            // never waits for the form; wParam 1 marks F1.
                            PostMessage(frm.Handle, BasicCADFunc.KEY, 1, 1);
                            return 1;
                        }
                    }
                    else if (MyKeyBoardHookStruct.vkCode == (int)Keys.F2)
                    {
                        // This is the same as the F1 branch except that wParam is 2.
                        Form frm = BasicCADFunc.frm;
                        if (frm == null)
                        {
                            return CallNextHookEx(hHook1, nCode, wParam, lParam);
                        }
                        if (frm.Name.Contains("桥架和防雷接地计算窗口"))
                        {
                            return CallNextHookEx(hHook1, nCode, wParam, lParam);
                        }
                        {
                            IPCServer.isLeisure = false;
                            BasicCADFunc.action = new Action<object>(BasicCADFunc.GetDBResult);
                            PostMessage(frm.Handle, BasicCADFunc.KEY, 2, 1);
                            return 1;
                        }
                    }
                    else if (MyKeyBoardHookStruct.vkCode == (int)Keys.F3)
                    {
                        // F3 only acts when the form is still alive and a target control is known;
                        // otherwise it falls through to CallNextHookEx.
                        if (BasicCADFunc.frm != null && !BasicCADFunc.frm.IsDisposed && BasicCADFunc.con != null)
                        {
                            // The 灯具计算窗口 form refuses F3 with a notice instead of opening the
                            // dialog.
                            if (BasicCADFunc.frm is 灯具计算窗口)
                            {
                                NoticeBox.ShowBox("灯具暂不支持该功能！");
                                return CallNextHookEx(hHook1, nCode, wParam, lParam);
                            }
                            // At most one extraction dialog exists at a time: if one is already
                            // open, it is brought to the front and no new one is opened.
                            foreach (Form item in Application.OpenForms)
                            {
                                if (item is F3提取工程量)
                                {
                                    item.BringToFront();
                                    return CallNextHookEx(hHook1, nCode, wParam, lParam);
                                }
                            }
                            // A disabled control, or a read-only TextBox, cannot take the filled
                            // text, so no dialog opens.
                            if (!BasicCADFunc.con.Enabled) { return CallNextHookEx(hHook1, nCode, wParam, lParam); }
                            if (BasicCADFunc.con is TextBox)
                            {
                                if ((BasicCADFunc.con as TextBox).ReadOnly) 
                                { 
                                    if (BasicCADFunc.frm.Visible) { BasicCADFunc.frm.Show(); }
                                    return CallNextHookEx(hHook1, nCode, wParam, lParam); 
                                }
                            }
                            // The calculation form stays hidden while the dialog is open, and only
                            // the callback below shows it again.
                            IPCServer.isLeisure = false;
                            BasicCADFunc.frm.Hide();
                            F3提取工程量 frm2 = new F3提取工程量();
                            // Runs when the dialog reports back. It always re-shows and activates
                            // the calculation form first, and does nothing more when s is null.
                            frm2.action = (s) =>
                            {
                                Form frm = BasicCADFunc.frm;
                                {
                                    frm.Show();
                                    Rectangle r = GetScreenRes();
                                    // The form is centred horizontally: a 1920-wide screen and a
                                    // 400-wide form give x = 960 - 200 = 760.
                                    frm.Location = new System.Drawing.Point(r.Width / 2 - frm.Width / 2, r.Height / 2 - frm.Height / 2);
                                    frm.StartPosition = FormStartPosition.Manual;
                                    frm.TopMost = true;
                                    frm.TopLevel = true;
                                    frm.Activate();
                                }
                                if (s != null)
                                {
                                    // When Item3 holds no recognition window, Item1 goes through
                                    // Method.tofullHex, is copied to the clipboard and is placed
                                    // in front of the control's existing text.
                                    if (s.Item3 == null)
                                    {
                                        try
                                        {
                                            string s1 = Method.tofullHex(s.Item1);
                                            if (s1.Length > 200) { NoticeBox.ShowBox("剪贴板过长，请重试！"); return; }
                                            Clipboard.SetDataObject(s1);
                                            BasicCADFunc.con.Text = s1 + BasicCADFunc.con.Text;
                                        }
                                        catch
                                        {
                                            NoticeBox.ShowBox("填入失败，请重试！");
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Searches every group in Item2 for the first DBResult
                                            // whose CADName equals Item1. If nothing matches,
                                            // First throws and the catch shows the failure notice.
                                            CADLocation.DBResult dbresult = s.Item2.First((x) => { return x.Value.Where((y) => y.CADName == s.Item1).Count() > 0; }).Value.First((x) => { return x.CADName == s.Item1; });
                                            List<string> l = new List<string>();
                                            l.Add(dbresult.CADName);
                                            // The number is added only when it is a real, positive
                                            // value. A result with CADName A and Number 3 gives
                                            // the list A, 3, while Number 0 or a default number
                                            // gives just A.
                                            if (!dbresult.IsDefaultNumber && dbresult.Number > 0)
                                            {
                                                l.Add(dbresult.Number.ToString());
                                            }
                                            (s.Item3 as 专业化简版_智能识别窗口).ThreadInfo = new System.Tuple<string, List<string>, System.Action<object>>("填入", l, null);
                                            (s.Item3 as 专业化简版_智能识别窗口).ThreadQuery();
                                            // The notice appears only after ThreadInfo was set to
                                            // the 填入 tuple and ThreadQuery returned without
                                            // throwing; the calculation form is then activated
                                            // again.
                                            NoticeBox.ShowBox("向智能识别填入完毕！", 0.2);
                                            frm.Activate();
                                        }
                                        catch
                                        {
                                            NoticeBox.ShowBox("填入失败，请重试！");
                                        }
                                    }
                                }
                            };
                            // Show is modeless, so the hook returns straight away and the result
                            // arrives later through action.
                            frm2.Show();
                        }
                        // F3 never claims the key, so it still reaches its target window.
                        return CallNextHookEx(hHook1, nCode, wParam, lParam);
                    }
                    else if (MyKeyBoardHookStruct.vkCode == (int)Keys.F4)
                    {
                        Form frm = BasicCADFunc.frm;
                        if (frm == null)
                        {
                            return CallNextHookEx(hHook1, nCode, wParam, lParam);
                        }
                        // b marks the cases where F4 is left alone: a DataGridView target on a
                        // form whose name contains 强电计算窗口 or 弱电智能化计算窗口.
                        bool b = false;
                        if (frm.Name.Contains("桥架和防雷接地计算窗口"))
                        {
                            return CallNextHookEx(hHook1, nCode, wParam, lParam);
                        }
                        if (frm.Name.Contains("强电计算窗口"))
                        {
                            var c = BasicCADFunc.con;
                            if (c != null && c is DataGridView) { b = true; }
                        }
                        if (frm.Name.Contains("弱电智能化计算窗口"))
                        {
                            var c = BasicCADFunc.con;
                            if (c != null && c is DataGridView) { b = true; }
                        }
                        if (b) { return CallNextHookEx(hHook1, nCode, wParam, lParam); }
                        {
                            // This follows the same pattern as F1, but the stored callback is
                            // BasicCADFunc.GetText and wParam is 4.
                            IPCServer.isLeisure = false;
                            BasicCADFunc.action = new Action<object>(BasicCADFunc.GetText);
                            PostMessage(frm.Handle, BasicCADFunc.KEY, 4, 1);
                            return 1;
                        }
                    }
                }
            }
            catch
            {

            }
            return CallNextHookEx(hHook1, nCode, wParam, lParam);
        }
    }
}
