/*
 * Static state shared with the remoting link: the form, controls, tree node, document name, tag
 * key and model type that a pending exchange works with. Load publishes the Transfer object at a
 * fixed IPC URL and Reply takes the CAD add-in's replies by their key and ends the exchange. Clear
 * resets most of these, and GetRemote returns a proxy for the published object.
 */
using Transfer;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public static class IPCServer
    {
        public static Action<object> action = null;
        public static Transfer.Transfer transfer;
        public static Form frm;
        public static TextBox textbox;
        public static Button btn;
        public static DataGridView dgv;
        public static CADLocation.DefineCondition condition;
        public static string docName;
        public static string tagkey;
        public static TreeNode node;

        // 模型类别
        public static string modeltype;

        public static string Height;

        public static bool isLeisure;

        private static List<string> cadfiles = new List<string>();

        // CAD文件列表
        public static List<string> cadfilelist
        {
            get
            {
                return cadfiles;
            }
            set
            {
                cadfiles = value;
            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Registers the IPC channel TestChannel and publishes a Transfer at RemoteObject.rem,
        /// where the CAD add-in finds it. What the add-in sends with SetData goes to Reply;
        /// transfer is the proxy from GetRemote.
        /// </summary>
        public static void Load()
        {
            ChannelServices.RegisterChannel(new IpcChannel("TestChannel"), false);
            Transfer.Transfer published = new Transfer.Transfer();
            published.Replied += Reply;
            RemotingServices.Marshal(published, "RemoteObject.rem");
            transfer = GetRemote();
        }

        /// <summary>
        /// The add-in's reply, on a remoting thread, by its key: 12 the saved drawings (cadfilelist);
        /// 8 SplitLayer's floor outline, for the row of btn in dgv when 划分楼层 sent it; PontJig's
        /// DBPontResult, for textbox when the tray window sent it; -1 no data; any other goes to
        /// the exchange's action. Then the exchange ends on its window's thread, after what the
        /// callback queued there: the window hidden for it comes back, the link is idle and the
        /// fields are cleared, unless the callback has begun a new exchange; the outline and the
        /// tray land only in a window still open.
        /// </summary>
        private static void Reply(Transfer.Result key, object obj)
        {
            Action<object> act = action;
            Form form = frm;
            bool floor = (int)key == 8 && btn != null, tray = obj is DBPontResult && textbox != null;
            if ((int)key == 12)
            {
                cadfilelist = (List<string>)obj;
                // A drawing opened in CAD sends it too, at any time: it ends no job that waits.
                if (form != null || act != null) return;
            }
            else if (!floor && !tray && (int)key != -1) act?.Invoke(obj);
            Action end = () =>
            {
                if (floor && !string.IsNullOrEmpty(obj as string)) AddHandle(dgv.Rows[(int)btn.Tag], (string)obj);
                if (tray) AddPont((DBPontResult)obj);
                if (action != act || frm != form) return;
                if (!form.Visible)
                {
                    form.Show();
                    SetForegroundWindow(form.Handle);
                }
                isLeisure = true;
                Clear();
            };
            // With no window, or one closed meanwhile (BeginInvoke would throw), the exchange just ends.
            if (form == null || form.IsDisposed)
            {
                isLeisure = true;
                Clear();
            }
            else form.BeginInvoke(end);
        }

        /// <summary>
        /// 楼层范围: the outline's handle joins the floor's handles on its name cell, where
        /// 划分楼层 loads and saves them, and the row is marked as loading marks it.
        /// </summary>
        private static void AddHandle(DataGridViewRow row, string handle)
        {
            if (!(row.Cells[0].Tag is List<string>)) row.Cells[0].Tag = new List<string>();
            ((List<string>)row.Cells[0].Tag).Add(handle);
            row.Cells["备注"].Style.BackColor = System.Drawing.Color.FromArgb(255, 105, 180);
        }

        /// <summary>
        /// 桥架: the tray's length, plus per box marked on its route the drop from the tray's
        /// height (Height) to the box's, is added to the text box as a further term, e.g.
        /// "12.5+2*(3-1.5)"; the result joins the box's 量取长度 results, as a measured length does
        /// (an empty box starts them anew).
        /// </summary>
        private static void AddPont(DBPontResult pont)
        {
            string text = pont.Result;
            if (!string.IsNullOrEmpty(Height)) foreach (var h in pont.HeightCount) text += $"+{h.Value}*({Height}-{h.Key})";
            var dic = (textbox.Text.Length > 0 ? textbox.Tag as Dictionary<string, List<DBResult>> : null) ?? new Dictionary<string, List<DBResult>>();
            textbox.Text += (textbox.Text.Length > 0 ? "+" : "") + text;
            if (!dic.ContainsKey("量取长度")) dic.Add("量取长度", new List<DBResult>());
            dic["量取长度"].Add(pont);
            textbox.Tag = dic;
        }

        /// <summary>
        /// Resets the per-exchange fields; transfer, condition, isLeisure and the CAD file list
        /// keep their values, and modeltype becomes an empty string rather than null.
        /// </summary>
        private static void Clear()
        {

            frm = null;
            textbox = null;
            btn = null;
            dgv = null;
            docName = null;
            tagkey = null;
            node = null;
            action = null;
            modeltype = "";
            Height = null;
        }
        private static Transfer.Transfer GetRemote()
        {
            Type type = typeof(Transfer.Transfer);
            string url = "ipc://TestChannel/RemoteObject.rem";
            // Activator.GetObject only builds a proxy; a missing server shows up as an exception
            // on the first call through it, not here.
            Transfer.Transfer remote = (Transfer.Transfer)Activator.GetObject(type, url);
            return remote;
        }
    }
}
