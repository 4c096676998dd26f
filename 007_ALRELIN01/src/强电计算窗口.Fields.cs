/*
 * Declares the state and child controls of a Windows Forms window that implements IMessageFilter.
 * It also declares Win32 imports that read and change which top-level window is in the foreground,
 * and one that registers an OLE message filter on the calling thread. Plain fields hold
 * interaction state that event handlers share: the drag source and value, the row and cell picked
 * by a right click, the last and current tree nodes, a map of copied indexes and one DataTable per
 * electrical model. The remaining fields reference controls: a tree, two grids, buttons, text
 * boxes, split containers and several context menus with many nested items.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data;
using Transfer;
using EnumCollection;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System.Collections.Generic;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using DataFormats = System.Windows.Forms.DataFormats;
using System.Threading;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Returns the handle of the window the user is working in, or IntPtr.Zero while activation
        /// is changing. ExactSpelling stops the marshaler from probing for A or W suffixed names,
        /// which this function does not have, so CharSet.Auto has no effect on the lookup. A handle
        /// saved from here can later be passed to SetForegroundWindow to bring that window back.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// Asks Windows to bring the given window to the front and activate it. It returns false
        /// when the system refuses, for example when the calling process does not own the
        /// foreground, so callers cannot assume the switch happened.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Registers an OLE message filter for the calling thread and returns an HRESULT, where
        /// zero means success. The previous filter comes back through the out parameter, and
        /// passing that value in a later call restores it. The call is refused on a
        /// multithreaded-apartment thread, so it only takes effect on a single-threaded-apartment
        /// thread such as a Windows Forms UI thread.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// 已选择 (220, 233, 222) and 已存在 (249, 245, 243). Color_Default stays Color.Empty, the
        /// struct default, which restores a control's default color.
        /// </summary>
        Color Color_Selected = Color.FromArgb(220, 233, 222);
        Color Color_Exitst = Color.FromArgb(249, 245, 243);
        Color Color_Default;
        /// <summary>
        /// Ctrl下
        /// </summary>
        private bool isControlDown = false;
        /// <summary>
        /// 拖动的Cell的Value值
        /// </summary>
        private object DragValue;
        /// <summary>
        /// Companion to DragValue as drag state. It stays null until assigned, so indexing it
        /// before it is filled throws NullReferenceException.
        /// </summary>
        private object[] DragTag;
        /// <summary>
        /// Starts at 0, which is also the index of the first grid row, so a read before any
        /// assignment cannot be told apart from a real reference to row 0.
        /// </summary>
        private int lastRowIndex;
        /// <summary>
        /// Null until assigned. Unlike an empty array it has no Length to test, so readers must
        /// check for null first.
        /// </summary>
        string[] pipeLayer;

        /// <summary>
        /// Being readonly, it can only be set in an initializer or a constructor, so the same
        /// messenger instance serves the form for its whole lifetime.
        /// </summary>
        private readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();
        /// <summary>
        /// Null when the form is constructed, so no model is selected until one is assigned.
        /// </summary>
        private ElectricalModel SelectedModel;

        /// <summary>
        /// False when the form is created.
        /// </summary>
        bool isSave = false;
        /// <summary>
        /// Holds null, not an empty string, until assigned. Path methods such as Path.Combine throw
        /// ArgumentNullException on a null argument.
        /// </summary>
        string instancePath;

        /// <summary>
        /// Created together with the form, so unlike textBox below it is non-null from
        /// construction, though it has no parent control until added to one.
        /// </summary>
        TextBox tx = new TextBox();
        /// <summary>
        /// Both node references start null, so they compare equal before any node has been
        /// recorded. A null check is needed before reading Text, Nodes or Parent.
        /// </summary>
        TreeNode lastnode = null;
        TreeNode thisnode = null;

        /// <summary>
        /// Null until a box node is recorded. A stored TreeNode stays a valid object after it is
        /// removed from its tree, but its TreeView property then returns null.
        /// </summary>
        TreeNode selectedpowerdistributionboxnode;

        /// <summary>
        /// Created empty with the form, so it can be enumerated or added to without a null check.
        /// </summary>
        List<ElectricType> electmodes = new List<ElectricType>();

        /// <summary>
        /// Null until set. A stored cell reference goes stale when rows are removed or the grid is
        /// re-bound, because the cell then belongs to a different row or to none.
        /// </summary>
        DataGridViewCell startCell; //拖动的单元格            
        TextBox textBox; //单元格编辑框            
        /// <summary>
        /// Both right-click indexes default to 0, the first row and the first column, until a click
        /// sets them.
        /// </summary>
        int selectRowIndex;//右键点击菜单选定行         
        int selectCellIndex;//右键点击菜单选定行
        string firsttype;
        /// <summary>
        /// Keys are unique: Add with a key already present throws ArgumentException, while
        /// assigning through the indexer replaces the old value. The map starts empty with the
        /// form.
        /// </summary>
        Dictionary<int, int> copydics = new Dictionary<int, int>();

        /// <summary>
        /// One table per loaded box until it is saved. Lookups compare ElectricalBasicModel keys
        /// by that type's Equals and GetHashCode. The indexer throws KeyNotFoundException for a
        /// model with no table, while TryGetValue returns false.
        /// </summary>
        Dictionary<ElectricalBasicModel, DataTable> tables = new Dictionary<ElectricalBasicModel, DataTable>();

        /// <summary>
        /// DataGridViewTextBoxEditingControl is the TextBox-derived control that a text cell hosts
        /// while in edit mode. The grid reuses one editing control across cells, so a stored
        /// reference can point at a control that is now editing a different cell.
        /// </summary>
        DataGridViewTextBoxEditingControl edit;

        /// <summary>
        /// Allows duplicate strings, keeps them in insertion order and starts empty.
        /// </summary>
        List<string> keydownlist = new List<string>();

        /// <summary>
        /// Starts explicitly at the enum's NULL member, so it holds a defined value before any
        /// command is recorded.
        /// </summary>
        enum_CADCommandKey lastCADCommandkey = enum_CADCommandKey.NULL;

        Step step;


        /// <summary>
        /// Fully qualified because System.Threading, also imported, declares its own Timer type,
        /// and the bare name would be ambiguous. This timer raises Tick on the UI thread through
        /// the message loop, so its handlers may touch controls directly. It stays null until
        /// created.
        /// </summary>
        System.Windows.Forms.Timer timer;
        /// <summary>
        /// False at construction.
        /// </summary>
        bool isScale = false;

        string quotatype;

        /// <summary>
        /// Public delegate field that outside code may assign or combine with +=. It is null until
        /// something is attached, and invoking it while null throws NullReferenceException, so a
        /// null check must come before each call.
        /// </summary>
        public Action action;

        /// <summary>
        /// In the usual Windows Forms pattern, non-control components such as the ToolTip, the
        /// ImageList and the context menus are registered in this container, so disposing the form
        /// disposes them too.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// TreeView.SelectedNode is null whenever no node is selected, so handlers reading it need
        /// a null check.
        /// </summary>
        private System.Windows.Forms.TreeView tree_EleBox;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// SelectedIndex is -1 and SelectedItem is null while nothing is chosen.
        /// </summary>
        private System.Windows.Forms.ComboBox com_System;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_系统图分部;
        private System.Windows.Forms.Button btn_GetEleName;
        private System.Windows.Forms.Button btn_GetLoopName;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// TextBox.Text returns an empty string rather than null, so numeric use of this box needs
        /// TryParse to cope with empty or non-numeric input.
        /// </summary>
        private System.Windows.Forms.TextBox txt_Multiple;
        private System.Windows.Forms.TextBox tx_PreData;
        private System.Windows.Forms.TextBox tx_Height;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// CurrentCell can be null when the grid has no cells or nothing is selected.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_data;
        private System.Windows.Forms.ComboBox comboBox1;
        /// <summary>
        /// Toggling a CheckBox does not change Form.TopMost by itself; the two stay in step only
        /// through a handler.
        /// </summary>
        private System.Windows.Forms.CheckBox ck_TopMost;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button bt_Save;
        private System.Windows.Forms.Button btn_AddRow;
        /// <summary>
        /// A ToolTip shows text only for controls registered with SetToolTip, and one ToolTip can
        /// serve many controls.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip_InsertLine;
        /// <summary>
        /// A ContextMenuStrip opens automatically only for a control whose ContextMenuStrip
        /// property points at it; otherwise it has to be opened with Show.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_DGV;
        /// <summary>
        /// Menu items are nested only through their DropDownItems collections, so the declaration
        /// order below does not prove that adjacent fields share a parent menu.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem 电缆头重新计算ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 搜索ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 明配ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 吊顶内敷设ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 埋地敷设ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 钢结构配管ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 端子接线ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 压铜接线端子ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem mm2以内ToolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem28;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem mm2以内ToolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem mm2以内ToolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem30;
        private System.Windows.Forms.ToolStripMenuItem mm2以内ToolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem31;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem32;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem33;
        private System.Windows.Forms.ToolStripMenuItem 焊铜接线端子ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem35;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem36;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem37;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem38;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem39;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem40;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem41;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem42;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem43;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem44;
        private System.Windows.Forms.ToolStripMenuItem 无端子外部接线ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem 有端子外部接线ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem26;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem 修改查找关键字ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 终端头ToolStripMenuItem;
        /// <summary>
        /// Numeric suffixes such as 41 only keep field names unique within the class; they do not
        /// encode a size range or a menu position.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem41;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem42;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem43;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem44;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem45;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem46;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem47;
        private System.Windows.Forms.ToolStripMenuItem 终端头3芯ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem48;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem49;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem50;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem51;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem52;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem53;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem54;
        private System.Windows.Forms.ToolStripMenuItem 终端头45芯ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem55;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem56;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem57;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem58;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem59;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem60;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem61;
        private System.Windows.Forms.ToolStripMenuItem 中间头ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem62;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem63;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem64;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem65;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem66;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem67;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem68;
        private System.Windows.Forms.ToolStripMenuItem 中间头3芯ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem69;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem70;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem71;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem72;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem73;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem74;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem75;
        private System.Windows.Forms.ToolStripMenuItem 中间头45芯ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem76;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem77;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem78;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem79;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem80;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem81;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem82;
        private System.Windows.Forms.ToolStripMenuItem 缩电缆头ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 终端头ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem 终端头3芯ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem83;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem84;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem85;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem86;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem87;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem88;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem89;
        private System.Windows.Forms.ToolStripMenuItem 终端头45芯ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem90;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem91;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem92;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem93;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem94;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem95;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem96;
        private System.Windows.Forms.ToolStripMenuItem 中间头ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem97;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem98;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem99;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem100;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem101;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem102;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem103;
        private System.Windows.Forms.ToolStripMenuItem 中间头3芯ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem104;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem105;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem106;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem107;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem108;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem109;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem110;
        private System.Windows.Forms.ToolStripMenuItem 中间头45芯ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem111;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem112;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem113;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem114;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem115;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem116;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem117;
        private System.Windows.Forms.ToolStripMenuItem 电缆分接箱穿刺分支器ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem30;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem31;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem32;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem33;
        private System.Windows.Forms.ToolStripMenuItem 电缆T型接线箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 预分支电缆主干线吊挂金具ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 矿物电缆头ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 芯ToolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem118;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem119;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem120;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem121;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem122;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem123;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem124;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem125;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem126;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem127;
        private System.Windows.Forms.ToolStripMenuItem 芯ToolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem128;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem129;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem130;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem131;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem132;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem133;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem134;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem135;
        private System.Windows.Forms.ToolStripMenuItem 控制电缆头ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem 中间头ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem 芯以内ToolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem 铝芯电缆头ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem34;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem35;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem36;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem37;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem38;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem39;
        private System.Windows.Forms.ToolStripMenuItem mM2以内ToolStripMenuItem40;
        private System.Windows.Forms.ToolStripMenuItem 密集母线ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 密集母线槽ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem20;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem 插接箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem26;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem28;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem 始端箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem30;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem31;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem32;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem33;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem34;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem35;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem36;
        private System.Windows.Forms.ToolStripMenuItem 弹簧支架ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 密集母线弹簧支架ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 密集母线支持立柱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 共箱母线ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem 带形母线ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 每相一片ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem 每相二片ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem 每相三片ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem 每相四片ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem mm2以下ToolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem 滑触线ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem a以内ToolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem a以内ToolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem a以内ToolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem a以内ToolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem a以内ToolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem 终端箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem a以下ToolStripMenuItem6;
        /// <summary>
        /// Holds the items named for inserting 1, 5 and 10 rows.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_InsertLine;
        private System.Windows.Forms.ToolStripMenuItem 插入行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 插入1行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 插入5行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 插入10行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 暗配ToolStripMenuItem;
        private System.Windows.Forms.Button bt_tools;
        private System.Windows.Forms.ToolStripMenuItem 只计配管ToolStripMenuItem;
        /// <summary>
        /// Every image in an ImageList is scaled to the list's single ImageSize, and controls refer
        /// to its images by index or by key.
        /// </summary>
        private System.Windows.Forms.ImageList imageList_Color;
        private System.Windows.Forms.Button btn_replenish;
        private System.Windows.Forms.Button btn_Calc;
        private System.Windows.Forms.Button btn_deleteLine;
        /// <summary>
        /// A SplitContainer has Panel1 and Panel2. Collapsing one of them through Panel1Collapsed
        /// or Panel2Collapsed gives the other the full area.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// A second grid, separate from dgv_data.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Result;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btn_SetEndEnt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tx_Search;
        private System.Windows.Forms.Button btn_SetStartEnt;
        private System.Windows.Forms.Button btn_Search;
        private System.Windows.Forms.Button btn_GetLineEnt;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        /// <summary>
        /// Its Text can only be changed from the UI thread, like any control on the status strip.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.ToolStripMenuItem 替换模板ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 替换计算式ToolStripMenuItem;
        /// <summary>
        /// Despite their menu-item style names, these two fields are ToolStripSeparator instances:
        /// they draw a divider and cannot be selected.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 乘倍数ToolStripMenuItem;
        private System.Windows.Forms.Button btn_PickSame;
        private System.Windows.Forms.ToolStripMenuItem 取消只记配管ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 复制纯文本ToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem 删除系统图分部ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新建系统图分部ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 重命名系统图分部ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 展开所有ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 折叠所有ToolStripMenuItem;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ToolStripMenuItem 此项不计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 取消此项不计ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 开槽ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 全开槽ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 半开槽ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 不计开槽ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 只计配线ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Multiple;
        /// <summary>
        /// The F1, F2 and F6 in these names bind no key by themselves. A key reaches an item only
        /// if its ShortcutKeys property is set or a key handler routes the key to it.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem 倍数量长度F1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数点个数F2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数清空反查数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数工具箱F6ToolStripMenuItem;
        /// <summary>
        /// Context menu meant for the distribution-box nodes of the tree.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_配电箱;
        private System.Windows.Forms.ToolStripMenuItem 添加配电箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 重命名配电箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除配电箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 复制配电箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 移入其他系统ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 调整配电箱顺序ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 转到大表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.Button button4;
        /// <summary>
        /// Another separator despite its name, as are toolStripMenuItem6 and toolStripMenuItem12
        /// below.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem 替换为上翻ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 替换为下翻ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem 不计配电箱ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 取消不计配电箱ToolStripMenuItem;
        /// <summary>
        /// Windows Forms controls may only be touched from the thread that created them, so work
        /// running on this thread must reach the menu items through Invoke or BeginInvoke. A Thread
        /// object left in the field after its work ends reports IsAlive as false and cannot be
        /// started again.
        /// </summary>
        private Thread loadtoolstripmenuitemthread;
        private System.Windows.Forms.TextBox txt_标记;
        /// <summary>
        /// A third row index next to lastRowIndex and selectRowIndex. Like them it starts at 0, the
        /// index of the first row.
        /// </summary>
        private int CurrentRowIndex;
    }
}
