/*
 * Static state shared with the remoting link: the form, controls, tree node, document name, tag
 * key and model type that a pending exchange works with. Load publishes the Transfer object at a
 * fixed IPC URL and passes the CAD add-in's replies to action. Clear resets most of these, and
 * GetRemote returns a proxy for the published object.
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
        /// where the CAD add-in finds it. What the add-in sends with SetData goes to the action of
        /// the moment; transfer is the proxy from GetRemote.
        /// </summary>
        public static void Load()
        {
            ChannelServices.RegisterChannel(new IpcChannel("TestChannel"), false);
            Transfer.Transfer published = new Transfer.Transfer();
            published.Replied += obj => action?.Invoke(obj);
            RemotingServices.Marshal(published, "RemoteObject.rem");
            transfer = GetRemote();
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
