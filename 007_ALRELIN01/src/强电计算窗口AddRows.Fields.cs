/*
 * Declares the fields of one part of a partial Windows Forms window class that also implements
 * IMessageFilter. It holds Win32 and OLE imports for moving the foreground window and for
 * registering a COM message filter. It also holds per-window state for grid editing, tree
 * selection, dragging and copying, and one field for each control and menu item. Every handler in
 * the class shares these instance fields, so a value such as CurrentRowIndex or SelectedModel is
 * whatever the last handler stored. Many fields have no initializer and start at null, zero or
 * false, so code that reads them must allow for that unset value. Apart from action and the two
 * user32 imports, every member is private.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        /// <summary>
        /// Public delegate field that outside code can set or replace directly. It starts null, so
        /// invoking it before anything is assigned throws NullReferenceException.
        /// </summary>
        public System.Action action;
        /// <summary>
        /// Returns the handle of the window that currently has the foreground, or IntPtr.Zero when
        /// no window has it, for example during an activation change. ExactSpelling with
        /// CharSet.Auto makes the runtime bind to this exact export name, which works because the
        /// function has no A/W variants.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// A handle saved from GetForegroundWindow can be passed back here to raise that window
        /// again. The call returns false when Windows refuses to change the foreground, so focus is
        /// not guaranteed.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Registers an OLE message filter for the calling thread, which must be an STA thread, and
        /// returns an HRESULT where 0 means success. The out argument receives the filter that was
        /// registered before. Registering that previous filter again, or null, undoes this
        /// registration.
        /// </summary>
        [DllImport("ole32.dll")]
        static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter,
                                out IMessageFilter lplpMessageFilter);
        /// <summary>
        /// 已选择 (Or 查套用说明中已存在的管线材质表)
        /// 220, 233, 222
        /// </summary>
        System.Drawing.Color Color_Selected = Color.FromArgb(220, 233, 222);
        /// <summary>
        /// 已存在 （或 计算模板中重复的表）
        /// 249, 245, 243
        /// </summary>
        System.Drawing.Color Color_Exitst = Color.FromArgb(249, 245, 243);            
        /// <summary>
        /// 恢复默认(WhiteSmoke)
        /// </summary>
        System.Drawing.Color Color_Default;
        /// <summary>
        /// 判断CTRL是否按住
        /// </summary>
        bool isControlDown = false;
        /// <summary>
        /// 拖住的模板
        /// </summary>
        object DragValue;
        /// <summary>
        /// 选中模板批次
        /// </summary>
        object[] DragTag = null;
        /// <summary>
        /// The int default is 0, which is also a valid grid row, so this value alone cannot mean
        /// that no row is current.
        /// </summary>
        private int CurrentRowIndex;
        /// <summary>
        /// Explicitly starts at row 0, the same value as the default, so it cannot tell a real
        /// first row apart from an unset state.
        /// </summary>
        int lastRowIndex = 0;
        /// <summary>
        /// No initializer, so the array is null until assigned; check it before indexing or
        /// enumerating.
        /// </summary>
        private string[] pipeLayer;
        /// <summary>
        /// Because the field is readonly, it can only be set in its initializer or a constructor.
        /// Every later handler uses that same messenger instance.
        /// </summary>
        private readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();
        /// <summary>
        /// Starts null, so any code that reads it before a model is chosen must handle the null
        /// case.
        /// </summary>
        ElectricalModel SelectedModel = null;
        /// <summary>
        /// Starts true, unlike the bool default of false, so a newly created window begins in the
        /// true state.
        /// </summary>
        bool isSave = true;
        /// <summary>
        /// Null until assigned; string operations on it before then throw.
        /// </summary>
        string instancePath;
        /// <summary>
        /// Separate from the designer text boxes below. It starts null and so refers to no control
        /// until a handler assigns one.
        /// </summary>
        TextBox tx = null;
        /// <summary>
        /// Starts null together with thisnode, so the first comparison between the previous node
        /// and the current node must allow for a missing previous node.
        /// </summary>
        TreeNode lastnode = null;
        TreeNode thisnode = null;
        /// <summary>
        /// No initializer, so it is null until a tree node is stored here.
        /// </summary>
        TreeNode selectedpowerdistributionboxnode;
        /// <summary>
        /// Null until a list is assigned; calling Count or enumerating it before then throws.
        /// </summary>
        List<ElectricType> electmodes;
        /// <summary>
        /// DataGridViewCell reference that starts null and stays tied to the grid that owns the
        /// cell.
        /// </summary>
        DataGridViewCell startCell;
        /// <summary>
        /// A second TextBox field, distinct from tx, that also starts null.
        /// </summary>
        TextBox textBox;
        /// <summary>
        /// Both this index and selectCellIndex default to 0, which is the first row and column, a
        /// valid cell rather than "none".
        /// </summary>
        int selectRowIndex;
        int selectCellIndex;
        /// <summary>
        /// Null until assigned, so string comparisons against it need a null-safe form.
        /// </summary>
        string firsttype;
        /// <summary>
        /// Created empty along with the window, so it is never null at the start. The indexer
        /// overwrites an existing key, but Add throws ArgumentException on a duplicate key.
        /// </summary>
        Dictionary<int, int> copydics = new Dictionary<int, int>();

        /// <summary>
        /// Created empty along with the window. Lookups use ElectricalBasicModel's Equals and
        /// GetHashCode. Unless that type overrides them, only the same instance finds an entry, not
        /// an equal copy.
        /// </summary>
        private Dictionary<ElectricalBasicModel, ElectricalModel[]> tables = new Dictionary<ElectricalBasicModel, ElectricalModel[]>();
        /// <summary>
        /// DataGridViewTextBoxEditingControl derives from TextBox. It is the control a DataGridView
        /// shows while a text cell is being edited, and it is exposed through the
        /// EditingControlShowing event.
        /// </summary>
        private DataGridViewTextBoxEditingControl edit;
        /// <summary>
        /// The digits typed into the pop-up editor, created empty along with the window.
        /// </summary>
        private List<string> keydownlist = new List<string>();
        /// <summary>
        /// An enum field starts at the underlying value 0 of enum_CADCommandKey, whether or not
        /// that value has a named member.
        /// </summary>
        private enum_CADCommandKey lastCADCommandkey;


        private Step step;
        /// <summary>
        /// Among the imported namespaces only System.Windows.Forms defines Timer, so this is the
        /// Forms timer. Its Tick event runs on the UI thread, which lets the handler touch controls
        /// directly. Interval is in milliseconds and defaults to 100.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Starts false and is an ordinary mutable flag.
        /// </summary>
        private bool isScale = false;

        /// <summary>
        /// A fixed default string. Because the field is not readonly, it can be replaced at run
        /// time.
        /// </summary>
        private string quotatype = "广联达";

        /// <summary>
        /// Container for non-control components. Components added to it are disposed when the
        /// container is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// A TreeView whose nodes are what lastnode, thisnode and selectedpowerdistributionboxnode
        /// point to.
        /// </summary>
        private TreeView tree_EleBox;
        private Label label4;
        /// <summary>
        /// The selected item's text can be null when nothing is selected, so read it with care.
        /// </summary>
        private ComboBox com_System;
        private ContextMenuStrip contextMenuStrip_系统图分部;
        private Button btn_GetEleName;
        private Button btn_GetLoopName;
        private Label label3;
        /// <summary>
        /// Holds free text, so converting it to a number has to handle empty or non-numeric input.
        /// </summary>
        private TextBox txt_Multiple;
        private TextBox tx_PreData;
        private TextBox tx_Height;
        private Label label2;
        private Label label1;
        /// <summary>
        /// The main editing grid that CurrentRowIndex, startCell and edit refer to. dgv_Result
        /// further down is a second, separate grid.
        /// </summary>
        private DataGridView dgv_data;
        private ComboBox comboBox1;
        private CheckBox ck_TopMost;
        private Button button9;
        private Button bt_Save;
        private Button btn_AddRow;
        private ToolTip toolTip_InsertLine;
        /// <summary>
        /// Context menu for the grid. The many ToolStripMenuItem fields that follow form its nested
        /// submenus.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_DGV;
        private ToolStripMenuItem 电缆头重新计算ToolStripMenuItem;
        private ToolStripMenuItem 搜索ToolStripMenuItem1;
        private ToolStripMenuItem 明配ToolStripMenuItem;
        private ToolStripMenuItem 吊顶内敷设ToolStripMenuItem;
        private ToolStripMenuItem 埋地敷设ToolStripMenuItem;
        private ToolStripMenuItem 钢结构配管ToolStripMenuItem;
        /// <summary>
        /// Header of a group of termination-method items. Each item sits under a size-range
        /// subitem, so the name of the clicked item alone does not show its place in the menu tree.
        /// </summary>
        private ToolStripMenuItem 端子接线ToolStripMenuItem;
        private ToolStripMenuItem 压铜接线端子ToolStripMenuItem;
        /// <summary>
        /// Many items share a base name and differ only by a numeric suffix, such as
        /// toolStripMenuItem25 or mm2以内ToolStripMenuItem7. To identify an item, use its Text and
        /// its parent, not the field name.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripMenuItem mm2以内ToolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem28;
        private ToolStripMenuItem toolStripMenuItem29;
        private ToolStripMenuItem mm2以内ToolStripMenuItem8;
        private ToolStripMenuItem mm2以内ToolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem30;
        private ToolStripMenuItem mm2以内ToolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem31;
        private ToolStripMenuItem toolStripMenuItem32;
        private ToolStripMenuItem toolStripMenuItem33;
        private ToolStripMenuItem 焊铜接线端子ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripMenuItem toolStripMenuItem35;
        private ToolStripMenuItem toolStripMenuItem36;
        private ToolStripMenuItem toolStripMenuItem37;
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripMenuItem toolStripMenuItem39;
        private ToolStripMenuItem toolStripMenuItem40;
        private ToolStripMenuItem toolStripMenuItem41;
        private ToolStripMenuItem toolStripMenuItem42;
        private ToolStripMenuItem toolStripMenuItem43;
        private ToolStripMenuItem toolStripMenuItem44;
        private ToolStripMenuItem 无端子外部接线ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem23;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem 有端子外部接线ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripMenuItem 修改查找关键字ToolStripMenuItem1;
        /// <summary>
        /// Starts one branch of single-, three- and four/five-core terminal and middle joint items.
        /// Each branch holds seven size items with the same base name.
        /// </summary>
        private ToolStripMenuItem 终端头ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem41;
        private ToolStripMenuItem mM2以内ToolStripMenuItem42;
        private ToolStripMenuItem mM2以内ToolStripMenuItem43;
        private ToolStripMenuItem mM2以内ToolStripMenuItem44;
        private ToolStripMenuItem mM2以内ToolStripMenuItem45;
        private ToolStripMenuItem mM2以内ToolStripMenuItem46;
        private ToolStripMenuItem mM2以内ToolStripMenuItem47;
        private ToolStripMenuItem 终端头3芯ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem48;
        private ToolStripMenuItem mM2以内ToolStripMenuItem49;
        private ToolStripMenuItem mM2以内ToolStripMenuItem50;
        private ToolStripMenuItem mM2以内ToolStripMenuItem51;
        private ToolStripMenuItem mM2以内ToolStripMenuItem52;
        private ToolStripMenuItem mM2以内ToolStripMenuItem53;
        private ToolStripMenuItem mM2以内ToolStripMenuItem54;
        private ToolStripMenuItem 终端头45芯ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem55;
        private ToolStripMenuItem mM2以内ToolStripMenuItem56;
        private ToolStripMenuItem mM2以内ToolStripMenuItem57;
        private ToolStripMenuItem mM2以内ToolStripMenuItem58;
        private ToolStripMenuItem mM2以内ToolStripMenuItem59;
        private ToolStripMenuItem mM2以内ToolStripMenuItem60;
        private ToolStripMenuItem mM2以内ToolStripMenuItem61;
        private ToolStripMenuItem 中间头ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem62;
        private ToolStripMenuItem mM2以内ToolStripMenuItem63;
        private ToolStripMenuItem mM2以内ToolStripMenuItem64;
        private ToolStripMenuItem mM2以内ToolStripMenuItem65;
        private ToolStripMenuItem mM2以内ToolStripMenuItem66;
        private ToolStripMenuItem mM2以内ToolStripMenuItem67;
        private ToolStripMenuItem mM2以内ToolStripMenuItem68;
        private ToolStripMenuItem 中间头3芯ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem69;
        private ToolStripMenuItem mM2以内ToolStripMenuItem70;
        private ToolStripMenuItem mM2以内ToolStripMenuItem71;
        private ToolStripMenuItem mM2以内ToolStripMenuItem72;
        private ToolStripMenuItem mM2以内ToolStripMenuItem73;
        private ToolStripMenuItem mM2以内ToolStripMenuItem74;
        private ToolStripMenuItem mM2以内ToolStripMenuItem75;
        private ToolStripMenuItem 中间头45芯ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem76;
        private ToolStripMenuItem mM2以内ToolStripMenuItem77;
        private ToolStripMenuItem mM2以内ToolStripMenuItem78;
        private ToolStripMenuItem mM2以内ToolStripMenuItem79;
        private ToolStripMenuItem mM2以内ToolStripMenuItem80;
        private ToolStripMenuItem mM2以内ToolStripMenuItem81;
        private ToolStripMenuItem mM2以内ToolStripMenuItem82;
        /// <summary>
        /// A second set of terminal and joint branches that mirrors the one above with its own
        /// numbered items, so edits to one set do not change the other.
        /// </summary>
        private ToolStripMenuItem 缩电缆头ToolStripMenuItem;
        private ToolStripMenuItem 终端头ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem2;
        private ToolStripMenuItem mM2以内ToolStripMenuItem3;
        private ToolStripMenuItem mM2以内ToolStripMenuItem4;
        private ToolStripMenuItem mM2以内ToolStripMenuItem5;
        private ToolStripMenuItem mM2以内ToolStripMenuItem6;
        private ToolStripMenuItem 终端头3芯ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem83;
        private ToolStripMenuItem mM2以内ToolStripMenuItem84;
        private ToolStripMenuItem mM2以内ToolStripMenuItem85;
        private ToolStripMenuItem mM2以内ToolStripMenuItem86;
        private ToolStripMenuItem mM2以内ToolStripMenuItem87;
        private ToolStripMenuItem mM2以内ToolStripMenuItem88;
        private ToolStripMenuItem mM2以内ToolStripMenuItem89;
        private ToolStripMenuItem 终端头45芯ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem90;
        private ToolStripMenuItem mM2以内ToolStripMenuItem91;
        private ToolStripMenuItem mM2以内ToolStripMenuItem92;
        private ToolStripMenuItem mM2以内ToolStripMenuItem93;
        private ToolStripMenuItem mM2以内ToolStripMenuItem94;
        private ToolStripMenuItem mM2以内ToolStripMenuItem95;
        private ToolStripMenuItem mM2以内ToolStripMenuItem96;
        private ToolStripMenuItem 中间头ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem97;
        private ToolStripMenuItem mM2以内ToolStripMenuItem98;
        private ToolStripMenuItem mM2以内ToolStripMenuItem99;
        private ToolStripMenuItem mM2以内ToolStripMenuItem100;
        private ToolStripMenuItem mM2以内ToolStripMenuItem101;
        private ToolStripMenuItem mM2以内ToolStripMenuItem102;
        private ToolStripMenuItem mM2以内ToolStripMenuItem103;
        private ToolStripMenuItem 中间头3芯ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem104;
        private ToolStripMenuItem mM2以内ToolStripMenuItem105;
        private ToolStripMenuItem mM2以内ToolStripMenuItem106;
        private ToolStripMenuItem mM2以内ToolStripMenuItem107;
        private ToolStripMenuItem mM2以内ToolStripMenuItem108;
        private ToolStripMenuItem mM2以内ToolStripMenuItem109;
        private ToolStripMenuItem mM2以内ToolStripMenuItem110;
        private ToolStripMenuItem 中间头45芯ToolStripMenuItem1;
        private ToolStripMenuItem mM2以内ToolStripMenuItem111;
        private ToolStripMenuItem mM2以内ToolStripMenuItem112;
        private ToolStripMenuItem mM2以内ToolStripMenuItem113;
        private ToolStripMenuItem mM2以内ToolStripMenuItem114;
        private ToolStripMenuItem mM2以内ToolStripMenuItem115;
        private ToolStripMenuItem mM2以内ToolStripMenuItem116;
        private ToolStripMenuItem mM2以内ToolStripMenuItem117;
        /// <summary>
        /// The items from here to the busway group use the same numbered naming, and their order in
        /// the menu, not their field order, decides what the user sees.
        /// </summary>
        private ToolStripMenuItem 电缆分接箱穿刺分支器ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem29;
        private ToolStripMenuItem mM2以内ToolStripMenuItem30;
        private ToolStripMenuItem mM2以内ToolStripMenuItem31;
        private ToolStripMenuItem mM2以内ToolStripMenuItem32;
        private ToolStripMenuItem mM2以内ToolStripMenuItem33;
        private ToolStripMenuItem 电缆T型接线箱ToolStripMenuItem;
        private ToolStripMenuItem 预分支电缆主干线吊挂金具ToolStripMenuItem1;
        private ToolStripMenuItem 矿物电缆头ToolStripMenuItem1;
        private ToolStripMenuItem 芯ToolStripMenuItem10;
        private ToolStripMenuItem mM2以内ToolStripMenuItem118;
        private ToolStripMenuItem mM2以内ToolStripMenuItem119;
        private ToolStripMenuItem mM2以内ToolStripMenuItem120;
        private ToolStripMenuItem mM2以内ToolStripMenuItem121;
        private ToolStripMenuItem mM2以内ToolStripMenuItem122;
        private ToolStripMenuItem mM2以内ToolStripMenuItem123;
        private ToolStripMenuItem mM2以内ToolStripMenuItem124;
        private ToolStripMenuItem mM2以内ToolStripMenuItem125;
        private ToolStripMenuItem mM2以内ToolStripMenuItem126;
        private ToolStripMenuItem mM2以内ToolStripMenuItem127;
        private ToolStripMenuItem 芯ToolStripMenuItem11;
        private ToolStripMenuItem mM2以内ToolStripMenuItem128;
        private ToolStripMenuItem mM2以内ToolStripMenuItem129;
        private ToolStripMenuItem mM2以内ToolStripMenuItem130;
        private ToolStripMenuItem mM2以内ToolStripMenuItem131;
        private ToolStripMenuItem mM2以内ToolStripMenuItem132;
        private ToolStripMenuItem mM2以内ToolStripMenuItem133;
        private ToolStripMenuItem mM2以内ToolStripMenuItem134;
        private ToolStripMenuItem mM2以内ToolStripMenuItem135;
        /// <summary>
        /// Control-cable items are bounded by core count rather than cross-section, unlike the mm²
        /// groups around them.
        /// </summary>
        private ToolStripMenuItem 控制电缆头ToolStripMenuItem;
        private ToolStripMenuItem 芯以内ToolStripMenuItem;
        private ToolStripMenuItem 芯以内ToolStripMenuItem1;
        private ToolStripMenuItem 芯以内ToolStripMenuItem2;
        private ToolStripMenuItem 芯以内ToolStripMenuItem3;
        private ToolStripMenuItem 芯以内ToolStripMenuItem4;
        private ToolStripMenuItem 芯以内ToolStripMenuItem5;
        private ToolStripMenuItem 中间头ToolStripMenuItem2;
        private ToolStripMenuItem 芯以内ToolStripMenuItem6;
        private ToolStripMenuItem 芯以内ToolStripMenuItem7;
        private ToolStripMenuItem 芯以内ToolStripMenuItem8;
        private ToolStripMenuItem 芯以内ToolStripMenuItem9;
        private ToolStripMenuItem 芯以内ToolStripMenuItem10;
        private ToolStripMenuItem 铝芯电缆头ToolStripMenuItem;
        private ToolStripMenuItem mM2以内ToolStripMenuItem34;
        private ToolStripMenuItem mM2以内ToolStripMenuItem35;
        private ToolStripMenuItem mM2以内ToolStripMenuItem36;
        private ToolStripMenuItem mM2以内ToolStripMenuItem37;
        private ToolStripMenuItem mM2以内ToolStripMenuItem38;
        private ToolStripMenuItem mM2以内ToolStripMenuItem39;
        private ToolStripMenuItem mM2以内ToolStripMenuItem40;
        /// <summary>
        /// Busway items are bounded by current rating (the a以下 and a以内 names) rather than cable
        /// cross-section.
        /// </summary>
        private ToolStripMenuItem 密集母线ToolStripMenuItem;
        private ToolStripMenuItem 密集母线槽ToolStripMenuItem;
        private ToolStripMenuItem a以下ToolStripMenuItem15;
        private ToolStripMenuItem a以下ToolStripMenuItem16;
        private ToolStripMenuItem a以下ToolStripMenuItem17;
        private ToolStripMenuItem a以下ToolStripMenuItem18;
        private ToolStripMenuItem a以下ToolStripMenuItem19;
        private ToolStripMenuItem a以下ToolStripMenuItem20;
        private ToolStripMenuItem a以下ToolStripMenuItem21;
        private ToolStripMenuItem a以下ToolStripMenuItem22;
        private ToolStripMenuItem 插接箱ToolStripMenuItem;
        private ToolStripMenuItem a以下ToolStripMenuItem23;
        private ToolStripMenuItem a以下ToolStripMenuItem24;
        private ToolStripMenuItem a以下ToolStripMenuItem25;
        private ToolStripMenuItem a以下ToolStripMenuItem26;
        private ToolStripMenuItem a以下ToolStripMenuItem27;
        private ToolStripMenuItem a以下ToolStripMenuItem28;
        private ToolStripMenuItem a以下ToolStripMenuItem29;
        private ToolStripMenuItem 始端箱ToolStripMenuItem;
        private ToolStripMenuItem a以下ToolStripMenuItem30;
        private ToolStripMenuItem a以下ToolStripMenuItem31;
        private ToolStripMenuItem a以下ToolStripMenuItem32;
        private ToolStripMenuItem a以下ToolStripMenuItem33;
        private ToolStripMenuItem a以下ToolStripMenuItem34;
        private ToolStripMenuItem a以下ToolStripMenuItem35;
        private ToolStripMenuItem a以下ToolStripMenuItem36;
        private ToolStripMenuItem 弹簧支架ToolStripMenuItem;
        private ToolStripMenuItem 密集母线弹簧支架ToolStripMenuItem1;
        private ToolStripMenuItem 密集母线支持立柱ToolStripMenuItem;
        private ToolStripMenuItem 共箱母线ToolStripMenuItem1;
        private ToolStripMenuItem mm2以下ToolStripMenuItem2;
        private ToolStripMenuItem mm2以下ToolStripMenuItem3;
        private ToolStripMenuItem mm2以下ToolStripMenuItem4;
        private ToolStripMenuItem mm2以下ToolStripMenuItem5;
        private ToolStripMenuItem 带形母线ToolStripMenuItem;
        private ToolStripMenuItem 每相一片ToolStripMenuItem;
        private ToolStripMenuItem mm2以下ToolStripMenuItem6;
        private ToolStripMenuItem mm2以下ToolStripMenuItem7;
        private ToolStripMenuItem mm2以下ToolStripMenuItem8;
        private ToolStripMenuItem mm2以下ToolStripMenuItem9;
        private ToolStripMenuItem 每相二片ToolStripMenuItem;
        private ToolStripMenuItem mm2以下ToolStripMenuItem10;
        private ToolStripMenuItem mm2以下ToolStripMenuItem11;
        private ToolStripMenuItem 每相三片ToolStripMenuItem;
        private ToolStripMenuItem mm2以下ToolStripMenuItem12;
        private ToolStripMenuItem mm2以下ToolStripMenuItem13;
        private ToolStripMenuItem 每相四片ToolStripMenuItem;
        private ToolStripMenuItem mm2以下ToolStripMenuItem14;
        private ToolStripMenuItem mm2以下ToolStripMenuItem15;
        private ToolStripMenuItem 滑触线ToolStripMenuItem1;
        private ToolStripMenuItem a以内ToolStripMenuItem5;
        private ToolStripMenuItem a以内ToolStripMenuItem6;
        private ToolStripMenuItem a以内ToolStripMenuItem7;
        private ToolStripMenuItem a以内ToolStripMenuItem8;
        private ToolStripMenuItem a以内ToolStripMenuItem9;
        private ToolStripMenuItem 终端箱ToolStripMenuItem;
        private ToolStripMenuItem a以下ToolStripMenuItem;
        private ToolStripMenuItem a以下ToolStripMenuItem1;
        private ToolStripMenuItem a以下ToolStripMenuItem2;
        private ToolStripMenuItem a以下ToolStripMenuItem3;
        private ToolStripMenuItem a以下ToolStripMenuItem4;
        private ToolStripMenuItem a以下ToolStripMenuItem5;
        private ToolStripMenuItem a以下ToolStripMenuItem6;
        /// <summary>
        /// A separate menu for inserting rows. Its items for 1, 5 and 10 rows are declared just
        /// below.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_InsertLine;
        private ToolStripMenuItem 插入行ToolStripMenuItem;
        private ToolStripMenuItem 插入1行ToolStripMenuItem;
        private ToolStripMenuItem 插入5行ToolStripMenuItem;
        private ToolStripMenuItem 插入10行ToolStripMenuItem;
        private ToolStripMenuItem 暗配ToolStripMenuItem;
        /// <summary>
        /// Plain Button field; what it does depends on its Click handler.
        /// </summary>
        private Button bt_tools;
        /// <summary>
        /// Paired with 取消只记配管ToolStripMenuItem further down, which has a slightly different
        /// spelling, so search for both names when changing this behaviour.
        /// </summary>
        private ToolStripMenuItem 只计配管ToolStripMenuItem;
        /// <summary>
        /// An image list, so images are referred to by index or key. A missing key or an
        /// out-of-range index shows no image rather than throwing.
        /// </summary>
        private ImageList imageList_Color;
        private Button btn_replenish;
        private Button btn_Calc;
        private Button btn_deleteLine;
        /// <summary>
        /// Splits the window into panes, with splitContainer2 further down nested or placed beside
        /// it. Panel sizes are limited by each container's minimum sizes.
        /// </summary>
        private SplitContainer splitContainer1;
        private DataGridView dgv_Result;
        private Panel panel4;
        private Button btn_SetEndEnt;
        private Label label5;
        private TextBox tx_Search;
        private Button btn_SetStartEnt;
        private Button btn_Search;
        private Button btn_GetLineEnt;
        private Button button1;
        private Panel panel1;
        private Panel panel7;
        private Panel panel6;
        private Panel panel2;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Text shown here is the only status feedback in the status strip.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Panel panel8;
        private ToolStripMenuItem 替换模板ToolStripMenuItem;
        private ToolStripMenuItem 替换计算式ToolStripMenuItem;
        /// <summary>
        /// Declared as ToolStripSeparator despite its menu-item name, so it only draws a divider
        /// and cannot be clicked. The same applies to toolStripMenuItem1, 5, 12 and 4.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem 乘倍数ToolStripMenuItem;
        private Button btn_PickSame;
        private ToolStripMenuItem 取消只记配管ToolStripMenuItem;
        private ToolStripMenuItem 删除行ToolStripMenuItem;
        private ToolStripMenuItem 复制纯文本ToolStripMenuItem;
        private SplitContainer splitContainer2;
        private Button button2;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem 删除系统图分部ToolStripMenuItem;
        private ToolStripMenuItem 新建系统图分部ToolStripMenuItem;
        private ToolStripMenuItem 重命名系统图分部ToolStripMenuItem;
        private ToolStripMenuItem 展开所有ToolStripMenuItem;
        private ToolStripMenuItem 折叠所有ToolStripMenuItem;
        private Button button5;
        private Button button3;
        /// <summary>
        /// Paired with 取消此项不计ToolStripMenuItem on the next line, which reverses it.
        /// </summary>
        private ToolStripMenuItem 此项不计ToolStripMenuItem;
        private ToolStripMenuItem 取消此项不计ToolStripMenuItem;
        /// <summary>
        /// Parent of the full-, half- and no-slotting items that follow.
        /// </summary>
        private ToolStripMenuItem 开槽ToolStripMenuItem;
        private ToolStripMenuItem 全开槽ToolStripMenuItem;
        private ToolStripMenuItem 半开槽ToolStripMenuItem;
        private ToolStripMenuItem 不计开槽ToolStripMenuItem;
        private ToolStripMenuItem 只计配线ToolStripMenuItem;
        /// <summary>
        /// A menu for the multiple box. The F1, F2 and F6 in the item names are only labels unless
        /// ShortcutKeys is also set.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_Multiple;
        private ToolStripMenuItem 倍数量长度F1ToolStripMenuItem;
        private ToolStripMenuItem 倍数点个数F2ToolStripMenuItem;
        private ToolStripMenuItem 倍数清空反查数据ToolStripMenuItem;
        private ToolStripMenuItem 倍数工具箱F6ToolStripMenuItem;
        /// <summary>
        /// Context menu for distribution-box tree nodes: add, rename, delete, copy, move to another
        /// system, reorder and go to the big table.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_配电箱;
        private ToolStripMenuItem 添加配电箱ToolStripMenuItem;
        private ToolStripMenuItem 重命名配电箱ToolStripMenuItem;
        private ToolStripMenuItem 删除配电箱ToolStripMenuItem;
        private ToolStripMenuItem 复制配电箱ToolStripMenuItem;
        private ToolStripMenuItem 移入其他系统ToolStripMenuItem;
        private ToolStripMenuItem 调整配电箱顺序ToolStripMenuItem;
        private ToolStripMenuItem 转到大表ToolStripMenuItem;
        /// <summary>
        /// A separator between menu groups, not an action.
        /// </summary>
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Generic numbered names, so these five items can only be told apart by their Text and
        /// parent menu.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripSeparator toolStripMenuItem12;
        private Button button4;
        private ToolStripSeparator toolStripMenuItem4;
        /// <summary>
        /// Paired with 替换为下翻ToolStripMenuItem on the next line, one for each direction.
        /// </summary>
        private ToolStripMenuItem 替换为上翻ToolStripMenuItem;
        private ToolStripMenuItem 替换为下翻ToolStripMenuItem;
    }
}
