/*
 * The constructor of the big table and the members its other parts call: the system tree (AddNodes
 * fills it from the systems that hold data or stand in the saved tree order, the root menu lists
 * every system to add), the grid helpers behind the jumps between tables (selected rows, their
 * data ids, the rows holding given ids), the marks set from the formula grid, sorting, colours and
 * fonts, the menus of the bid-section grids, the system order, find and replace, the 附属工程
 * window, locating rows in CAD and the file upgrade.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CADLocation;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DefineForm()
        {
            // The messenger resolved here is the channel used later to ask for a system's
            // calculation window ("AddBigSystem") and to signal a colour refresh
            // ("ChangeRefreshColor").
            messenger = ((IServiceProvider)ServiceLocator.Default).GetService<IMessenger>();
            showcolumnnameDics = new Dictionary<string, List<string>>();
            updatecolumnnameDics = new Dictionary<string, string>();
            prohibitionofmodificationnameDics = new Dictionary<string, List<string>>();
            columnheaderbackcolorDics = new Dictionary<string, Dictionary<string, Color>>();
            InitializeComponent();
        }

        /// <summary>
        /// 风管规格正则表达式（reg_WindPipeSpecific）
        /// </summary>
        Regex windPipeSpecificRegex;

        private partial class TypeModel
        {
            /// <summary>
            /// Chains to the string form, so the enum member's name becomes the sign text;
            /// Sign.此项不计 is stored as "此项不计".
            /// </summary>
            public TypeModel(string name, string calc, Sign sign) : this(name, calc, sign.ToString())
            {
            }

            /// <summary>
            /// Appends one more expression to calcs, keeping earlier ones, so a type can collect
            /// several calculations.
            /// </summary>
            public void Add(string calc)
            {
                calcs.Add(calc);
            }

            /// <summary>
            /// Replaces the stored sign text outright; nothing from the previous sign is kept.
            /// </summary>
            public void SetSign(string sign)
            {
                this.sign = sign;
            }
        }

        #region 系统树
        /// <summary>
        /// 加载系统树：有数据的系统和系统树顺序中的系统，按系统树顺序排列
        /// </summary>
        public void AddNodes()
        {
            TreeNode root = treeView1.Nodes["分部系统"];
            root.Nodes.Clear();
            // The saved order is a binary-serialized List<string> of system IDs. A missing entry,
            // or a value that is not such a list, leaves an empty order, so sorting then falls
            // back to type and order id.
            List<string> order = null;
            var dicmodel = BllInstance.Dictionarybll.GetModel("系统树", "系统树顺序");
            if (dicmodel != null) order = StaticHelper.BinaryDeserialize(dicmodel.value) as List<string>;
            if (order == null) order = new List<string>();
            // Starting the set from the saved order keeps systems that have no data in the tree.
            // The HashSet drops IDs reported by more than one data source.
            var systemids = new HashSet<string>(order);
            foreach (var project in BllInstance.Projectbll.GetSet()) systemids.Add(project.SystemID);
            foreach (var water in BllInstance.Waterbll.GetSet()) systemids.Add(water.SystemID);
            // Lamp records keep only the part of SystemID before the first dot, so "S3.2" counts
            // toward system "S3".
            foreach (var lamps in BllInstance.Lampsbll.GetSet()) systemids.Add(lamps.SystemID.Split('.')[0]);
            // Only systems whose ID is in the set become nodes, so saved IDs that no longer name a
            // system drop out without error.
            var systems = BllInstance.Systembll.GetSet().Where(predicate => systemids.Contains(predicate.ID));
            // Saved systems sort by their position in the order. Unsaved ones get order.Count and
            // land after all of them, then sort by systemtypeorderid and orderID. With order [B,
            // A] and systems A, B, C, the keys are B=0, A=1, C=2.
            foreach (var model in systems.OrderBy(predicate => order.Contains(predicate.ID) ? order.IndexOf(predicate.ID) : order.Count).ThenBy(predicate => predicate.systemtypeorderid).ThenBy(predicate => predicate.orderID))
            {
                // Tag carries the SystemModel so handlers can recover it from a node, and every
                // child gets the child-node context menu.
                root.Nodes.Add(new TreeNode { Name = model.name, Text = model.name, Tag = model, ContextMenuStrip = ContextMenu_系统树子节点 });
            }
            root.Expand();
            // The selection is cleared before the add-system menu and the node view are rebuilt,
            // so no stale node stays selected.
            treeView1.SelectedNode = null;
            LoadToolStripMenuItem();
            LoadNode();
        }

        /// <summary>
        /// 系统树中的系统（包括没有数据的）保存为系统树顺序
        /// </summary>
        private void SaveSystemOrder()
        {
            // Stores the IDs in current tree order under the same dictionary key that AddNodes
            // reads, so systems without data keep their place after a reload.
            BllInstance.Dictionarybll.Save("系统树", "系统树顺序", StaticHelper.BinarySerialize(GetNodes().Select(predicate => predicate.ID).ToList()), "调整顺序后的顺序");
        }

        /// <summary>
        /// 展开/隐藏系统树
        /// </summary>
        public void SetSystemTreeVisible()
        {
            // Toggles the tree panel: each call flips it between collapsed and shown.
            splitContainer1.Panel1Collapsed = !splitContainer1.Panel1Collapsed;
        }

        /// <summary>
        /// 根节点的“添加系统”菜单：按专业列出文件中的全部系统
        /// </summary>
        private void LoadToolStripMenuItem()
        {
            // Clearing first keeps repeated AddNodes calls from duplicating the menu entries.
            添加系统ToolStripMenuItem.DropDownItems.Clear();
            // GroupBy keeps the order in which each key first appears, so after sorting by
            // systemtypeorderid the specialty submenus follow that order. Items inside each
            // submenu follow orderID.
            foreach (var group in BllInstance.Systembll.GetSet().OrderBy(predicate => predicate.systemtypeorderid).GroupBy(predicate => predicate.systemtype))
            {
                var typeitem = new ToolStripMenuItem(group.Key);
                foreach (var model in group.OrderBy(predicate => predicate.orderID))
                {
                    // The SystemModel in Tag is what toolStripItem_Click receives through the
                    // clicked item.
                    var item = new ToolStripMenuItem(model.name) { Tag = model };
                    item.Click += toolStripItem_Click;
                    typeitem.DropDownItems.Add(item);
                }
                添加系统ToolStripMenuItem.DropDownItems.Add(typeitem);
            }
        }

        /// <summary>
        /// 打开右键所选系统的计算窗口：先像左键单击一样选中它，计算窗口按大表选中的系统打开
        /// </summary>
        private void 打开小表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Tags are compared as object references, so the menu item's Tag must be the very
            // SystemModel instance held by a node; otherwise nothing happens.
            var node = treeView1.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(predicate => predicate.Tag == 打开小表ToolStripMenuItem.Tag);
            if (node == null) return;
            // The simulated left click selects the system in the big table first. The message sent
            // next then opens the calculation window for that system.
            treeView1_NodeMouseClick(treeView1, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            messenger.Send(new Message<SystemModel>(node.Tag as SystemModel), "AddBigSystem");
        }

        /// <summary>
        /// 调整系统顺序：保存后重排系统树并重新汇总
        /// </summary>
        private void 调整系统顺序ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any result but OK leaves the tree as it is; on OK the tree is rebuilt from the
            // stored order and the summary recomputed.
            var frm = new Frm_OrderSystem(GetNodes().ToList());
            if (frm.ShowDialog() != DialogResult.OK) return;
            AddNodes();
            RefreshSum();
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 得到规格
        /// </summary>
        private void GetSpecificationsList()
        {
            // Caches the specification set in a field instead of querying it on each use.
            specificationslist = BllInstance.Specificationsbll.GetSet();
        }

        /// <summary>
        /// 汇总表与对账分析表编辑前记下名称，双击展示信息看全部内容；计算式表与分系统表双击转到小表
        /// </summary>
        private void InitEvent()
        {
            // Both summary-style grids get the same two handlers and are read as
            // BindingList<SummaryModel>.
            foreach (var dgv in new[] { dgv_汇总表, dgv_对账分析表 })
            {
                dgv.CellBeginEdit += (sender, e) =>
                {
                    var list = (sender as DataGridView).DataSource as BindingList<SummaryModel>;
                    // The row's name before editing is kept in a shared field, with null stored as
                    // an empty string.
                    beforeupdatesummaryname = list[e.RowIndex].summaryname ?? string.Empty;
                };
                dgv.CellDoubleClick += (sender, e) =>
                {
                    var grid = sender as DataGridView;
                    var list = grid.DataSource as BindingList<SummaryModel>;
                    // Only the "showmsg" column reacts. Header cells, where the row or column
                    // index is -1, are ignored.
                    if (e.RowIndex < 0 || e.ColumnIndex < 0 || grid.Columns[e.ColumnIndex].Name != "showmsg") return;
                    string showmsg = list[e.RowIndex].GetBigShowMsg();
                    // A null or empty message opens no text box.
                    if (!string.IsNullOrEmpty(showmsg)) AddTextBox(grid, e.RowIndex, e.ColumnIndex, showmsg);
                };
            }
            foreach (var dgv in new[] { dgv_计算式表, dgv_分系统明细表 })
            {
                dgv.CellDoubleClick += (sender, e) =>
                {
                    // Row index -1 is the column header; any data row, blank rows included, is
                    // handed to the jump-to-small-table handler with the grid as sender.
                    if (e.RowIndex >= 0) 转到小表ToolStripMenuItem_Click(sender, e);
                };
            }
        }
        #endregion

        #region 表格
        /// <summary>
        /// 电气计算式表：每个配电箱一行，其后是它的全部回路（含手工录入），结果乘以回路和配电箱的倍数
        /// </summary>
        private DataTable ReadElectricalsCalc(SystemModel model, SortType sorttype, bool isExcel = false)
        {
            DataGridView dgv = this.dgv_计算式表;
            List<ProjectModel> proper_all = BllInstance.Projectbll.GetSet(model.ID);
            List<ElectricalModel> electrical_all = BllInstance.Electricalbll.GetList();
            // Unbinding and dropping the columns first keeps columns from a previously shown
            // system type from lingering.
            dgv.DataSource = null;
            if (dgv.ColumnCount > 0) dgv.Columns.Clear();
            DataTable table = new DataTable();
            AddColumns(table);
            // The first row is the system header row. The hidden type and model columns carry the
            // source object so GetSelectedRow and GetRowindexsByDatasourceIDs can read it back.
            DataRow row = table.NewRow();
            row["名称"] = model.name;
            row["type"] = typeof(SystemModel);
            row["model"] = model;
            table.Rows.Add(row);
            // Asc and Desc sort boxes by name; every other value, None, Calc and Detail included,
            // keeps orderID order.
            switch (sorttype)
            {
                case SortType.Asc: proper_all = proper_all.OrderBy(predicate => predicate.name).ToList(); break;
                case SortType.Desc: proper_all = proper_all.OrderByDescending(predicate => predicate.name).ToList(); break;
                default: proper_all = proper_all.OrderBy(predicate => predicate.orderID).ToList(); break;
            }
            foreach (var proper in proper_all)
            {
                // A blank row goes before each distribution box to separate the blocks.
                table.Rows.Add(table.NewRow());
                DataRow project_row = table.NewRow();
                project_row["名称"] = string.Format("{0}{1}", Regex.IsMatch(proper.name, @"[\u4e00-\u9fbb]") ? string.Empty : "配电箱：", proper.name);
                // Shows the box multiple followed by its unit in square brackets.
                project_row["计算式"] = string.Format("{0}[{1}]", proper.Multiple, proper.Unit);
                project_row["type"] = typeof(ProjectModel);
                project_row["model"] = proper;
                table.Rows.Add(project_row);
                foreach (var item in electrical_all.Where(predicate => predicate.ProjectID == proper.ID).OrderBy(predicate => predicate.OrderID))
                {
                    DataRow item_row = table.NewRow();
                    item_row["项"] = item.itemName;
                    item_row["名称"] = item.ExtName;
                    item_row["部位"] = item.position;
                    item_row["代号"] = item.codename;
                    item_row["计算式"] = item.ExtCalc;
                    bool is_ok = false;
                    // Builds "(calc)*(item multiple or 1)*(box multiple)". Calc "3+2" with an
                    // empty item multiple and box multiple 2 gives "(3+2)*(1)*(2)", which is 10.
                    // An empty calc skips the calculation and leaves the result null.
                    string result = string.IsNullOrEmpty(item.ExtCalc) ? null : Calculator.Calculator.GetCalc(string.Format("({0})*({1})*({2})", item.ExtCalc.Trim(), string.IsNullOrEmpty(item.Multiple) ? "1" : item.Multiple, proper.Multiple), ref is_ok);
                    // A null result stays empty and a failed evaluation shows "计算错误！". Zero shows
                    // "0" and anything else gets two decimals, so 10 shows as "10.00".
                    item_row["结果"] = result == null ? null : is_ok ? (float.Parse(result) == 0 ? "0" : double.Parse(result).ToString("0.00")) : "计算错误！";
                    item_row["单位"] = item.ExtUnit;
                    item_row["展示信息"] = item.sign;
                    item_row["type"] = typeof(ElectricalModel);
                    item_row["model"] = item;
                    table.Rows.Add(item_row);
                }
            }
            // A final blank row closes the last box block.
            table.Rows.Add(table.NewRow());
            // For export, the table is named after the system and the helper columns are removed,
            // and the grid stays unbound. For display, the table is bound and the helper columns
            // are hidden.
            if (isExcel)
            {
                table.TableName = string.Concat(model.name, "-材质分类计算式");
                table.Columns.Remove("type"); table.Columns.Remove("model");
            }
            else
            {
                dgv.DataSource = table;
                dgv.Columns["type"].Visible = dgv.Columns["model"].Visible = false;
            }
            return table;
        }

        /// <summary>
        /// 给表格补空行，铺满可见区域；没有数据时先放入系统行
        /// </summary>
        private void AddEmpty(DataGridView dgv, SystemModel model)
        {
            // The null branch covers both an unbound grid and one bound to something other than a
            // DataTable. It builds the system header row so the padding has a table to fill.
            DataTable dt = dgv.DataSource as DataTable;
            if (dt == null)
            {
                dt = new DataTable();
                AddColumns(dt);
                DataRow row = dt.NewRow();
                row["名称"] = model.name;
                row["type"] = typeof(SystemModel);
                row["model"] = model;
                dt.Rows.Add(row);
                dgv.DataSource = dt;
                dgv.Columns["type"].Visible = dgv.Columns["model"].Visible = false;
            }
            // The number of rows that fit comes from grid height over template row height: 440 /
            // 22 gives 20, so a 5-row table gets 15 blank rows.
            int count = dgv.Height / dgv.RowTemplate.Height;
            while (dt.Rows.Count < count) dt.Rows.Add(dt.NewRow());
        }

        /// <summary>
        /// 重新加载后，当前选项卡的表格为选中的表格
        /// </summary>
        private void ReadAndResetGuid()
        {
            // The field is refreshed after a reload because the grid on the current tab may have
            // changed.
            selectdgv = GetSelectDGV();
        }

        /// <summary>
        /// 文本写入当前表格选中的单元格
        /// </summary>
        private void Write(string text)
        {
            // selectRowIndex and selectCellIndex must point into the currently selected grid, or
            // indexing throws.
            GetSelectDGV().Rows[selectRowIndex].Cells[selectCellIndex].Value = text;
        }

        /// <summary>
        /// 选中行的数据对象：计算式表为 model 列，汇总类表格为汇总行
        /// </summary>
        private object[] GetSelectedRow(DataGridView dgv)
        {
            if (dgv == null) return null;
            var list = new List<object>();
            // Rows come from the selected cells, deduplicated and sorted, so a row with three
            // selected cells counts once and objects come out top to bottom.
            foreach (int index in dgv.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.RowIndex).Distinct().OrderBy(index => index))
            {
                // DataTable grids keep the object in the hidden "model" column; list-bound grids
                // give the bound item. Blank rows give DBNull or null and are skipped.
                object obj = dgv.DataSource is DataTable ? dgv.Rows[index].Cells["model"].Value : dgv.Rows[index].DataBoundItem;
                if (obj != null && obj != DBNull.Value) list.Add(obj);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 选中行中第一个可在小表定位的数据：汇总行取其第一个数据源
        /// </summary>
        private BaseModel GetIDByobjs(object[] objs)
        {
            foreach (var obj in objs)
            {
                // A data object is returned as is. A summary row is resolved through its first
                // data source id, tried against the water, electrical, weak-current and lamp
                // stores in that order.
                if (obj is BaseModel) return obj as BaseModel;
                var summarymodel = obj as SummaryModel;
                string id = summarymodel == null ? null : summarymodel.datasourceidlist.FirstOrDefault();
                // A summary row with no ids, or whose first id resolves nowhere, is passed over
                // for the next selected object.
                if (id == null) continue;
                BaseModel model = BllInstance.Waterbll.GetViewModel(id);
                if (model == null) model = BllInstance.Electricalbll.GetSetByDatasourceids(id).FirstOrDefault(predicate => predicate.ID == id);
                if (model == null) model = BllInstance.Weakcurrentbll.GetSetByDatasourceids(id).FirstOrDefault(predicate => predicate.ID == id);
                if (model == null) model = BllInstance.Lampsbll.GetSet().FirstOrDefault(predicate => predicate.ID == id);
                if (model != null) return model;
            }
            return null;
        }

        /// <summary>
        /// 选中行的数据ID加入 ids：数据行为其ID及数据源，汇总行为其数据源
        /// </summary>
        private void GetIDByobjs(DataGridView dgv, List<string> ids)
        {
            // A null grid adds nothing; ids gathered from several grids or calls accumulate in the
            // caller's list.
            var objs = GetSelectedRow(dgv);
            if (objs == null) return;
            foreach (var obj in objs)
            {
                foreach (var id in GetDataIDs(obj))
                {
                    // The Contains check keeps each id once, in first-seen order.
                    if (!ids.Contains(id)) ids.Add(id);
                }
            }
        }

        /// <summary>
        /// 一行数据对象所指的数据ID
        /// </summary>
        private IEnumerable<string> GetDataIDs(object obj)
        {
            // A summary row contributes only its source ids. Type rows, system rows and anything
            // that is not a BaseModel contribute none. A water view row adds its datasourceids
            // after its own ID.
            if (obj is SummaryModel) return (obj as SummaryModel).datasourceidlist;
            if (obj is TypeModel || obj is SystemModel || !(obj is BaseModel)) return new string[0];
            var ids = new List<string> { (obj as BaseModel).ID };
            var watermodel = obj as WaterModel.WaterViewModel;
            if (watermodel != null && watermodel.datasourceids != null) ids.AddRange(watermodel.datasourceids);
            return ids;
        }

        /// <summary>
        /// 数据ID落在 ids 中的行
        /// </summary>
        private List<int> GetRowindexsByDatasourceIDs(List<string> ids, DataGridView dgv)
        {
            var rowindexs = new List<int>();
            // An unbound grid matches nothing, so the caller gets an empty list.
            if (dgv.DataSource == null) return rowindexs;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                object obj = dgv.DataSource is DataTable ? row.Cells["model"].Value : row.DataBoundItem;
                // A row matches when any one of its ids is in the requested list.
                if (obj != null && GetDataIDs(obj).Any(ids.Contains)) rowindexs.Add(row.Index);
            }
            return rowindexs;
        }

        /// <summary>
        /// 选中给定的行并滚动到第一行
        /// </summary>
        private void SelectRowindexs(DataGridView dgv, List<int> rowindexs)
        {
            dgv.ClearSelection();
            foreach (int index in rowindexs) dgv.Rows[index].Selected = true;
            // When the first chosen row is past 20, the view scrolls so it sits ten rows below the
            // top: row 35 makes row 25 the first shown. Otherwise it scrolls to the top; an empty
            // list does not scroll.
            if (rowindexs.Count != 0) dgv.FirstDisplayedScrollingRowIndex = rowindexs.Min() > 20 ? rowindexs.Min() - 10 : 0;
        }

        /// <summary>
        /// 汇总类表格中定位到系统所在的系统行
        /// </summary>
        private void ToLocation(string systemid, DataGridView dgv)
        {
            var list = dgv.DataSource as BindingList<SummaryModel>;
            if (list == null) return;
            // Only system rows whose system list contains the id are chosen, and their list
            // positions double as grid row indexes.
            var rowindexs = list.Where(predicate => predicate.datatype == "SystemModel" && predicate.systemidlist.Contains(systemid)).Select(predicate => list.IndexOf(predicate)).ToList();
            SelectRowindexs(dgv, rowindexs);
        }

        /// <summary>
        /// 转到对账分析表
        /// </summary>
        private void 转到对账分析表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dgv = GetSelectDGV();
            List<string> ids = new List<string>();
            // Ids are collected from the current grid before the tab changes.
            GetIDByobjs(dgv, ids);
            // The summary is computed only when the reconciliation grid has never been bound;
            // otherwise its current rows are searched.
            if (dgv_对账分析表.DataSource == null) RefreshSum();
            tabControl1.SelectedIndex = 3;
            SelectRowindexs(dgv_对账分析表, GetRowindexsByDatasourceIDs(ids, dgv_对账分析表));
        }

        /// <summary>
        /// 计算式表或分系统表的顺序：按材质规格升序或降序
        /// </summary>
        private void SortCalc(SortType sorttype)
        {
            SystemModel model = GetSelectedNode();
            if (model == null) return;
            // Switching to the first tab before reloading puts the re-sorted table in view.
            tabControl1.SelectedIndex = 0;
            // Four system types share the water-style table. An unknown type returns before
            // styling and padding, leaving the grid untouched.
            switch (model.systemtype)
            {
                case "给排水":
                case "桥架":
                case "通风排烟":
                case "外墙保温":
                    ReadWaters(model, sorttype);
                    break;
                case "电气":
                    ReadElectricalsCalc(model, sorttype);
                    break;
                case "弱电智能化":
                    ReadWeakCurrent(model, sorttype);
                    break;
                default:
                    return;
            }
            // Styling is applied before padding, then blank rows fill the visible area.
            SetCss(dgv_计算式表);
            AddEmpty(dgv_计算式表, model);
        }

        private void 升序ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SortCalc(SortType.Asc);
        }

        private void 降序ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SortCalc(SortType.Desc);
        }

        private void 前景ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            if (dialog.ShowDialog() != DialogResult.OK) return;
            // Colours go only to the selected cells of the calculation grid.
            foreach (DataGridViewCell cell in dgv_计算式表.SelectedCells) cell.Style.ForeColor = dialog.Color;
        }

        private void 背景ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            if (dialog.ShowDialog() != DialogResult.OK) return;
            foreach (DataGridViewCell cell in dgv_计算式表.SelectedCells) cell.Style.BackColor = dialog.Color;
        }

        private void 字体ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts from the grid's default cell font, or the grid font when none is
            // set. The chosen size is also kept in fontsize.
            FontDialog dialog = new FontDialog { Font = dgv_计算式表.DefaultCellStyle.Font ?? dgv_计算式表.Font };
            if (dialog.ShowDialog() != DialogResult.OK) return;
            fontsize = dialog.Font.Size;
            dgv_计算式表.DefaultCellStyle.Font = dialog.Font;
        }

        /// <summary>
        /// 计算式表中选中的数据行打上标记，保存后重新加载
        /// </summary>
        private void SetSelectedSign(object sender, Sign sign)
        {
            // The clicked menu item's Tag must hold the target grid. Each selected record's new
            // mark is combined with its current sign through StaticHelper.GetSign.
            var dgv = (sender as ToolStripMenuItem).Tag as DataGridView;
            foreach (var obj in GetSelectedRow(dgv))
            {
                // Dispatch is by runtime type; system rows, type rows and summary rows match no
                // branch and are left unmarked.
                if (obj is WaterModel.WaterViewModel water) BllInstance.Waterbll.EditSingerMark(water.ID, StaticHelper.GetSign(water.sign, sign));
                else if (obj is WeakCurrentModel weak) BllInstance.Weakcurrentbll.EditSingerMark(weak.ID, StaticHelper.GetSign(weak.sign, sign));
                else if (obj is ElectricalModel electrical) BllInstance.Electricalbll.EditSingerMark(electrical.ID, StaticHelper.GetSign(electrical.sign, sign));
                else if (obj is LampsModel lamps) BllInstance.Lampsbll.EditSingerMark(lamps.ID, StaticHelper.GetSign(lamps.sign, sign));
            }
            // All four stores are saved whichever ones were edited, then the view is reloaded and
            // a colour refresh is announced.
            BllInstance.Waterbll.SaveChanges();
            BllInstance.Weakcurrentbll.SaveChanges();
            BllInstance.Electricalbll.SaveChanges();
            BllInstance.Lampsbll.SaveChanges();
            LoadNode();
            messenger.Send(new Message<bool>(true), "ChangeRefreshColor");
        }

        private void 只计配管强电弱电ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSelectedSign(sender, Sign.只计配管);
        }

        private void 只计配线强电弱电ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSelectedSign(sender, Sign.只计配线);
        }

        private void 取消只计配管配线强电弱电ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSelectedSign(sender, Sign.取消只计配管和配线);
        }

        private void 此项不计ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSelectedSign(sender, Sign.此项不计);
        }

        private void 取消此项不计ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSelectedSign(sender, Sign.取消此项不计);
        }

        /// <summary>
        /// 汇总计算（同 F5）
        /// </summary>
        private void 汇总计算ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            (Parent.Parent.Parent as FormParent).pic_Refresh_Click(null, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 1));
        }

        /// <summary>
        /// 附属工程
        /// </summary>
        private void 计算土方ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one subsidiary-works window is kept: an open one is focused instead of opening
            // a second.
            foreach (Form form in Application.OpenForms)
            {
                if (form is Frm_SubsidiaryWorks)
                {
                    form.Focus();
                    return;
                }
            }
            new Frm_SubsidiaryWorks().Show();
        }

        /// <summary>
        /// 查找和替换计算式
        /// </summary>
        private void FindAndReplace()
        {
            // Same single-window rule for the find-and-replace window.
            foreach (Form form in Application.OpenForms)
            {
                if (form is BigTableFindAndReplace)
                {
                    form.Focus();
                    return;
                }
            }
            new BigTableFindAndReplace().Show();
        }

        /// <summary>
        /// 文件版本升级
        /// </summary>
        public void UpgradeFile()
        {
            // The parent's Tag, as a string, is handed to the upgrade helper, then the tree is
            // rebuilt from the upgraded data.
            new UpgradeFileHelper().UpgradeFile(Parent.Tag.ToString());
            AddNodes();
        }
        #endregion

        #region 定位到CAD
        /// <summary>
        /// 选中行的数据在CAD中定位
        /// </summary>
        private void Location2CAD(DataGridView dgv)
        {
            List<string> ids = new List<string>();
            GetIDByobjs(dgv, ids);
            // The systems to search are found from the selected data ids.
            List<SystemModel> systems = BllInstance.Systembll.GetSetbySystemids(GetSystemIDs(ids).ToArray());
            // When the ids name no system, the system selected in the tree is searched instead.
            if (systems.Count == 0 && GetSelectedNode() != null) systems.Add(GetSelectedNode());
            var results = new List<DBResult>();
            foreach (var system in systems)
            {
                foreach (var dic in GetCADLocation(system, ids.ToArray()))
                {
                    // Each location call returns dictionaries whose values are lists of results,
                    // flattened here into one list.
                    foreach (var value in dic.Values) results.AddRange(value);
                }
            }
            // With nothing to locate, only a notice is shown and CAD is not called.
            if (results.Count == 0)
            {
                NoticeBox.ShowBox("没有可定位的数据！");
                return;
            }
            DBFunction.func_Location(results);
        }

        private void 计算式定位到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Location2CAD(dgv_计算式表);
        }

        private void 分系统表定位到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Location2CAD(dgv_分系统明细表);
        }
        #endregion

        #region 分标段
        private void 取消分标段ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Takes the section pairs from the summary grid's selection and removes matching rows
            // from every section tab.
            ClearSubsection(GetSubsectionlist(dgv_汇总表));
        }

        private void toolStripMenuItem38_Click(object sender, EventArgs e)
        {
            // Each marking handler reads pairs from a source grid and moves matching rows into a
            // target grid. The target's Name without "dgv_" must parse as a Sign member, so
            // dgv_分标段1 yields Sign.分标段1.
            SetSubsection(dgv_分标段1, GetSubsectionlist(dgv_对账分析表));
        }

        private void toolStripMenuItem39_Click(object sender, EventArgs e)
        {
            SetSubsection(dgv_分标段2, GetSubsectionlist(dgv_对账分析表));
        }

        private void 标记为分标段2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Moves rows selected in section 1 into section 2.
            SetSubsection(dgv_分标段2, GetSubsectionlist(dgv_分标段1));
        }

        private void 取消分标段ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Cancels the section marks of the rows selected in section 1 across all tabs.
            ClearSubsection(GetSubsectionlist(dgv_分标段1));
        }

        private void toolStripMenuItem12_Click(object sender, EventArgs e)
        {
            // Moves rows selected in section 2 back into section 1.
            SetSubsection(dgv_分标段1, GetSubsectionlist(dgv_分标段2));
        }

        private void toolStripMenuItem14_Click(object sender, EventArgs e)
        {
            // Moves rows selected in section 2 on into section 3.
            SetSubsection(dgv_分标段3, GetSubsectionlist(dgv_分标段2));
        }

        private void 取消分标段ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Cancels the section marks of the rows selected in section 2.
            ClearSubsection(GetSubsectionlist(dgv_分标段2));
        }

        private void toolStripMenuItem18_Click(object sender, EventArgs e)
        {
            // Takes rows selected in the section summary grid into section 2.
            SetSubsection(dgv_分标段2, GetSubsectionlist(dgv_分标段汇总表));
        }

        private void 标记为分标段3ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Takes rows selected in the section summary grid into section 3.
            SetSubsection(dgv_分标段3, GetSubsectionlist(dgv_分标段汇总表));
        }
        #endregion
    }
}
