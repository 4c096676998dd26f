/*
 * Declares the state of a Windows Forms estimating window. It holds Win32 and COM entry points for
 * activating windows and registering a message filter, and lists and dictionaries for
 * specifications, basic models, detection results and one DataTable per model. It also keeps
 * selection, drag and copy bookkeeping for its grids and tree, plus the designer control fields,
 * including a large cable-head, busbar and terminal context menu. Every member of the partial
 * class shares these fields, and none holds logic of its own. Fields without an initializer start
 * as null, 0 or false, so any reader that can run before assignment must allow for that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Jalrelio.Windows.Messaging;
using CADLocation;
using System.Collections.Concurrent;
using EnumCollection;
using Calculator;
using NPOI.Util.Collections;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Public raw window handle of the kind the user32 imports below take; it is IntPtr.Zero
        /// until some code assigns it.
        /// </summary>
        public IntPtr handle;
        /// <summary>
        /// Both lists are null until assigned, so enumerating or indexing them early throws
        /// NullReferenceException rather than yielding nothing.
        /// </summary>
        List<SpecificationsModel> specificationsList;
        List<WeakCurrentBasicModel> weakCurrentBasicList;
        /// <summary>
        /// Paired strings for the current specification selection, both null until written.
        /// Comparing them with == is null-tolerant, but calling a string method on either while it
        /// is null throws.
        /// </summary>
        string thisselectedSpecificationsname;
        string thisselectedSpecificationscalc;
        /// <summary>
        /// Activates a top-level window attached to the calling thread's message queue and returns
        /// the previously active window's handle, or zero on failure. It cannot activate another
        /// thread's window; bringing such a window forward is what SetForegroundWindow below does.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetActiveWindow")]
        private static extern IntPtr SetActiveWindow(IntPtr hWnd);
        /// <summary>
        /// Public parameterless callback that stays null until a caller assigns one, so it must be
        /// null-checked before invoking or the call throws NullReferenceException.
        /// </summary>
        public Action action;
        
        /// <summary>
        /// Fill colours kept as fields because Color is a struct and cannot be const; they are not
        /// readonly, so any member can reassign them for the whole form.
        /// </summary>
        Color Color_Selected = Color.FromArgb(241, 198, 137);
        Color Color_Exitst = Color.FromArgb(12, 255, 181);
        /// <summary>
        /// Plain white, the only one of the three colours here not built from explicit RGB
        /// components.
        /// </summary>
        Color Color_Default = Color.White;
        /// <summary>
        /// A modifier state tracked by flag instead of reading Control.ModifierKeys on demand. It
        /// starts false and reflects the key only while every change that sets it is matched by one
        /// that clears it.
        /// </summary>
        bool isControlDown = false;
        /// <summary>
        /// Untyped drag payload: both start null, so a drop handler must check for null and cast to
        /// the expected types, where a wrong direct cast throws InvalidCastException.
        /// </summary>
        object DragValue = null;
        object[] DragTag = null;
        /// <summary>
        /// Starts at -1, a value no DataGridView row index takes, so it can stand for "no row yet"
        /// where 0 would mean the first row.
        /// </summary>
        int lastRowIndex = -1;
        /// <summary>
        /// Counter starting at 0 rather than a sentinel, so 0 is both the initial and a legitimate
        /// counted value.
        /// </summary>
        int tempEleBoxCount = 0;
        /// <summary>
        /// Held as text, so arithmetic on height first needs parsing: double.Parse throws
        /// FormatException on non-numeric text, while TryParse returns false and leaves 0.
        /// </summary>
        string[] pipeLayer;
        string height;
        /// <summary>
        /// Readonly, so it can be set only in a field initializer or a constructor and then stays
        /// fixed for the lifetime of the form.
        /// </summary>
        private readonly IMessenger messenger;



        /// <summary>
        /// Typed as object so it can hold any model kind; readers must test the runtime type with
        /// is or as before using members, since as yields null on a mismatch.
        /// </summary>
        object SelectedModel;
        bool isSave;
        /// <summary>
        /// The explicit null equals the default for a string field; a path built from it before
        /// assignment yields null, and Path.Combine throws ArgumentNullException on a null
        /// argument.
        /// </summary>
        string instancePath = null;
        /// <summary>
        /// Nodes are stored by reference, not by index, so they follow a node that moves in
        /// tree_Texture. A node that has been removed keeps the reference alive with its TreeView
        /// property null, so stale references must be checked before use.
        /// </summary>
        TreeNode lastNode;
        TreeNode thisnode;
        TreeNode thisParentNode;
        /// <summary>
        /// List of ElectricType values; null until assigned, like the other collections declared
        /// without an initializer.
        /// </summary>
        List<ElectricType> electmodes;



        /// <summary>
        /// A cell reference is tied to one row object, so after rows are sorted, removed or rebound
        /// it may no longer refer to the intended data; RowIndex is -1 for a shared or detached
        /// row.
        /// </summary>
        DataGridViewCell startCell;

        /// <summary>
        /// Created eagerly, so it is never null. Lookups use WeakCurrentBasicModel's Equals and
        /// GetHashCode, so two distinct model instances are separate keys unless that type
        /// overrides them, and Add with an existing key throws ArgumentException.
        /// </summary>
        Dictionary<WeakCurrentBasicModel, DataTable> tables = new Dictionary<WeakCurrentBasicModel, DataTable>();
        private TextBox textBox;
        /// <summary>
        /// These ints default to 0, which is a valid first row or column index, so unlike
        /// lastRowIndex they cannot by themselves signal that nothing is selected.
        /// </summary>
        private int selectRowIndex;
        int thisselectRowIndex;
        int selectCellIndex;
        /// <summary>
        /// Detection results; null until assigned.
        /// </summary>
        List<DetectedResult> results;
        /// <summary>
        /// DataGridView reuses one editing control per column type across edits, so this reference
        /// can be the same object for different cells. A handler attached on each
        /// EditingControlShowing without first detaching accumulates and runs once per attachment.
        /// </summary>
        DataGridViewTextBoxEditingControl edit;

        List<string> list;

        /// <summary>
        /// Integer positions kept in a list, so duplicates are allowed and order is insertion
        /// order; Contains is a linear scan.
        /// </summary>
        List<int> allpositionindexs;

        /// <summary>
        /// An enum field defaults to the value 0, whether or not enum_CADCommandKey names a member
        /// with that value.
        /// </summary>
        enum_CADCommandKey lastCADCommandkey;
        Step step;
        private string firsttype;
        /// <summary>
        /// Int-to-int map. Reading an absent key with the indexer throws KeyNotFoundException, so
        /// TryGetValue is the non-throwing read, and Add with a duplicate key throws
        /// ArgumentException while indexer assignment overwrites.
        /// </summary>
        private Dictionary<int, int> copydics;
        /// <summary>
        /// Starts at -1, outside any 0-based index range, so it can mark that no index is held.
        /// </summary>
        private int tempindex = -1;
        /// <summary>
        /// String keys use the default ordinal, case-sensitive comparison, so keys differing only
        /// in letter case are kept as separate entries.
        /// </summary>
        private Dictionary<string, 弱电的灯具部分> lampfrms;
        /// <summary>
        /// The Windows Forms timer raises Tick on the UI thread through the message loop, so its
        /// handler can touch controls directly but is delayed while that thread is busy.
        /// </summary>
        System.Windows.Forms.Timer timer;



        /// <summary>
        /// Returns true when the window was brought to the foreground. Windows may refuse when the
        /// calling process is not allowed to set the foreground, returning false and possibly only
        /// flashing the taskbar button.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        List<SearchObjctModel> searchobjctlist;
        /// <summary>
        /// Width in pixels, an int like SplitContainer sizes; 0 until a value is stored.
        /// </summary>
        int splitContainer2Width;

        /// <summary>
        /// Each key maps to its own list, so a new key needs its list created before items are
        /// added to it; reading an absent key with the indexer throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, List<InteropLayer>> alllayers;
        /// <summary>
        /// 获取焦点
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]//获取最前端窗口句柄，有时候最小化就是关闭的，打开返回值还是多少。
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Registers a COM message filter for the calling single-threaded apartment and returns an
        /// HRESULT, with 0 meaning success. The previous filter comes back through the out
        /// parameter, and passing null removes the current one. The class implements
        /// IMessageFilter, so the form itself can be passed as lpMessageFilter.
        /// </summary>
        [DllImport(@"ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Component container in the Windows Forms designer pattern; components created with it
        /// are disposed together with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView tree_Texture;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox com_System;
        private System.Windows.Forms.Button btn_GetLoopName;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Value is a decimal held within Minimum and Maximum; assigning an out-of-range value in
        /// code throws ArgumentOutOfRangeException instead of clamping.
        /// </summary>
        private System.Windows.Forms.NumericUpDown num_Scale;
        /// <summary>
        /// Both boxes expose their content only as string Text, so numeric use requires parsing.
        /// </summary>
        private System.Windows.Forms.TextBox tx_PreData;
        private System.Windows.Forms.TextBox tx_Height;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Input grid; dgv_Result further down is a separate grid, so row and cell indexes of one
        /// do not apply to the other.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_data;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.CheckBox ck_TopMost;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button bt_Save;
        private System.Windows.Forms.Button btn_AddRow;
        /// <summary>
        /// One ToolTip component can supply tips for many controls, each set by SetToolTip on that
        /// control.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Context menu owning the long run of item fields below. Declaration order does not fix
        /// nesting; each item's place comes from the DropDownItems collection it is added to.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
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
        /// <summary>
        /// Numeric suffixes only keep field names unique and do not follow groups. This group
        /// starts with the unsuffixed mM2以内ToolStripMenuItem, runs to 6, then continues at 83, so
        /// no item's group or position can be computed from its suffix.
        /// </summary>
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
        /// <summary>
        /// Same naming rule: 芯以内ToolStripMenuItem through 芯以内ToolStripMenuItem10 are separate
        /// items, and the jump between groups follows from the names alone.
        /// </summary>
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
        /// <summary>
        /// The a以下 suffixes start at 15 here while the unsuffixed a以下ToolStripMenuItem appears much
        /// later, so code must reference the exact field and not derive one from a number.
        /// </summary>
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
        /// A second context menu holding the row-insertion items, kept apart from
        /// contextMenuStrip2's cable-head, busbar and terminal items.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem 插入行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 插入1行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 插入5行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 插入10行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 暗配ToolStripMenuItem;
        private System.Windows.Forms.Button bt_tools;
        private System.Windows.Forms.ToolStripMenuItem 只计配管ToolStripMenuItem;
        /// <summary>
        /// An ImageList shares one ImageSize and colour depth for all its images, and images are
        /// addressed by index or key.
        /// </summary>
        private System.Windows.Forms.ImageList imageList_Color;
        private System.Windows.Forms.Button btn_replenish;
        private System.Windows.Forms.Button btn_Calc;
        private System.Windows.Forms.Button btn_deleteLine;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel5;
        /// <summary>
        /// Result grid, independent of dgv_data, so clearing or rebinding one leaves the other
        /// unchanged.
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
        /// <summary>
        /// Status bar whose single label, toolStripStatusLabel1, takes status text through its Text
        /// property.
        /// </summary>
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button bt_CommonTexture;
        private System.Windows.Forms.Button btn_GetBasicBlock;
        private System.Windows.Forms.ToolStripMenuItem 替换模板ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 替换计算式ToolStripMenuItem;
        /// <summary>
        /// Despite its menu-item-like name this is a ToolStripSeparator, as are toolStripMenuItem2
        /// and toolStripMenuItem3; a separator only divides items and has no click behaviour of its
        /// own.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ToolStripMenuItem 乘倍数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 取消只计配管ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 删除行ToolStripMenuItem;
        /// <summary>
        /// Second split container. splitContainer2Width is an int like its size properties, so a
        /// width can be stored and reassigned to it.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.ToolStripMenuItem 插入复制行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        /// <summary>
        /// A text box placed inside a menu; its Text is free string input, so numeric use needs
        /// parsing and validation.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        /// <summary>
        /// A Button's name carries no behaviour; what a click does comes only from the handler
        /// attached to its Click event.
        /// </summary>
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
    }
}
