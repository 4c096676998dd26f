/*
 * Builds the menus of the sprinkler recognition window from the catalogue tables in ds and applies
 * what the user picks to the pipe, fitting and head grids and to the recognised results.
 * AddToolItem groups the rows of the "喷淋", "喷头末端" and "管件" tables by a key column and adds one
 * menu item per group. Each item stores its catalogue id in Tag and its display name in Text, so
 * click handlers read both back from the sender. Clicking a riser specification writes the ids
 * into the selected head rows and into the matching blocks of the indicator chosen in listView1.
 * The two toolbar handlers send commands to the CAD side and bring this form back to the front
 * when the call returns false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Transfer;
using CADLocation;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using EnumCollection;
using System.Data.SQLite;
using System.Runtime.Caching;
using System.ComponentModel;

namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        #region 私有变量区

        #region 默认数据

        /// <summary>
        /// 默认管材名称
        /// </summary>
        private const string defaultexturename = "镀锌钢管 卡箍(喷淋)";

        /// <summary>
        /// 默认连接件名称
        /// </summary>
        private const string defaultequipname = "无吊顶 DN15";

        /// <summary>
        /// 默认连接件ID
        /// </summary>
        private const string defaultequipid = "2c7d8247-44d3-4af8-b0df-dd280fb9b007";

        /// <summary>
        /// 消息管理器
        /// </summary>
        private readonly IMessenger messenger;

        /// <summary>
        /// 数据源
        /// </summary>
        private DataSet ds;

        /// <summary>
        /// 是否显示所有
        /// </summary>
        private bool showAll = false;

        /// <summary>
        /// 默认材质ID
        /// </summary>
        private string defaulttextureid = "";

        /// <summary>
        /// 设置不同管径颜色
        /// </summary>
        private Color diffcolor = Color.FromArgb(4, 50, 2);

        /// <summary>
        /// 空数据状态栏颜色
        /// </summary>
        private Color emptyColor = Color.FromArgb(4, 50, 2);

        /// <summary>
        /// 管线选择后的颜色
        /// </summary>
        private Color selectcolor = Color.Red;

        /// <summary>
        /// 管线未选择后的颜色
        /// </summary>
        private Color unselectcolor = Color.FromArgb(75, 0, 130);

        /// <summary>
        /// 检查连通性的线会变成该颜色
        /// </summary>
        private Color errcolor = Color.Red;

        /// <summary>
        /// 检查排水坡度的线会变成该颜色
        /// </summary>
        private Color measurecolor = Color.FromArgb(222, 49, 99);

        /// <summary>
        /// 被修改过属性的线会变成该颜色
        /// </summary>
        private Color changedcolor = Color.Blue;

        /// <summary>
        /// 搜索结果
        /// </summary>
        private List<WResult> results;

        /// <summary>
        /// 规则
        /// </summary>
        private CADLocation.WaterRule rule;

        /// <summary>
        /// 交互规则
        /// </summary>
        private Transfer.WaterRule interopRule;

        private WResult result;

        ListViewItem selectitem = null;

        #endregion

        #region 状态值

        /// <summary>
        /// 处理该状态值可实现诸多功能
        /// </summary>
        public Action CloseAction;

        /// <summary>
        /// 所有材质列表
        /// </summary>
        private List<TextureModel> alltexturelist;

        /// <summary>
        /// 所有规格列表
        /// </summary>
        private List<SpecificationsModel> allspecificationlist;

        /// <summary>
        /// 线类的ID
        /// </summary>
        private string defaultlineID = "390b927f-5c95-43a2-82b8-24e9bcd17e42";

        /// <summary>
        /// 块类的ID
        /// </summary>
        private string defaultblockID = "c63ef1ac-b160-4cc7-84ae-3c6eb819c9c2";

        /// <summary>
        /// 选项卡所选位置
        /// </summary>
        private int tabIndex = 0;

        /// <summary>
        /// 水指示记录
        /// </summary>
        private WIndicator windicator;

        #endregion

        #region 树形菜单记录

        /// <summary>
        /// 选中的节点
        /// </summary>
        private TreeNode selectnode = null;

        #endregion

        #region 状态栏选项记录

        /// <summary>
        /// 编辑框
        /// </summary>
        private DataGridViewTextBoxEditingControl edit;

        /// <summary>
        /// 标记，正在编辑的是否为长度列（第3列），只有该列可输入
        /// </summary>
        private bool isLengthColumn;

        /// <summary>
        /// 单元格横坐标
        /// </summary>
        private int RowIndex;

        /// <summary>
        /// 单元格纵坐标
        /// </summary>
        private int ColumnIndex;

        int index;

        #endregion
        #region 异常引线记录
        /// <summary>
        /// 检查到异常的引线记录
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string,
            List<WLine>>>> ErrorDatas;

        private ToolStripButton toolStripButton12;

        private ToolStripSeparator toolStripSeparator8;

        #endregion
        /// <summary>
        /// 必要的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Grid of recognised pipes; the pipe material menu built in AddToolItem writes into its
        /// "材质名称" column.
        /// </summary>
        private DataGridView dgv_WLine;
        private ProgressBar progressBar1;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        /// <summary>
        /// Grid of recognised fittings; the fitting menu writes into its "规格" column.
        /// </summary>
        private DataGridView dgv_fitting;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton8;
        private TreeView treeView1;
        private Panel panel2;
        private DataGridView dataGridView3;
        private ToolStripButton toolStripButton4;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem4;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem5;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem6;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem7;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem8;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem9;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem10;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem11;
        private ToolStripMenuItem 添加规格DN25ToolStripMenuItem12;
        private TabPage tabPage3;
        /// <summary>
        /// Grid of sprinkler heads; its selected rows are the targets of the head-type menu and of
        /// the riser material and specification menu.
        /// </summary>
        private DataGridView dgv_block;
        private ToolStripButton toolStripButton9;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton10;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem 使用标注管径ToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip3;
        private ContextMenuStrip contextMenuStrip4;
        private ToolStripButton toolStripButton3;
        private ToolStripMenuItem 选择规格ToolStripMenuItem;
        private ToolStripMenuItem dN25ToolStripMenuItem;
        private ToolStripMenuItem dN32ToolStripMenuItem;
        private ToolStripMenuItem dN40ToolStripMenuItem;
        private ToolStripMenuItem dN50ToolStripMenuItem;
        private ToolStripMenuItem dN65ToolStripMenuItem;
        private ToolStripMenuItem dN80ToolStripMenuItem;
        private ToolStripMenuItem dN100ToolStripMenuItem;
        private ToolStripMenuItem dN125ToolStripMenuItem;
        private ToolStripMenuItem dN150ToolStripMenuItem;
        private ToolStripMenuItem dN200ToolStripMenuItem;
        private ToolStripMenuItem 添加规格DN200ToolStripMenuItem;
        private ToolStripMenuItem 定位到CADToolStripMenuItem;
        private SplitContainer splitContainer2;
        /// <summary>
        /// The text of the first selected item names the indicator whose blocks receive riser
        /// values in spcificationtoolstripdropdownitem_Click.
        /// </summary>
        private ListView listView1;
        private ColumnHeader LayerOperation;
        /// <summary>
        /// AddToolItem casts the items at positions 3 and 4 of this menu to ToolStripDropDownItem
        /// and fills them with materials and head types, so those two positions must hold drop-down
        /// items.
        /// </summary>
        private ContextMenuStrip contextMenuStrip5;
        private ToolStripMenuItem 查看范围ToolStripMenuItem;
        private ToolStripMenuItem 删除ToolStripMenuItem;
        private DataGridViewTextBoxColumn 范围;
        private DataGridViewTextBoxColumn 搜索结果;
        private ToolStripMenuItem 选择管道材质ToolStripMenuItem;
        private ToolStripMenuItem 选择喷头ToolStripMenuItem;
        private CheckBox checkBox1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem 删除ToolStripMenuItem1;
        private ToolStripMenuItem 清空全部ToolStripMenuItem;
        private Panel panel4;
        private Panel panel3;
        private CheckBox ch_Single;
        private CheckBox ch_All;
        private ToolStripMenuItem 定位到CADToolStripMenuItem1;
        private ToolStripMenuItem 定位到CADToolStripMenuItem2;
        private ToolStripButton toolStripButton11;
        private ToolStripSeparator toolStripSeparator9;
        private DataGridViewTextBoxColumn 材质名称;
        private DataGridViewTextBoxColumn 识别管径;
        private DataGridViewTextBoxColumn 标注管径;
        private DataGridViewTextBoxColumn 长度;
        private DataGridViewTextBoxColumn 喷头数量;
        private DataGridViewTextBoxColumn Line_Windicator;
        private DataGridViewTextBoxColumn Line_Layer;
        private DataGridViewTextBoxColumn 名称;
        private DataGridViewTextBoxColumn 规格;
        private DataGridViewTextBoxColumn 工程量;
        private DataGridViewTextBoxColumn Fit_Windicator;
        private DataGridViewTextBoxColumn Fit_Layer;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton toolStripButton13;
        private DataGridViewTextBoxColumn 喷头名称;
        private DataGridViewTextBoxColumn 喷头规格;
        private DataGridViewTextBoxColumn 数量;
        private DataGridViewTextBoxColumn 垂直立管长度;
        private DataGridViewTextBoxColumn 垂直立管材质ID;
        private DataGridViewTextBoxColumn 垂直立管材质;
        private DataGridViewTextBoxColumn 垂直立管规格ID;
        private DataGridViewTextBoxColumn 垂直立管规格;
        private DataGridViewTextBoxColumn Block_Windicator;
        private DataGridViewTextBoxColumn Block_Layer;
        private ToolStripMenuItem 定位全部水流指示器ToolStripMenuItem;
        private ToolStripMenuItem 检查结果ToolStripMenuItem;
        #endregion
        /// <summary>
        /// ole32 entry point that installs a COM message filter and hands back the previously
        /// installed one through the out parameter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern Int32 CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// Used after a CAD command returns so that this form becomes the active window again.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Builds the controls, registers the form as the COM message filter, reads the 给排水
        /// materials and their sizes and the spray catalogue (ds) for the menus, then loads the
        /// rule and the results saved under 喷淋管识别数据.
        /// </summary>
        public 水管识别()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            CoRegisterMessageFilter(this, out IMessageFilter oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            alltexturelist = BllInstance.Texturebll.GetSet("给排水");
            allspecificationlist = BllInstance.Specificationsbll.GetSet(alltexturelist.Select(predicate => predicate.ID).ToArray());
            ds = BllInstance.Texturebll.GetSprayTables();
            AddToolItem();
            ReadRule();
            UpdateData();
        }

        #region 函数区

        /// <summary>
        /// 添加水指示样式菜单项
        /// </summary>
        public void AddToolItem()
        {
            // With no catalogue loaded, no menu is built and defaulttextureid keeps its empty
            // value. Every call appends items without clearing the menus, so the method is meant
            // to run once after ds is set.
            if (ds != null)
            {
                //查询所有喷淋管束
                var Texturels = ds.Tables["喷淋"].AsEnumerable().GroupBy(predicate => predicate[0]);

                //添加管道菜单项
                foreach (var item in Texturels)
                {
                    //获取首行数据
                    var firstdatarow = item.FirstOrDefault();

                    //添加菜单项，并绑定点击事件
                    var menuitem = contextMenuStrip2.Items.Add(firstdatarow[1].ToString().Trim());
                    // Column 0 is the material id and column 1 the material name, both taken from
                    // the first row of the group. The click handler reads Tag and Text back from
                    // the sender instead of capturing the row.
                    menuitem.Tag = firstdatarow[0].ToString().Trim();
                    menuitem.Click += (sender, e) => { ChooseTextureOrSpecifications(dgv_WLine, "材质名称", (sender as ToolStripMenuItem).Tag.ToString(), (sender as ToolStripMenuItem).Text); };

                    //添加原位菜单项
                    var tsfdi = (ToolStripDropDownItem)contextMenuStrip5.Items[3];
                    // The same material is also added under the drop-down at position 3 of
                    // contextMenuStrip5, where a click goes to item1_Click instead of the grid
                    // lambda.
                    menuitem = tsfdi.DropDownItems.Add(firstdatarow[1].ToString().Trim());
                    menuitem.Tag = firstdatarow[0].ToString().Trim();
                    menuitem.Click += new EventHandler(item1_Click);
                }

                //查询所有喷头末端
                var blockls = ds.Tables["喷头末端"].AsEnumerable().GroupBy(predicate => predicate[4]);

                //添加喷头菜单项
                foreach (var item in blockls)
                {
                    //获取首行数据
                    var firstdatarow = item.FirstOrDefault();

                    //添加菜单项，并绑定点击事件
                    var menuitem = contextMenuStrip3.Items.Add(firstdatarow[4].ToString().Trim());
                    // Head groups are keyed on column 4, the specification name, and the Tag takes
                    // column 3 from the first row only. If two rows share the name "A" with ids 7
                    // and 9, the menu shows one "A" tagged 7.
                    menuitem.Tag = firstdatarow[3].ToString().Trim();
                    menuitem.Click += (sender, e) => { ChooseTextureOrSpecifications(dgv_block, "喷头规格", (sender as ToolStripMenuItem).Tag.ToString(), (sender as ToolStripMenuItem).Text); };

                    //添加原位菜单项
                    var tsfdi = (ToolStripDropDownItem)contextMenuStrip5.Items[4];
                    // Head types are mirrored under the drop-down at position 4 of
                    // contextMenuStrip5 and are handled there by item2_Click.
                    menuitem = tsfdi.DropDownItems.Add(firstdatarow[4].ToString().Trim());
                    menuitem.Tag = firstdatarow[3].ToString().Trim();
                    menuitem.Click += new EventHandler(item2_Click);
                }

                //添加垂直立管
                contextMenuStrip3.Items.Add("选择垂直立管的材质和规格");
                // Items.Add(string) returns the new item at the end of the collection, so the last
                // item is read back and cast to reach its DropDownItems.
                var tsdi = (ToolStripDropDownItem)contextMenuStrip3.Items[contextMenuStrip3.Items.Count - 1];

                //添加垂直立管的材质
                foreach (var item in Texturels)
                {
                    //获取首行数据
                    var firstdatarow = item.FirstOrDefault();

                    // Second level of the riser menu: one entry per material group. Unlike the
                    // other menus, this Tag is not trimmed, and
                    // spcificationtoolstripdropdownitem_Click reads it through OwnerItem.
                    var tsmi = (ToolStripDropDownItem)tsdi.DropDownItems.Add(firstdatarow[1].ToString().Trim());
                    tsmi.Tag = firstdatarow[0].ToString();

                    //添加垂直立管的规格
                    foreach (var menuitem in item)
                    {
                        // Third level: every row of the material group becomes a specification
                        // entry, with the name from column 4 and the id from column 3. GroupBy is
                        // deferred, so Texturels is evaluated again against the table here.
                        var tsspmi = (ToolStripDropDownItem)tsmi.DropDownItems.Add(menuitem[4].ToString().Trim());
                        tsspmi.Tag = menuitem[3].ToString();
                        tsspmi.Click += new EventHandler(spcificationtoolstripdropdownitem_Click);
                    }
                }

                //查询所有管件
                var fittingls = ds.Tables["管件"].AsEnumerable().GroupBy(predicate => predicate[0]);

                //添加管件菜单项
                foreach (var item in fittingls)
                {
                    //获取首行数据
                    var firstdatarow = item.FirstOrDefault();

                    //添加菜单项，并绑定点击事件
                    var menuitem = contextMenuStrip4.Items.Add(firstdatarow[1].ToString().Trim());
                    // Fitting groups are keyed on column 0. The Tag holds that key and the Text
                    // shows column 1 of the first row.
                    menuitem.Tag = firstdatarow[0].ToString().Trim();
                    menuitem.Click += (sender, e) => { ChooseTextureOrSpecifications(dgv_fitting, "规格", (sender as ToolStripMenuItem).Tag.ToString(), (sender as ToolStripMenuItem).Text); };
                }

                //查找默认材质
                var texture = ds.Tables["喷淋"].AsEnumerable().FirstOrDefault(predicate => predicate[1].ToString() == defaultexturename);
                // The match on column 1 is exact and untrimmed, so a catalogue name with extra
                // spaces leaves the default id empty.
                defaulttextureid = texture == null ? "" : texture[0].ToString();
            }
        }

        /// <summary>
        /// 下拉选项点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void spcificationtoolstripdropdownitem_Click(object sender, EventArgs e)
        {
            //获取点击子项
            var tsi = sender as ToolStripItem;

            // The clicked item is a specification entry. Its OwnerItem is the material entry one
            // level up, so the handler expects a click from the riser submenu, where the parent
            // exists.
            var specificationid = tsi.Tag.ToString();
            var specificationname = tsi.Text;
            var textureid = tsi.OwnerItem.Tag.ToString();
            var texturename = tsi.OwnerItem.Text;

            //获取所选项
            var selectrows = new List<int>();
            // Selected cells are turned into distinct row indexes. Picking three cells in row 2
            // and one in row 5 gives [2, 5]. With no selection the method returns before anything
            // is changed.
            if (dgv_block.SelectedCells.Count >= 1)
            {
                var selects = dgv_block.SelectedCells.GetEnumerator();
                while (selects.MoveNext())
                {
                    var currentcell = selects.Current as DataGridViewCell;
                    if (!selectrows.Exists(predicate => predicate == currentcell.RowIndex)) selectrows.Add(currentcell.RowIndex);
                }
            }
            else
            {
                return;
            }

            //赋值并将材质和规格信息写入表格
            foreach (var item in selectrows)
            {
                // Grid cells are filled first so the table shows the riser choice even for rows
                // whose head has no matching block.
                var dgvr = dgv_block.Rows[item];
                dgvr.Cells["垂直立管材质ID"].Value = textureid;
                dgvr.Cells["垂直立管材质"].Value = texturename;
                dgvr.Cells["垂直立管规格ID"].Value = specificationid;
                dgvr.Cells["垂直立管规格"].Value = specificationname;
            }

            // With no indicator selected (the all view), each head row's Tag is its own block.
            if (listView1.SelectedItems.Count == 0)
            {
                foreach (var citem in selectrows)
                {
                    var block = dgv_block.Rows[citem].Tag as WaterBlockCollection;
                    if (block == null) continue;
                    block.textureid = textureid;
                    block.texturename = texturename;
                    block.specificationid = specificationid;
                    block.specificationname = specificationname;
                }
                return;
            }

            //遍历全部识别结果
            foreach (var item in results)
            {
                // Requires listView1 to have a selected item. Only indicators whose Name equals
                // its text, across every layer of every result, are visited, and the layer is
                // carried along.
                var rs = from layer in item.Layers
                         from indicator in layer.windicators
                         where indicator.Name == listView1.SelectedItems[0].Text
                         select new { indicator, layer };

                foreach (var ritem in rs)
                {
                    foreach (var citem in selectrows)
                    {
                        // Rows whose 喷头名称 cell is null are skipped. Otherwise the name is compared
                        // as text against the block names of the indicator.
                        var model = new
                        {
                            name = dgv_block.Rows[citem].Cells["喷头名称"].Value
                        };
                        if (model.name == null) continue;
                        // Only the first block with that name is updated, so further blocks with
                        // the same name in that indicator keep their old values.
                        var block = ritem.indicator.Blocks.FirstOrDefault(predicate => predicate.Name == model.name.ToString());
                        if (block == null) continue;

                        // The same four values written to the grid are copied onto the block
                        // model, keeping grid and results in step for that row.
                        block.textureid = textureid;
                        block.texturename = texturename;
                        block.specificationid = specificationid;
                        block.specificationname = specificationname;
                    }
                }
            }
        }

        #endregion

        #region 基础事件区

        /// <summary>
        /// 切换cad窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // The form is stored in IPCServer.frm and hidden before the command is sent.
            IPCServer.frm = this;

            //调用函数
            Hide();
            string methodName = "MarkWaterBlock";
            bool activeate = true;
            bool showform = true;
            // Sends the "MarkWaterBlock" command with both flags set to true.
            var a = DBFunction.func_SendCommand(methodName, activeate, showform);
            bool b = a;
            // A true result leaves the form hidden. On false it is shown again and forced to the
            // foreground.
            if (b) return;

            //显示界面
            Show();

            //处理活动状态
            SetForegroundWindow(Handle);
        }

        /// <summary>
        /// 切换cad窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            //调用函数
            bool flag;
            // This overload also passes MarkWindicator as an Action<object> callback together with
            // this form. Unlike toolStripButton5_Click, the form is not hidden first and
            // IPCServer.frm is not set.
            flag = DBFunction.func_SendCommand(new Action<object>(MarkWindicator), "MarkIndicator", this, true, true, true, null);

            // A true result returns at once. On false the form is shown and activated through
            // SetForegroundWindow.
            if (flag) return;

            //显示界面
            Show();

            //处理活动状态
            SetForegroundWindow(Handle);
        }

        #endregion
    }
}
