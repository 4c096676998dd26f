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
        private System.Drawing.Color Color_Selected;
        private System.Drawing.Color Color_Exitst;
        private System.Drawing.Color Color_Default;
        private string lastname;
        private string quotatype;
        private readonly IMessenger messenger;
        private string instancePath;
        private string[] OneForOnetexturetypes;
        private TextBox tempTx;
        private string[] positions;
        private List<string> keydownlist;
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
            // and only if they were created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
