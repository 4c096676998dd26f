/*
 * Event handlers for a cost-estimating window with two kinds of tree node. Pressing Enter on a
 * division node (tag "系统图分部") expands or collapses it. Pressing Enter on a distribution box node
 * (an ElectricalBasicModel) fills the multiplier, floor-height and floor-data boxes and shows its
 * start point in dgv_Result. Its circuit rows go into dgv_data, either from the tables cache or,
 * the first time, from BllInstance.Electricalbll, and are then added to the cache. The handlers
 * share thisnode, lastnode, tables and selectedpowerdistributionboxnode. Other handlers send
 * AutoCAD commands to set start and end points, locate result handles in the drawing, number
 * result rows, write edited fields back into the model, and map F-keys to multiplier menu items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AutoCAD;
using CADLocation;
using Jalrelio;
using System.Diagnostics;
using System.Drawing;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        #region Winfrom
        /// <summary>
        /// tree控件回车查询配电箱数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_EleBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is handled; every other key falls through and changes nothing.
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    //分部节点搜索
                    if (thisnode.Tag.ToString() == "系统图分部")
                    {
                        // lastnode is the node loaded by the previous Enter; its icon is reset
                        // before the new node takes over.
                        if (lastnode != null)
                        {
                            // Division nodes carry the plain string "系统图分部" as Tag, so they are
                            // recognised by comparing the tag's text.
                            if (lastnode.Tag.ToString() == "系统图分部")
                            {
                                lastnode.ImageKey = "dir1.png";
                            }
                            else if (lastnode.Tag is ElectricalBasicModel)
                            {
                                var lastbasicmodel = lastnode.Tag as ElectricalBasicModel;
                                // Here file2.png means the box's start point still resolves to an
                                // object and file1.png means it does not.
                                if (lastbasicmodel.startpoint != null && lastbasicmodel.startpoint.DBToObject() != null) lastnode.ImageKey = "file2.png";
                                else lastnode.ImageKey = "file1.png";
                            }
                            else throw new TypeAccessException(string.Format("未知类型{0}", lastnode.Tag.GetType().ToString()));
                        }
                        // A division node has no data of its own, so Enter just toggles its
                        // expansion.
                        if (thisnode.IsExpanded) thisnode.Collapse();
                        else thisnode.Expand();
                        // Clears the grid so the previous box's circuits are not left on screen
                        // under a division node.
                        dgv_data.DataSource = null;//清空数据
                        dgv_data.Rows.Clear();
                    }
                    else if (thisnode.Tag is ElectricalBasicModel)
                    {
                        //将上一条数据的树状图颜色刷新
                        if (lastnode != null)
                        {
                            // Unlike the division branch above, this branch picks the previous
                            // box's icon from its cached circuit rows, not from its start point.
                            if (lastnode.Tag.ToString() == "系统图分部")
                            {
                                lastnode.ImageKey = "dir1.png";
                            }
                            //上个节点为数据节点的情况
                            else if (lastnode.Tag is ElectricalBasicModel)
                            {
                                var lastbasicmodel = lastnode.Tag as ElectricalBasicModel;
                                // If the previous box was never loaded into the cache, its icon is
                                // left as it is.
                                if (tables.ContainsKey(lastbasicmodel))
                                {
                                    var lastelectricalmodel = tables[lastbasicmodel];
                                    if (lastelectricalmodel != null)
                                    {
                                        var tag = false;
                                        // Any single non-null model counts as having data; for
                                        // example, an array of [null, model] gives file2.png.
                                        foreach (var model in lastelectricalmodel)
                                        {
                                            if (model != null)
                                            {
                                                tag = true;
                                                lastnode.ImageKey = "file2.png";
                                                break;
                                            }
                                        }
                                        lastnode.ImageKey = tag ? "file2.png" : "file1.png";
                                    }
                                    else lastnode.ImageKey = "file1.png";
                                }
                            }
                            else throw new TypeAccessException(string.Format("未知类型{0}", lastnode.Tag.GetType().ToString()));
                        }
                        // The is-check above guarantees this cast is not null.
                        var thiselectricalbasicmodel = thisnode.Tag as ElectricalBasicModel;
                        //加载倍率
                        txt_Multiple.Text = thiselectricalbasicmodel.Multiple.ToString();
                        // The multiplier box's Tag holds the location object; valueChange later
                        // writes it back to Multiplelocation.
                        txt_Multiple.Tag = thiselectricalbasicmodel.Multiplelocation.DBToObject();
                        //加载稿高
                        tx_Height.LostFocus -= valueChange;
                        tx_Search.Text = thisnode.Text.DBTrimEndNumOrBracket().Trim();//加载名称
                        // An empty model height keeps whatever the box already shows. For example,
                        // "4.5" left from the previous box stays, and a box that is still blank
                        // becomes "3" on the next line.
                        if (!string.IsNullOrEmpty(thiselectricalbasicmodel.layerHeight)) tx_Height.Text = thiselectricalbasicmodel.layerHeight;
                        if (string.IsNullOrEmpty(tx_Height.Text.Trim())) tx_Height.Text = "3";
                        tx_Height.LostFocus += valueChange;
                        //加载楼层
                        tx_PreData.LostFocus -= valueChange;
                        // Floor data, unlike height, is always overwritten, even with an empty
                        // value.
                        tx_PreData.Text = thiselectricalbasicmodel.Retain;
                        tx_PreData.LostFocus += valueChange;
                        //加载搜索起点
                        var startpoint = thiselectricalbasicmodel.startpoint.DBToObject();
                        // With no start point, the result grid is emptied and the set-start button
                        // shows the default colour.
                        if (startpoint == null)
                        {
                            thisnode.ImageKey = "file1.png";
                            btn_SetStartEnt.BackColor = Color_Default;//按钮背景色
                            dgv_Result.DataSource = null;
                        }
                        else
                        {
                            thisnode.ImageKey = "file2.png";
                            btn_SetStartEnt.BackColor = Color_Exitst;//按钮背景色
                            // The one-row table holds a label, a position text and a hidden
                            // DBResult object that dgv_Result_CellDoubleClick reads to locate the
                            // point.
                            var dt = new DataTable();
                            dt.Columns.Add("查找结果");
                            dt.Columns.Add("位置");
                            dt.Columns.Add("DBResult", typeof(object));
                            var row = dt.NewRow();
                            row[0] = "起点";
                            // The centre coordinates are joined with commas, and a trailing zero
                            // coordinate is dropped; for example, 12.5, 30.5, 0 becomes
                            // "12.5,30.5".
                            row[1] = StaticHelper.PointText((startpoint as SearchObject).CenterPt);
                            row[2] = startpoint;
                            dt.Rows.Add(row);
                            dgv_Result.DataSource = dt;
                            if (dgv_Result.Columns.Contains("DBResult")) dgv_Result.Columns["DBResult"].Visible = false;
                        }
                        //获取字典中即将要的数据
                        var getvalue = tables.FirstOrDefault(c => c.Key.ID.ToString() == thiselectricalbasicmodel.ID);
                        // When the ID is missing, FirstOrDefault returns a default pair whose Key
                        // is null, and that null Key selects the first-load path.
                        var dbsources = getvalue.Value;
                        // First load: query the stored circuits, rebuild the columns, fill the
                        // rows and add the models to the cache.
                        if (getvalue.Key == null)
                        {
                            //将之前存在的数据放进去
                            var sql = BllInstance.Electricalbll.GetList(new[] { thiselectricalbasicmodel.ID });
                            //将表格初始设置搞好
                            if (dgv_data.Rows.Count > 0) dgv_data.Rows.Clear();
                            // Columns are rebuilt only on this path; the cached path below reuses
                            // the columns built here.
                            if (dgv_data.Columns.Count > 0) dgv_data.Columns.Clear();
                            var columns = new List<DataGridViewColumn>();
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "回路", HeaderText = "回路", ValueType = typeof(string) });
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "名称", HeaderText = "名称", ValueType = typeof(string) });
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "导管规格", HeaderText = "导管规格", ValueType = typeof(string) });
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "末端负荷", HeaderText = "末端负荷", ValueType = typeof(string) });
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "计算式", HeaderText = "计算式", ValueType = typeof(string) });
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "倍数", HeaderText = "倍数", ValueType = typeof(string) });
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "标注", HeaderText = "标注", ValueType = typeof(Sign) });
                            // The hidden model column carries each row's ElectricalModel object,
                            // so rows stay linked to their data.
                            columns.Add(new DataGridViewTextBoxColumn() { Name = "model", HeaderText = "model", ValueType = typeof(ElectricalModel) });
                            foreach (var col in columns) dgv_data.Columns.Add(col);//选项卡初始化
                            foreach (var ent in sql)
                            {
                                // The argument order must match the column order added above.
                                dgv_data.Rows.Add(ent.loop, ent.ExtName, ent.specifications, ent.endload, ent.ExtCalc, ent.Multiple, ent.sign, ent);
                            }
                            // Adds twenty blank rows below the loaded circuits for new entries. It
                            // also guarantees that row 0 exists when the name cell is selected
                            // further down.
                            dgv_data.Rows.Add(20);//调整格式
                            //根据得出的值去整理出需要的数据
                            var modellist = new List<ElectricalModel>();
                            // The blank rows have no model value and are skipped, so the cached
                            // array holds only the circuits that were loaded.
                            foreach (DataGridViewRow row in dgv_data.Rows)
                            {
                                var value = row.Cells["model"].Value;
                                if (value != null)
                                    modellist.Add(value as ElectricalModel);
                            }
                            // The array is a snapshot of the rows as loaded; later visits to this
                            // box redraw from it instead of querying again.
                            tables.Add(thiselectricalbasicmodel, modellist.ToArray());
                        }
                        //已经存储的数据，无需分析，直接呈现即可
                        else
                        {
                            // Only the rows are cleared; the columns from the first load stay.
                            dgv_data.Rows.Clear();
                            foreach (var model in dbsources)
                            {
                                dgv_data.Rows.Add(
                                    model.loop, model.ExtName,
                                    model.specifications,
                                    model.endload,
                                    model.ExtCalc,
                                    model.Multiple,
                                    model.sign,
                                    model);
                            }
                            dgv_data.Rows.Add(20);//调整格式
                        }
                        foreach (DataGridViewColumn column in dgv_data.Columns)
                            column.SortMode = DataGridViewColumnSortMode.NotSortable;//禁止排序
                        if (dgv_data.Columns.Contains("model")) dgv_data.Columns["model"].Visible = false;//隐藏
                        //表格各式整理
                        for (var t = 0; t < dgv_data.RowCount; t++)
                        {
                            // Non-empty formulas are passed with their row index to CheckedCalc;
                            // empty or DBNull cells get the default colour instead.
                            var ValueCol = dgv_data.Rows[t].Cells["计算式"].Value;
                            if (ValueCol != null && ValueCol != DBNull.Value && !string.IsNullOrEmpty(ValueCol.ToString()))
                                CheckedCalc(ValueCol.ToString(), t);
                            else dgv_data.Rows[t].Cells["计算式"].Style.BackColor = Color_Default;
                            // The 标注 column is always painted gray.
                            dgv_data.Rows[t].Cells["标注"].Style.BackColor = Color.Gray;
                        }
                        if (dgv_data.Columns.Contains("回路")) dgv_data.Columns["回路"].Width = 40;
                        if (dgv_data.Columns.Contains("名称"))
                        {
                            dgv_data.Columns["名称"].Width = 160;
                            // Selects the first row's name cell and focuses the grid so typing can
                            // start at once.
                            dgv_data.Rows[0].Cells["名称"].Selected = true;
                            dgv_data.CurrentCell = dgv_data.Rows[0].Cells["名称"];
                            dgv_data.Focus();
                        }
                        if (dgv_data.Columns.Contains("导管规格")) dgv_data.Columns["导管规格"].Width = 70;
                        if (dgv_data.Columns.Contains("末端负荷")) dgv_data.Columns["末端负荷"].Width = 70;
                        if (dgv_data.Columns.Contains("计算式")) dgv_data.Columns["计算式"].Width = 230;
                        if (dgv_data.Columns.Contains("倍数")) dgv_data.Columns["倍数"].Width = 40;
                        if (dgv_data.Columns.Contains("标注")) dgv_data.Columns["标注"].Width = 40;
                    }
                    else throw new TypeAccessException(string.Format("未知类型{0}", lastnode.Tag.GetType().ToString()));
                    // Saved so that the next Enter can reset this node's icon.
                    lastnode = thisnode;
                    // Division nodes never replace the selected distribution box node.
                    if (thisnode.Tag is ElectricalBasicModel) selectedpowerdistributionboxnode = thisnode;
                    break;
            }
        }

        private ToolTip tx_SearchToolTip;
        /// <summary>
        /// 搜索框悬浮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tx_Search_MouseHover(object sender, EventArgs e)
        {//搜索框悬浮搜索条件
            if (tx_Search.Text.Trim().Length > 0)
            {
                // Estimates the text width at 5 pixels per character; for example, 40 characters
                // give 200, which exceeds a 150-pixel box, so a tooltip is set.
                var arg = tx_Search.Text.Length * 5;
                var con = arg > tx_Search.Width;
                if (con)
                {
                    // One ToolTip is created on the first qualifying hover and reused.
                    if (tx_SearchToolTip == null) tx_SearchToolTip = new ToolTip();
                    var tip = tx_SearchToolTip;
                    tip.AutoPopDelay = 5000;
                    tip.InitialDelay = 1000;
                    tip.ReshowDelay = 500;
                    tip.ShowAlways = true;
                    tip.SetToolTip(tx_Search, tx_Search.Text);
                }
            }
        }

        /// <summary>
        /// 统一刷新按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                if (DBFunction.app != null)
                {
                    // The trailing space ends the command on the AutoCAD command line, in the same
                    // way as pressing Enter.
                    DBFunction.app.ActiveDocument.SendCommand("HandleData ");
                }
            }
            catch (Exception ex)
            {
                // Any failure in sending is caught here and is not shown to the user.
                ex.Data.Remove(ex.Data.Count - 1);
            }
        }

        /// <summary>
        /// 选中一堆相同的图标，暂时用不到
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_PickSame_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 设置起点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SetStartEnt_Click(object sender, EventArgs e)
        {
            // The command mode is set before the node checks, so it changes even when no box is
            // selected.
            SetCADCommandkey(enum_CADCommandKey.CLICKSTARTPOINT);
            if (thisnode == null) return;
            var value = thisnode.Tag as ElectricalBasicModel;
            if (value == null) return;
            var haslocation = value.startpoint.DBToObject() as SearchObject;
            // The user is asked only when a stored handle exists and its first handle still
            // resolves to an object in the drawing.
            if (haslocation?.handles?.Count > 0)
            {
                try
                {
                    //注意：当起点为null时
                    AcadEntity access = DBFunction.app.ActiveDocument.HandleToObject(haslocation.handles[0]);
                    if (access != null)
                        if (NoticeBox.ShowBox("提示", "该数据已经设置起点，\n是否重新设置？", MessageBoxButtons.YesNo) != DialogResult.Yes)
                            return;
                }
                catch (Exception ex)
                {
                    // If resolving the handle throws, the code falls through and sets a new start
                    // point without asking.
                    ex.Data.Remove(ex.Data.Count - 1);
                }
            }
            // Starts the GetStartPoint command; the GetStartPoint method passed in receives its
            // result.
            DBFunction.func_SendCommand(GetStartPoint, "GetStartPoint", this, true, true);
        }

        /// <summary>
        /// 设置终点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SetEndEnt_Click(object sender, EventArgs e)
        {
            // Passing true marks the end-point mode; the line-endpoint button passes false to the
            // same method.
            SetEndEnt(true);
        }

        /// <summary>
        /// 配置线端点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_GetLineEnt_Click(object sender, EventArgs e)
        {//设置始端端点
            SetEndEnt(false);
        }

        /// <summary>
        /// 双击查询的结果对其进行定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Result_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row or column index of -1 means a header was clicked, and those clicks are
            // ignored.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                //取出值
                var source = dgv_Result.DataSource as DataTable;
                if (source != null)
                {
                    // A DBResult cell holds either a drawing entity or a SearchObject, so both
                    // casts are tried and at most one succeeds.
                    var doentity = source.Rows[e.RowIndex]["DBResult"] as AcadEntity;
                    var SearchObject = source.Rows[e.RowIndex]["DBResult"] as SearchObject;
                    SearchObject locationobject = null;
                    // The current box's start point is fetched so that it can be shown together
                    // with a found entity.
                    if (thisnode.Tag is ElectricalBasicModel) locationobject = thisnode == null ? null : (thisnode.Tag as ElectricalBasicModel).startpoint.DBToObject() as SearchObject;
                    switch (doentity)
                    {
                        case null:
                            if (SearchObject != null)
                            {
                                if (SearchObject.handles != null)
                                {
                                    // A SearchObject result, such as the start-point row, is
                                    // located by all of its own handles.
                                    DBFunction.func_Location(SearchObject.handles);
                                    dgv_Result.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.FromArgb(255, 55, 149, 90);//指定了特定行颜色
                                }
                            }
                            break;
                        default:
                            var list = new List<string>();
                            // For an entity, the start-point handles come first and the entity's
                            // handle is added after them, so both are located together.
                            if (locationobject != null) list.AddRange(locationobject.handles);//加上起点
                            try
                            {
                                list.Add(doentity.Handle);//加上获取的信息
                            }
                            catch (Exception ex)
                            {
                                // If reading the entity's handle fails, the failure is logged as a
                                // warning and only the start point is located.
                                StaticHelper.WriteLog(ex, null, EventLogEntryType.Warning);
                            }
                            DBFunction.func_Location(list);
                            // The green row colour marks results that have already been located.
                            dgv_Result.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.FromArgb(255, 55, 149, 90);//指定了特定行颜色
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 设置行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Result_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var view = (DataGridView)sender;
            // The brush is disposed in the finally block even if drawing throws.
            var brush = new System.Drawing.SolidBrush(view.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                var graph = e.Graphics;
                // Draws the 1-based row number in the row header and shifts it left 3 pixels for
                // each extra digit; for example, row 9 is drawn at X+10, row 10 at X+7 and row 100
                // at X+4.
                graph.DrawString(
                    Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture),
                    (e.InheritedRowStyle.Font ?? view.Font),
                    brush,
                    e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3,
                    e.RowBounds.Location.Y + 5);
            }
            finally { if (brush != null) brush.Dispose(); }
        }

        /// <summary>
        /// 当数据改变的时候赋值模型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void valueChange(object sender, EventArgs e)
        {
            var value = thisnode?.Tag ?? null;
            if (value != null)
            {
                var model = thisnode.Tag as ElectricalBasicModel;
                // Non-box tags, such as division strings, are ignored.
                if (model != null)
                {
                    // Leading and trailing dots are stripped, so "2." is stored as "2".
                    model.Multiple = txt_Multiple.Text.Trim('.');
                    model.Multiplelocation = txt_Multiple.Tag.DBToString();
                    model.layerHeight = tx_Height.Text.Trim();
                    model.Retain = tx_PreData.Text.Trim();
                    // The same values are copied onto the cached key with the same ID, so that
                    // cache entry carries the edits even if it is a different instance.
                    var firstdb = tables.FirstOrDefault(c => c.Key.ID == model.ID);
                    if (firstdb.Key != null)
                    {
                        firstdb.Key.Multiple = model.Multiple;
                        firstdb.Key.layerHeight = model.layerHeight;
                        firstdb.Key.Retain = model.Retain;
                    }
                    // The red save button signals edits that have not yet been saved.
                    bt_Save.BackColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// 倍数工具箱
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Multiple_KeyDown(object sender, KeyEventArgs e)
        {
            // F1, F2 and F6 trigger the matching multiplier menu items' Click handlers; other keys
            // are left to the text box.
            switch (e.KeyCode)
            {
                case Keys.F1:
                    倍数量长度F1ToolStripMenuItem.PerformClick();
                    break;
                case Keys.F2:
                    倍数点个数F2ToolStripMenuItem.PerformClick();
                    break;
                case Keys.F6:
                    倍数工具箱F6ToolStripMenuItem.PerformClick();
                    break;
            }
        }
        #endregion
    }
}
