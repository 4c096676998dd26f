/*
 * Turns summary-style grid rows into DataTables for spreadsheet export, and handles the
 * context-menu commands that move from a selected grid row to matching rows in other tabs or hand
 * it on for drawing location. The jump handlers to the calculation and subsystem tabs share one
 * path: ids from the current grid, owning system IDs merged from five bll lookups, de-duplicated,
 * a chooser dialog when several remain, tree node selection, tab switch, LoadNode, then row
 * selection. GetRowindexsByID finds rows in a DataTable-bound grid by comparing the row's "model"
 * object against an id, with the field used depending on the exact model type.
 */
using CADLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace ALRELIN._0._1
{
    using System.Data.SqlClient;
    using System.Data.SQLite;
    using Point = System.Drawing.Point;
    using MouseKeyboardActivityMonitor;
    using MouseKeyboardActivityMonitor.WinApi;
    using Calculator;
    using EnumCollection;

    public partial class DefineForm : UserControl
    {
        #region 导出Excel

        /// <summary>
        /// Reads the rows bound to dgv_未计部分汇总表 when that source is a
        /// BindingList&lt;SummaryModel&gt;, and otherwise loads a new list from Summarybll so the
        /// export still has data. The row order follows the binding list. dr[0] to dr[4] are
        /// positional and must stay in the same order as the five Columns.Add calls.
        /// </summary>
        private DataTable GetNotsummaryExcelData()
        {
            BindingList<SummaryModel> bindList = null;
            if (dgv_未计部分汇总表.DataSource != null)
            {
                // `as` gives null for any other source type, which also leads to the Summarybll
                // fallback below.
                bindList = dgv_未计部分汇总表.DataSource as BindingList<SummaryModel>;
            }
            if (bindList == null)
            {
                bindList = new BindingList<SummaryModel>(BllInstance.Summarybll.GetList());
            }
            DataTable dt = new DataTable();
            dt.TableName = "未计部分汇总";
            dt.Columns.Add("工程名称");
            dt.Columns.Add("汇总工程量");
            dt.Columns.Add("单价");
            dt.Columns.Add("备注");
            dt.Columns.Add("展示信息");
            foreach (var item in bindList)
            {
                DataRow dr = dt.NewRow();
                dr[0] = item.summaryname;
                dr[1] = item.summaryquantity;
                dr[2] = item.price;
                dr[3] = item.remark;
                dr[4] = item.showmsg;
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Builds one table per grid, in the fixed order 分标段1, 2, 3, then 分标段汇总表. A grid with no
        /// data source is skipped, so the array can hold fewer than four tables, and its positions
        /// do not map to grids. For example, if only dgv_分标段1 and dgv_分标段汇总表 are bound, the result
        /// has length 2 and index 1 is the 汇总表 table.
        /// </summary>
        private DataTable[] GetSubsectionExcelData()
        {
            List<DataTable> dtList = new List<DataTable>();
            DataGridView[] tables = new DataGridView[] { dgv_分标段1, dgv_分标段2, dgv_分标段3, dgv_分标段汇总表 };
            for (int i = 0; i < tables.Length; i++)
            {
                DataGridView dgv = tables[i];
                if (dgv.DataSource == null) continue;
                BindingList<SummaryModel> bindList = dgv.DataSource as BindingList<SummaryModel>;
                // Each table takes its name from the Text of the grid's parent control, so the
                // names come from the UI captions.
                DataTable dt = new DataTable() { TableName = dgv.Parent.Text };
                dt.Columns.Add("工程名称");
                dt.Columns.Add("汇总工程量");
                dt.Columns.Add("单价");
                dt.Columns.Add("备注");
                dt.Columns.Add("展示信息");
                foreach (var item in bindList)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = item.summaryname;
                    dr[1] = item.summaryquantity;
                    dr[2] = item.price;
                    dr[3] = item.remark;
                    dr[4] = item.showmsg;
                    dt.Rows.Add(dr);
                }
                dtList.Add(dt);
            }
            return dtList.ToArray();
        }
        #endregion


        /// <summary>
        /// If no node is selected, or the root itself is selected (no Parent), the first child of
        /// the first root is checked, selected and highlighted yellow before Location2CAD runs. If
        /// the root has no children, nothing happens. The yellow back colour is not cleared here.
        /// </summary>
        private void 对账分析表定位到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null || treeView1.SelectedNode.Parent == null)
            {
                if (treeView1.Nodes[0].Nodes.Count == 0)
                    return;
                treeView1.Nodes[0].Nodes[0].Checked = true;
                treeView1.SelectedNode = treeView1.Nodes[0].Nodes[0];
                treeView1.SelectedNode.BackColor = Color.Yellow;
            }
            Location2CAD(dgv_对账分析表);
        }

        /// <summary>
        /// A non-empty selection always ends at the return, even when GetIDByobjs yields null. The
        /// notice shows only when nothing is selected. The model goes out on the messenger with the
        /// token "GoToLocation".
        /// </summary>
        private void 转到小表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dgv = GetSelectDGV();
            var objs = GetSelectedRow(dgv);
            if (objs != null && objs.Length > 0)
            {
                BaseModel model = GetIDByobjs(objs);
                if (model != null)
                {
                    messenger.Send<Message<object>>(new Message<object>(model), "GoToLocation");
                }
                return;
            }
            NoticeBox.ShowBox("请选择有效数据！");
        }

        /// <summary>
        /// ids starts empty and is filled by GetIDByobjs from the current grid. It is then used
        /// twice: to look up system IDs, and later to find rows in dgv_计算式表.
        /// </summary>
        private void 转到计算式表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dgv = GetSelectDGV();
            var objs = GetSelectedRow(dgv);
            List<string> ids = new List<string>();
            //获取小表数据
            GetIDByobjs(dgv, ids);
            //根据小表数据获取汇总数据的IDs
            List<string> systemids = GetSystemIDs(ids);
            List<string> systemids2 = new List<string>();
            //去重
            foreach (var item in systemids)
            {
                if (!systemids2.Contains(item)) systemids2.Add(item);
            }

            // With no IDs, systemid is null: no tree node matches and the current selection stays.
            // With one ID, it is used directly. With two or more, for example [S1, S2], the user
            // picks one, and cancelling returns before any tab or selection change.
            string systemid = systemids2.FirstOrDefault();
            if (systemids2.Count > 1)
            {
                //弹出选择窗口
                Frm_ChooseJumpToSystem frm = new Frm_ChooseJumpToSystem(systemids2.ToArray());
                if (frm.ShowDialog() != DialogResult.OK) return;
                systemid = frm.systemid;
            }
            // Scans only the children of the first root node. If several children have a matching
            // SystemModel.ID, the last one stays selected.
            foreach (var node in treeView1.Nodes[0].Nodes)
            {
                TreeNode tNode = node as TreeNode;
                SystemModel model = tNode.Tag as SystemModel;
                if (model.ID == systemid) treeView1.SelectedNode = tNode;
            }
            // The order is: tree node selected, tab switched, LoadNode called, then row indexes
            // looked up in dgv_计算式表. The row lookup runs against whatever the grid holds after
            // LoadNode.
            tabControl1.SelectedIndex = 0;
            LoadNode();
            List<int> rowindexs = GetRowindexsByDatasourceIDs(ids, dgv_计算式表);
            SelectRowindexs(dgv_计算式表, rowindexs);
        }

        /// <summary>
        /// Follows the same sequence as the calculation-table jump, but switches to tab 1 and
        /// selects rows in dgv_分系统明细表.
        /// </summary>
        private void 转到分系统表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dgv = GetSelectDGV();
            var objs = GetSelectedRow(dgv);
            List<string> systemids = new List<string>();
            List<string> systemids2 = new List<string>();
            List<string> ids = new List<string>();
            //获取小表数据
            GetIDByobjs(dgv, ids);
            //根据小表数据获取汇总数据的IDs
            systemids = GetSystemIDs(ids);
            systemids2 = new List<string>();
            //去重
            foreach (var item in systemids)
            {
                if (!systemids2.Contains(item)) systemids2.Add(item);
            }

            string systemid = systemids2.FirstOrDefault();
            if (systemids2.Count > 1)
            {
                //弹出选择窗口
                Frm_ChooseJumpToSystem frm = new Frm_ChooseJumpToSystem(systemids2.ToArray());
                if (frm.ShowDialog() != DialogResult.OK) return;
                systemid = frm.systemid;
            }
            foreach (var node in treeView1.Nodes[0].Nodes)
            {
                TreeNode tNode = node as TreeNode;
                SystemModel model = tNode.Tag as SystemModel;
                if (model.ID == systemid) treeView1.SelectedNode = tNode;
            }
            tabControl1.SelectedIndex = 1;
            LoadNode();
            List<int> rowindexs = GetRowindexsByDatasourceIDs(ids, dgv_分系统明细表);
            SelectRowindexs(dgv_分系统明细表, rowindexs);
        }

        /// <summary>
        /// No system choice is made here. The summary grid is rebuilt with RefreshSum only when it
        /// has no data source, so an existing summary is reused as is. A null selection returns
        /// before the tab switch.
        /// </summary>
        private void 转到汇总表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dgv = GetSelectDGV();
            List<string> ids = new List<string>();
            GetIDByobjs(dgv, ids);
            var objs = GetSelectedRow(dgv);

            if (objs == null)
                return;
            if (dgv_汇总表.DataSource == null)
            {
                RefreshSum();
            }
            tabControl1.SelectedIndex = 2;
            List<int> rowindexs = GetRowindexsByDatasourceIDs(ids, dgv_汇总表);
            SelectRowindexs(dgv_汇总表, rowindexs);
        }

        #region 缓存操作
        
        /// <summary>
        /// Asks the water, electrical-basic, electrical, weak-current and lamps bll in that order
        /// for the system IDs of ids, and merges them without duplicates. For example, water [S1]
        /// and electrical [S1, S2] give [S1, S2].
        /// </summary>
        private List<string> GetSystemIDs(List<string> ids)
        {
            List<string> results = new List<string>();
            List<string> water = BllInstance.Waterbll.GetSystemIDs(ids.ToArray());
            List<string> eleBasic = BllInstance.Electricalbasicbll.GetSystemIDs(ids.ToArray());
            List<string> ele = BllInstance.Electricalbll.GetSystemIDs(ids.ToArray());
            List<string> weak = BllInstance.Weakcurrentbll.GetSystemIDs(ids.ToArray());
            List<string> lamps = BllInstance.Lampsbll.GetSystemIDs(ids.ToArray());
            var list = new List<string>[] { water, eleBasic, ele, weak, lamps };
            foreach (var itm in list)
            {
                foreach (var item in itm)
                {
                    if (!results.Contains(item)) results.Add(item);
                }
            }
            return results;
        }

        /// <summary>
        /// 根据ID获取配置了ID的行索引
        /// </summary>
        /// <param name="dgv">数据表</param>
        /// <param name="id">行主键ID</param>
        /// <returns>返回匹配的行索引</returns>
        private List<int> GetRowindexsByID(DataGridView dgv, string id)
        {
            // Only a DataTable source is searched. Any other source type reaches default and
            // returns an empty list.
            var dataSource = dgv.DataSource;
            List<int> indexs = new List<int>();
            switch (dataSource.GetType().ToString())
            {
                case "System.Data.DataTable":
                    var dt = dataSource as DataTable;
                    System.Collections.IEnumerator records = dt.Rows.GetEnumerator();
                    while (records.MoveNext())
                    {
                        DataRow dr = (DataRow)records.Current;
                        // A row is examined only when the table has a "model" column. Otherwise
                        // the result stays empty.
                        if (dt.Columns.Contains("model"))
                        {
                            // dataSource is reused to hold each row's model object, and its type
                            // picks the comparison below. The checks use exact types, so
                            // subclasses do not match.
                            dataSource = dr["model"];
                            // The index is the row's position in dt.Rows, the table's own order.
                            int index = dt.Rows.IndexOf(dr);
                            // A plain WaterModel only writes a console trace and never adds an
                            // index. WaterViewModel rows are matched on ProjectID.
                            if (dataSource.GetType() == typeof(WaterModel))
                            {
                                Console.WriteLine("GetRowindexsByID-WaterModel");
                            }
                            else if (dataSource.GetType() == typeof(WaterModel.WaterViewModel))
                            {
                                WaterModel.WaterViewModel model = dataSource as WaterModel.WaterViewModel;
                                if (model.ProjectID == id)
                                    indexs.Add(index);
                            }
                            else if (dataSource.GetType() == typeof(ProjectModel))
                            {
                                ProjectModel model = dataSource as ProjectModel;
                                if (model.ID == id)
                                    indexs.Add(index);
                            }
                            else if (dataSource.GetType() == typeof(WeakCurrentModel))
                            {
                                WeakCurrentModel model = dataSource as WeakCurrentModel;
                                // Weak-current rows match on basicid rather than on an ID field.
                                if (model.basicid == id)
                                    indexs.Add(index);
                            }
                            else if (dataSource.GetType() == typeof(SystemModel))
                            {
                                SystemModel model = dataSource as SystemModel;
                                if (model.ID == id)
                                    indexs.Add(index);
                            }
                            else if (dataSource.GetType() == typeof(List<TextureModel>))
                            {
                                List<TextureModel> models = dataSource as List<TextureModel>;
                                // The same index is added once for every texture in the list whose
                                // ID matches, so it can appear more than once.
                                foreach (var model in models)
                                {
                                    if (model.ID == id) indexs.Add(index);
                                }
                            }
                            else if (dataSource.GetType() == typeof(LampsModel))
                            {
                                LampsModel model = dataSource as LampsModel;
                                // Lamps rows match either their own ID or their SystemID, so a
                                // system id selects every lamp row of that system.
                                if (model.ID == id || model.SystemID == id) indexs.Add(index);
                            }
                            else if (dataSource.GetType() == typeof(ElectricalModel))
                            {
                                ElectricalModel model = dataSource as ElectricalModel;
                                // Electrical rows match on TextureID.
                                if (model.TextureID == id)
                                    indexs.Add(index);
                            }
                        }
                    }
                    break;
                default:
                        break;
            }
            return indexs;
        }
        #endregion

        private void FormParentBringToFront()
        {
            // Reaches the hosting FormParent three levels up the Parent chain.
            FormParent frm = this.Parent.Parent.Parent as FormParent;
            switch (frm.WindowState)
            {
                case FormWindowState.Normal:
                case FormWindowState.Maximized:
                    break;
                // Only a window in a state other than Normal or Maximized, that is Minimized, is
                // restored to Normal. A maximized window keeps its size.
                default:
                    frm.WindowState = FormWindowState.Normal;
                    break;
            }
            frm.BringToFront();
        }
    }
}
