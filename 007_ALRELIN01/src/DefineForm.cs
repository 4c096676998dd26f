/*
 * Declares the private state and child controls of the DefineForm user control, which is a partial
 * class: cached model lists, a full DataTable, per-category column configuration, column-name
 * strings, colours, regexes, and the grids, tabs, tree, menus, buttons and timer it is built from.
 * Every field is an instance field, so all methods of the class read and write the same copies.
 * Only lastfilesize, quotatype and isSave get values here. Every other reference-type field stays
 * null until some other code assigns it, so any use must come after that assignment.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Jalrelio.Windows;
using Jalrelio.Windows.Messaging;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Runtime.Caching;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 整体窗口（每个窗口适用众多数据库）
    /// </summary>
    public partial class DefineForm : UserControl
    {
        #region 私有字段
        /// <summary>
        /// Maps a string key to a list of integers. Being a reference, an individual list can be
        /// changed in place, and every holder of that list sees the change.
        /// </summary>
        Dictionary<string, List<int>> thisorderidsandthatorderids;//结果 数据源列表、是否锁定  
        /// <summary>
        /// Being readonly, it can only be set in a field initializer or a constructor of this
        /// class. The messenger instance is therefore fixed for the control's lifetime and cannot
        /// be swapped later.
        /// </summary>
        private readonly IMessenger messenger;//消息传递
        /// <summary>
        /// Defaults to 0 until assigned. A System.Drawing.Font built with a size of 0 or less
        /// throws ArgumentException, so it must be set before it is used as a font size.
        /// </summary>
        float fontsize;//单元格的字体大小
        private TextBox textBox;
        /// <summary>
        /// Together with the two indexes below, this records one grid position. The int fields
        /// default to 0, which is a valid first row and first cell, so an unset position can't be
        /// told apart from the top-left cell without checking this field for null.
        /// </summary>
        DataGridView selectdgv;
        int selectRowIndex;
        int selectCellIndex;
        List<TextureModel> texturelist;//所有的材质
        List<SpecificationsModel> specificationslist;//所有的规格
        /// <summary>
        /// One DataTable shared by every method of the control. Rows changed through it are seen by
        /// all readers of the field.
        /// </summary>
        DataTable AllTable;//所有的数据
        /// <summary>
        /// An array, so its length is fixed once it is created. Adding items means building a new
        /// array and reassigning the field.
        /// </summary>
        WaterModel.WaterViewModel[] list;
        /// <summary>
        /// Starts at 0, so any non-empty file's size differs from it until the field is updated.
        /// </summary>
        long lastfilesize = 0;//上次备份的文件大小
        /// <summary>
        /// Initialised to an empty string rather than left null. String methods and comparisons on
        /// it therefore don't throw before it is assigned.
        /// </summary>
        string quotatype = "";//报价类型
        ComboBox cmb_Temp;
        /// <summary>
        /// Color is a value type, so before assignment each of these six fields holds Color.Empty,
        /// which has zero alpha, rather than null.
        /// </summary>
        Color Color_Greater;//工程量大于计算式
        Color Color_Less;//工程量小于计算式
        Color Color_Equal;//工程量等于计算式
        Color Color_Red;
        Color Color_Gray;
        Color Color_Green;
        /// <summary>
        /// Starts true, so event handlers act normally until a load sets it to false. It has to be
        /// set back to true afterwards, or later events stay treated as invalid.
        /// </summary>
        bool isSave = true;//当  == false 时表示正加载数据，过度过程，触发的事件都认为无效
        TextBox textbox_Temp;//量价一起计算

        /// <summary>
        /// The four dictionaries are each keyed by a string. Reading a missing key with the indexer
        /// throws KeyNotFoundException, while TryGetValue returns false, so callers must add a
        /// category before indexing it. The last one nests a second dictionary that maps names to
        /// colours.
        /// </summary>
        Dictionary<string, List<string>> showcolumnnameDics;//各类实际显示列名
        Dictionary<string, string> updatecolumnnameDics;//各类需要更新
        Dictionary<string, List<string>> prohibitionofmodificationnameDics;//各类禁止修改
        Dictionary<string, Dictionary<string, Color>> columnheaderbackcolorDics;//各类列头背景颜色

        /// <summary>
        /// These lists are separate fields from texturelist and specificationslist above, even
        /// though two of them share element types. Changes to one list are not seen in the other
        /// unless both fields refer to the same list object.
        /// </summary>
        List<SystemModel> allsystemlist;//所有系统
        List<TextureModel> alltexturelist;//所有材质
        List<SpecificationsModel> allspecificationslist;//所有规格
        List<WaterModel> allwaterlist;
        List<ProjectModel> allprojectlist;
        List<ElectricalBasicModel> allelectricalbasiclist;
        List<ElectricalModel> allelectricallist;
        List<WeakCurrentBasicModel> allweakcurrentbasiclist;
        List<WeakCurrentModel> allweakcurrentlist;
        List<LampsModel> alllampslist;

        /// <summary>
        /// Column names are kept in mutable string fields rather than constants, so they can be set
        /// at run time. Until then each one is null, and using a null name as a DataTable or grid
        /// column key throws.
        /// </summary>
        string column1;
        string columnthisname;
        string columnthissum;
        string column4;
        string columnthatname;
        string columnthatsum;
        string column7;
        string column8;
        string columnconfirmsum;
        string columnremark;
        string columnsize;
        string columnthisorderid;
        string columnthatorderid;
        string columndatasource;
        string columndatatype;
        string columngroupid;
        string columnstyle;
        string columncode;
        string columnprice;
        string columnsystemid;
        string columnsystemname;
        string columnID;
        string columndatasourceids;
        string beforeupdatesummaryname;

        /// <summary>
        /// A Regex object is immutable and can be reused for any number of matches. Storing each
        /// one in a field lets the pattern be built once instead of on every call. Each is null
        /// until constructed.
        /// </summary>
        Regex reg_electric_Wire;
        Regex reg_copper_Cable;
        Regex reg_aluminium_Cable;
        Regex reg_branch_Cable;
        Regex reg_mineral_Cable;
        Regex reg_control_Cable;
        Regex reg_cbtyre_Cable;
        Regex reg_electric_MultiWire;
        Regex reg_eleSpecific;
        /// <summary>
        /// An array of patterns, so they can be applied in a loop. Both the array and its elements
        /// must be assigned before use.
        /// </summary>
        Regex[] reg_GetSpecifics;
        Regex reg_replace;

        List<string> windpipelist;
        Regex reg_WindValve;
        Regex reg_WindValveSpecific;
        Regex reg_Num;

        Regex reg_Temp;
        #endregion

        #region 控件
        private IContainer components;
        /// <summary>
        /// Each DataGridView below belongs to one tab page of tabControl1. The ContextMenuStrip
        /// fields hold the right-click menus, and each menu's items are separate fields so handlers
        /// can be wired to them one by one.
        /// </summary>
        private DataGridView dgv_汇总表;
        private TabPage 数据汇总表;
        private DataGridView dgv_计算式表;
        private TabPage 计算式;
        private TabControl tabControl1;
        private TabPage 分系统明细表;
        private TreeView treeView1;
        private SplitContainer splitContainer1;
        private TabPage 分标段汇总;
        private ContextMenuStrip ContextMenu_系统树根节点;
        private ToolStripMenuItem 添加系统ToolStripMenuItem;
        private DataGridView dgv_分系统明细表;
        private TabPage 对账分析表;
        private ContextMenuStrip ContextMenu_计算式;
        private ToolStripMenuItem 汇总计算ToolStripMenuItem;
        private ToolStripMenuItem 计算土方ToolStripMenuItem;
        private ToolStripMenuItem 颜色与字体ToolStripMenuItem;
        private ToolStripMenuItem 颜色ToolStripMenuItem;
        private ToolStripMenuItem 字体ToolStripMenuItem;
        private ToolStripMenuItem 前景ToolStripMenuItem;
        private ToolStripMenuItem 背景ToolStripMenuItem;
        private ContextMenuStrip ContextMenu_汇总表;
        private ToolStripMenuItem 查询数据源ToolStripMenuItem;
        private ToolStripMenuItem 插入行ToolStripMenuItem;
        private ToolStripMenuItem 插入一行ToolStripMenuItem;
        private ToolStripMenuItem 插入十行ToolStripMenuItem;
        private ToolStripMenuItem 合并汇总ToolStripMenuItem;
        private ToolStripMenuItem 选择编码ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ContextMenuStrip ContextMenu_系统树子节点;
        private ToolStripMenuItem 删除系统ToolStripMenuItem;
        private Panel panel2;
        private Panel panel1;
        private Button bt_OrderbySelfOrderID;
        private Button bt_OrderbyCustomerOrderID;
        private ProgressBar progressBar1;
        private Button bt_TOExcel;
        private ToolStripMenuItem 定位到ToolStripMenuItem;
        private ToolStripMenuItem 计算式定位到分系统表ToolStripMenuItem;
        private ToolStripMenuItem 计算式定位到汇总表ToolStripMenuItem;
        private ToolStripMenuItem 定位到对账分析表ToolStripMenuItem;
        private ContextMenuStrip ContextMenu_分系统表;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem 分系统定位到计算式表ToolStripMenuItem;
        private ToolStripMenuItem 分系统定位到汇总表ToolStripMenuItem;
        private ToolStripMenuItem 分系统定位到对账分析表ToolStripMenuItem;
        private ToolStripMenuItem 定位到ToolStripMenuItem1;
        private ToolStripMenuItem 汇总定位到计算式表ToolStripMenuItem;
        private ToolStripMenuItem 汇总定位到分系统表ToolStripMenuItem;
        private ToolStripMenuItem 汇总定位到对账分析表ToolStripMenuItem;
        /// <summary>
        /// Written with its full namespace because System.Threading is also imported and defines
        /// its own Timer, which would make a bare Timer an ambiguous reference. A Windows Forms
        /// timer raises Tick on the UI thread, so its handler can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer timer_自动备份;
        private ToolStripMenuItem 合并大系统汇总ToolStripMenuItem;
        private ToolStripMenuItem 修改该系统的数据到ToolStripMenuItem;
        private ToolStripMenuItem 计算式定位到CADToolStripMenuItem;
        private ToolStripMenuItem 汇总表定位到CADToolStripMenuItem;
        private ToolStripMenuItem 分系统表定位到CADToolStripMenuItem;
        private ContextMenuStrip ContextMenu_对账分析表;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem 对账分析定位到计算式表ToolStripMenuItem;
        private ToolStripMenuItem 对账分析定位到分系统表ToolStripMenuItem;
        private ToolStripMenuItem 对账分析定位到汇总表ToolStripMenuItem;
        private ToolStripMenuItem 对账分析表定位到CADToolStripMenuItem;
        private ToolStripMenuItem 调整系统顺序ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem 排序ToolStripMenuItem;
        private ToolStripMenuItem 升序ToolStripMenuItem;
        private ToolStripMenuItem 降序ToolStripMenuItem;
        private TabPage 未计部分汇总;
        private DataGridView dgv_未计部分汇总表;
        private DataGridView dgv_对账分析表;
        private ToolStripMenuItem 取消合并汇总ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem 合并汇总ToolStripMenuItem1;
        private ToolStripMenuItem 取消合并汇总ToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem9;
        private Panel panel3;
        private Button bt_ToDown;
        private Button bt_ToUp;
        private ToolStripMenuItem 查询数据源ToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 合并大系统汇总ToolStripMenuItem1;
        private Button bt_ToDown1;
        private Button bt_ToUp1;
        private ToolStripMenuItem 还原调整ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem 调整大系统顺序ToolStripMenuItem;
        private ToolStripMenuItem 调整大系统顺序1ToolStripMenuItem;
        private ToolStripMenuItem 转到小表ToolStripMenuItem;
        private ToolStripMenuItem 转到小表ToolStripMenuItem2;
        private ToolStripMenuItem 转到小表ToolStripMenuItem1;
        private ToolStripMenuItem 转到小表ToolStripMenuItem3;
        private ToolStripMenuItem 打开小表ToolStripMenuItem;
        private ToolStripMenuItem 删除选中编码ToolStripMenuItem;
        private ToolStripMenuItem 清空所有手选编码ToolStripMenuItem;
        private ContextMenuStrip ContextMenu_未计部分汇总;
        private ToolStripMenuItem 查询数据源ToolStripMenuItem2;
        /// <summary>
        /// This tab control repeats one pattern three times: a tab page, a grid and a context menu
        /// for each section, each held in its own field. Adding a fourth section means adding a
        /// field of each kind rather than an array entry.
        /// </summary>
        private TabControl tabControl_分标段;
        private TabPage 分标段1;
        private TabPage 分标段2;
        private TabPage 分标段3;
        private DataGridView dgv_分标段1;
        private DataGridView dgv_分标段2;
        private DataGridView dgv_分标段3;
        private ContextMenuStrip ContextMenu_分标段1;
        private ToolStripMenuItem 标记为分标段2ToolStripMenuItem;
        private ToolStripMenuItem 标记为分标段3ToolStripMenuItem;
        private ContextMenuStrip ContextMenu_分标段2;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem14;
        private ContextMenuStrip ContextMenu_分标段3;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem 取消分标段ToolStripMenuItem1;
        private ToolStripMenuItem 取消分标段ToolStripMenuItem2;
        private ToolStripMenuItem 取消分标段ToolStripMenuItem3;
        /// <summary>
        /// This summary page has its own grid and its own menu, separate from the three section
        /// pages above it.
        /// </summary>
        private TabPage 分标段汇总表;
        private ContextMenuStrip ContextMenu_分标段汇总表;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem 标记为分标段3ToolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem19;
        private DataGridView dgv_分标段汇总表;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem 只计配管强电弱电ToolStripMenuItem;
        private ToolStripMenuItem 只计配线强电弱电ToolStripMenuItem;
        private ToolStripMenuItem 取消只计配管配线强电弱电ToolStripMenuItem;
        private ToolStripMenuItem 此项不计ToolStripMenuItem;
        private ToolStripMenuItem 取消此项不计ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripMenuItem toolStripMenuItem28;
        private ToolStripMenuItem toolStripMenuItem29;
        private ToolStripMenuItem toolStripMenuItem30;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem21;
        private ToolStripMenuItem toolStripMenuItem22;
        private ToolStripMenuItem toolStripMenuItem23;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripMenuItem toolStripMenuItem31;
        private ToolStripMenuItem 取消此项不计ToolStripMenuItem1;
        private ToolStripMenuItem 分标段1ToolStripMenuItem;
        private ToolStripMenuItem 分标段2ToolStripMenuItem;
        private ToolStripMenuItem 分标段3ToolStripMenuItem;
        private ToolStripMenuItem 取消分标段ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem33;
        private ToolStripMenuItem toolStripMenuItem34;
        private ToolStripMenuItem toolStripMenuItem35;
        private ToolStripMenuItem toolStripMenuItem36;
        private ToolStripMenuItem toolStripMenuItem37;
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripMenuItem toolStripMenuItem39;
        private ToolStripMenuItem toolStripMenuItem40;
        private ToolStripMenuItem toolStripMenuItem41;
        private Button bt_ClearSummaryData;
        private Button button1;
        private ToolStripMenuItem 确认工程量一键调整到计算式ToolStripMenuItem;
        #endregion
    }
}
