/*
 * Keeps a form for choosing systems, elements, layers and pipe sizes, and hands its choices to the
 * CAD helper. When the element box is clicked, the helper's data is cleared and then loaded with
 * the selected system and the clicked control. On each activation the form passes itself to the
 * helper. The form also declares native calls for working with foreground windows and registering
 * a COM message filter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using NPOI.POIFS.FileSystem;
using System.Data.SQLite;
using System.Runtime.Caching;
using DataGridView = System.Windows.Forms.DataGridView;
using Point = System.Drawing.Point;

namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        public Action action;
        private int positionIndex;
        private ProjectModel projectModel;
        private TextureModel selectedTexture;
        private WaterModel.WaterViewModel SelectedModel;
        private SpecificationsModel selectedSpecifications;
        private List<WaterModel> allWaterList;
        private List<TextureModel> list_texture;
        private TreeNode lastSelectedNode;
        private DataGridViewCell lastSelectedspecificationsCell;
        private System.Drawing.Color Color_Selected = System.Drawing.Color.Magenta;
        private System.Drawing.Color Color_Exitst = System.Drawing.Color.FromArgb(204, 255, 204);
        private System.Drawing.Color Color_Default = System.Drawing.Color.White;
        private string lastname;
        private string quotatype;
        private readonly IMessenger messenger;
        private string instancePath;
        private string[] OneForOnetexturetypes = { "阀门", "洁具", "设备", "消防水", "附件" };
        private TextBox tempTx;
        /// <summary>
        /// Names offered in every row's combo box: the horizontal, then the vertical water positions.
        /// </summary>
        private string[] positions = "出外墙,埋地水平,楼层水平管,压槽水平管,支管水平,梁底下敷设,屋面层水平,自正负零起,垂直向上,垂直向下,垂直立管,接水表,垂直管,支管垂直,屋面层垂直".Split(',');
        private List<string> keydownlist = new List<string>();
        private TextBox selectText;
        private DateTime ClickTime;
        private TreeNode thisNode;
        private TreeNode thisParentNode;
        private Step step;

        /// <summary>
        /// Holds the components created at design time; Dispose releases them, and it stays null
        /// when none were created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ComboBox com_Enam_Ele;
        private Label label6;
        private Label label5;
        private Label label2;
        private ComboBox com_St_Ele;
        private Button btn_Frh;
        private TextBox txt_Multiple;
        private Button btn_Loc;
        private Button btn_Cop_Del;
        private Panel panel1;
        private Panel panel4;
        private Label label4;
        private Label label3;
        private Panel panel3;
        private Label label1;
        private DataGridView dgv_Specific;
        private DataGridViewTextBoxColumn 规格;
        private Panel pnl_Ele;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Panel panel2;
        private CheckBox ck_fixed;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 量长度ToolStripMenuItem;
        private ToolStripMenuItem 点个数ToolStripMenuItem;
        private ToolStripMenuItem 读取文字ToolStripMenuItem;
        private Button btn_Location;
        private Button bt_Level_Recognition;
        private TreeView treeview_texture;
        private ImageList imageList_Color;
        private Button bt_CommonTexture;
        private Button bt_tools;
        private PictureBox pic_AddRow;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private Button button1;
        private Button button2;
        private ContextMenuStrip contextMenuStrip_Multiple;
        private ToolStripMenuItem 倍数点个数F2ToolStripMenuItem;
        private ToolStripMenuItem 倍数清空反查数据ToolStripMenuItem;
        private ToolStripMenuItem 倍数工具箱F6ToolStripMenuItem;
        private ToolStripMenuItem 倍数量长度F1ToolStripMenuItem;
        private ToolStripMenuItem 重命名ToolStripMenuItem;

        /// <summary>
        /// Returns the handle of the window that currently has the foreground, taken directly from
        /// user32.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Brings the window with the given handle to the foreground and returns whether that
        /// succeeded.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Registers the given filter for COM calls on this thread; the out parameter receives the
        /// filter that was registered before, and the int result is the HRESULT.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Builds the controls, registers the form as the COM message filter and for its messages,
        /// and reads the water materials once; only the public constructor chains to it.
        /// </summary>
        private 给排水计算窗口()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            CoRegisterMessageFilter(this, out IMessageFilter oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            // The title carries the file name without its extension, e.g. "给排水计算窗口 - 工程A".
            var fi = new System.IO.FileInfo(SqliteHelper.Instance.path);
            this.Text = string.Format("给排水计算窗口 - {0}", System.IO.Path.GetFileNameWithoutExtension(fi.Name));
            RegisterMessage();
            list_texture = BllInstance.Texturebll.GetSet("给排水");
            txt_Multiple.LostFocus += txt_Multiple_LostFocus;
            com_Enam_Ele.LostFocus += com_Enam_Ele_LostFocus;
            // The pin box keeps the window above the drawing while it is checked.
            ck_fixed.CheckedChanged += (sender, e) => TopMost = ck_fixed.Checked;
        }

        /// <summary>
        /// Opens the window on the given water systems. A row is built for every key already used
        /// by water records, and binding the systems selects the first one, which loads its
        /// projects; Load then moves to model when one is given.
        /// </summary>
        public 给排水计算窗口(SystemModel[] systemarray, WaterModel.WaterViewModel model = null) : this()
        {
            SelectedModel = model;
            var guids = BllInstance.Waterbll.GetGuids("给排水");
            if (guids != null)
            {
                foreach (var item in guids)
                {
                    if (!StaticHelper.waterguids.Contains(item)) StaticHelper.waterguids.Add(item);
                }
            }
            foreach (var guid in StaticHelper.waterguids)
            {
                AddPanel(guid);
            }
            com_St_Ele.DataSource = systemarray;
            com_St_Ele.DisplayMember = "name";
            com_St_Ele.ValueMember = "ID";
            if (systemarray.Length > 0)
                com_St_Ele.SelectedIndex = 0;
        }

        /// <summary>
        /// Selects the system with the given ID; an unknown ID leaves the selection as it is.
        /// </summary>
        public void ToLocationBySystemID(string systemid)
        {
            for (int i = 0; i < com_St_Ele.Items.Count; i++)
            {
                if ((com_St_Ele.Items[i] as SystemModel).ID == systemid)
                {
                    com_St_Ele.SelectedIndex = i;
                    return;
                }
            }
        }

        private void com_Enam_Ele_Click(object sender, EventArgs e)
        {
            // The clear comes before SetData and SetControl, so the values set in this handler are
            // the ones left after it.
            BasicCADFunc.CLearData();
            // With `as`, a missing selection or an item that is not a SystemModel gives null, and
            // that null is stored under the "SystemModel" key as it is.
            SystemModel system = com_St_Ele.SelectedItem as SystemModel;
            BasicCADFunc.SetData("SystemModel", system);
            // The sender is cast with `as`, so a sender that is not a ComboBox is passed on as
            // null.
            BasicCADFunc.SetControl(sender as ComboBox);
            // Records the element text as it stood at the moment of the click, before any new
            // choice is made from the list.
            lastname = com_Enam_Ele.Text;
        }

        private void 给排水计算窗口_Activated(object sender, EventArgs e)
        {
            // Runs every time the form is activated, so the helper is given this form again
            // whenever it regains focus.
            BasicCADFunc.SetForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The components are released only on an explicit dispose, not during finalization,
            // and only if they were created. A closed window takes no more messages (its
            // AddBigSystem handler would locate in its disposed material tree).
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            messenger.Unregister(this);
            base.Dispose(disposing);
        }
    }

}
