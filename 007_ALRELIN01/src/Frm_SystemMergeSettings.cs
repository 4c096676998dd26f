/*
 * Lets the user combine and separate systems listed in grids on tab pages, and builds a table for
 * comparing and confirming work quantities. The merge and split buttons take the grid on the
 * current tab and rework its BindingList<Model> rows in place. Merging folds every selected row
 * into the lowest one; splitting replaces each selected row with one row per ID, looking the names
 * up in allsystemlist. Only the 显示名称 column can be edited. Its value before the edit is kept in
 * thismergename, and other rows that already hold the newly typed name receive that old value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 系统合并设置
    /// </summary>
    public partial class Frm_SystemMergeSettings : Form
    {
        /// <summary>
        /// 这次编辑时的名字（每次都可能编辑）
        /// </summary>
        private string thismergename;
        /// <summary>
        /// 系统名字列表
        /// </summary>
        private List<string> dgvnames;
        /// <summary>
        /// 所有系统列表
        /// </summary>
        private List<SystemModel> allsystemlist;

        private IContainer components;
        private Panel panel1;
        /// <summary>
        /// The merge and split handlers expect the first control on each tab page to be the grid
        /// they act on.
        /// </summary>
        private TabControl tabControl1;
        private Button bt_Save;
        private Button bt_merge;
        private Button bt_split;

        public Frm_SystemMergeSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 合并系统
        /// </summary>
        private void MergeSystem(DataGridView dgv)
        {
            // Several selected cells in one row count once, so selecting three cells across rows 2
            // and 4 yields [2, 4]; fewer than two distinct rows stops with a notice.
            var selectSystemRowIndexslist = new List<int>();
            foreach (var item in dgv.SelectedCells)
            {
                var item2 = item as DataGridViewCell;
                if (!selectSystemRowIndexslist.Contains(item2.RowIndex)) selectSystemRowIndexslist.Add(item2.RowIndex);//一行仅计算一次
            }
            if (selectSystemRowIndexslist.Count <= 1) { NoticeBox.ShowBox("请选择多个系统进行合并！"); return; }
            BindingList<Model> da = dgv.DataSource as BindingList<Model>;//用于dgv的数据集合
            // The lowest selected row survives and takes in the ID and name lists of every
            // selected row.
            var minrow = da[selectSystemRowIndexslist.Min()];//选中的最小行的数据
            foreach (int rowindex in selectSystemRowIndexslist)
            {
                var m = da[rowindex];
                minrow.Merge(m.idlist, m.namelist);
            }
            //把选择的除第一行的数据全部删除
            foreach (int rowindex in (from predicate in selectSystemRowIndexslist orderby predicate descending select predicate))
            {
                // Rows are removed from the highest index down so that a removal never shifts a
                // row still waiting to be removed; for selected rows 2, 5, 3 it removes 5, then 3,
                // and keeps 2.
                if (rowindex != selectSystemRowIndexslist.Min()) da.RemoveAt(rowindex);
            }
        }
        /// <summary>
        /// 拆分系统
        /// </summary>
        private void SplitSystem(DataGridView dgv)
        {
            var selectSystemRowIndexslist = new List<int>();
            foreach (var item in dgv.SelectedCells)
            {
                var item2 = item as DataGridViewCell;
                if (!selectSystemRowIndexslist.Contains(item2.RowIndex)) selectSystemRowIndexslist.Add(item2.RowIndex);
            }
            BindingList<Model> da = dgv.DataSource as BindingList<Model>;//用于dgv的数据集合
            // Rows are expanded bottom-up because inserting below a row shifts only later indexes,
            // which keeps the lower selected indexes valid.
            selectSystemRowIndexslist = (from predicate in selectSystemRowIndexslist orderby predicate descending select predicate).ToList();
            foreach (int rownum in (from predicate in selectSystemRowIndexslist orderby predicate descending select predicate))
            {
                var t = da[rownum];
                foreach (var id in t.idlist)
                {
                    // Each new row's name comes from the allsystemlist entry with that ID, not
                    // from the merged row's namelist.
                    var systemname = allsystemlist.FirstOrDefault(predicate => predicate.ID == id).name;
                    Model newm = new Model(id, systemname);
                    // Each ID goes directly below the original row, so later IDs push earlier ones
                    // down: a row holding IDs a, b, c becomes c, b, a once the original is
                    // removed.
                    if (rownum == da.Count - 1) da.Add(newm);
                    else da.Insert(rownum + 1, newm);
                }
                da.Remove(t);
            }
            dgv.Refresh();
        }

        #region dgv设置

        /// <summary>
        /// 显示行号及编辑列数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;//datagridview
            SetDataGridViewRowXh(e, dgv);
        }
        //行号及编辑列数据
        void SetDataGridViewRowXh(DataGridViewRowPostPaintEventArgs e, DataGridView dataGridView)
        {
            SolidBrush b = new SolidBrush(dataGridView.RowHeadersDefaultCellStyle.ForeColor);//用于显示的画笔
            // Row numbers start at 1, so RowIndex 0 is drawn as "1", placed 3 px right of and 4 px
            // below the row's top-left corner.
            int xh = e.RowIndex + 1;//行号赋值
            //添加行号
            e.Graphics.DrawString(xh.ToString(System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dataGridView.Font), b, e.RowBounds.Location.X + 3, e.RowBounds.Location.Y + 4);
        }
        #endregion

        /// <summary>
        /// 编辑单元格开始，设置thismergename 
        /// </summary>
        private void dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;//datagridview
            var dt = dgv.DataSource as DataTable;
            DataColumnCollection columns = dt.Columns;
            // Every column except 显示名称 is made read-only by cancelling the edit before it starts.
            if (columns[e.ColumnIndex].ColumnName != "显示名称")
            {
                e.Cancel = true;
                return;
            }
            // An empty cell is stored as an empty string, so the end-edit handler never reads a
            // null name.
            thismergename = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null ? string.Empty : dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }
        /// <summary>
        /// 编辑单元格结束，更新同名的系统
        /// </summary>
        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)//编辑单元格之后，更新同名的系统
        {
            DataGridView dgv = sender as DataGridView;//datagridview
            DataTable dt = dgv.DataSource as DataTable;//用于dgv的数据集合
                                                       //找到要更新的系统
            var updatersult = dt.AsEnumerable().Where(predicate => predicate["显示名称"] != null && !string.IsNullOrEmpty(predicate["显示名称"].ToString()) && predicate["显示名称"].ToString().Trim() == dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());//获取可达列表
            foreach (var item in updatersult)
            {
                // Compares the grid row index with the DataTable row position, which relies on
                // both showing the rows in the same order.
                if (dt.Rows.IndexOf(item) == e.RowIndex) continue;//如果修改的系统，则跳过修改
                // Those rows take the name the edited row had before the edit: if row 0 changes
                // from "A" to "B" and row 3 already reads "B", row 3 becomes "A".
                item["显示名称"] = thismergename;//更改系统的显示名称
            }
        }
        /// <summary>
        /// One tab per system type, its grid listing the (merged) systems: the stored merges
        /// (dictionary 汇总/大系统合并: system type → {显示名称, 系统ID,…}) first, then every
        /// system no merge holds on its own row. 显示名称 can be edited in the grid.
        /// </summary>
        private void Frm_SystemMergeSettings_Load(object sender, EventArgs e)
        {
            allsystemlist = BllInstance.Systembll.GetSet();
            Dictionary<string, List<string[]>> merges = null;
            var dictionary = BllInstance.Dictionarybll.GetModel("汇总", "大系统合并");
            if (dictionary != null) merges = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, List<string[]>>;
            if (merges == null) merges = new Dictionary<string, List<string[]>>();
            foreach (var group in allsystemlist.GroupBy(predicate => predicate.systemtype))
            {
                var models = new BindingList<Model>();
                if (merges.ContainsKey(group.Key))
                {
                    foreach (var merge in merges[group.Key])
                    {
                        var model = new Model();
                        foreach (var id in merge[1].Split(','))
                        {
                            var system = group.FirstOrDefault(predicate => predicate.ID == id);
                            if (system != null) model.Merge(system.ID, system.name);
                        }
                        if (model.idlist.Count == 0) continue;
                        model.name = merge[0];
                        models.Add(model);
                    }
                }
                foreach (var system in group)
                    if (!models.Any(predicate => predicate.idlist.Contains(system.ID))) models.Add(new Model(system.ID, system.name));
                var dgv = new DataGridView();
                dgv.Dock = DockStyle.Fill;
                dgv.AllowUserToAddRows = false;
                dgv.AllowUserToDeleteRows = false;
                dgv.RowHeadersWidth = 50;
                dgv.RowPostPaint += dgv_RowPostPaint;
                dgv.DataBindingComplete += (o, args) =>
                {
                    dgv.Columns["name"].HeaderText = "显示名称";
                    dgv.Columns["ids"].HeaderText = "系统ID";
                    dgv.Columns["ids"].ReadOnly = true;
                };
                var page = new TabPage(group.Key);
                page.Controls.Add(dgv);
                tabControl1.TabPages.Add(page);
                dgv.DataSource = models;
            }
        }

        /// <summary>
        /// Stores every grid row that holds more than one system as {显示名称, ids} under its system
        /// type and closes with OK, so the summary is worked out again.
        /// </summary>
        private void bt_Save_Click(object sender, EventArgs e)
        {
            var merges = new Dictionary<string, List<string[]>>();
            foreach (TabPage page in tabControl1.TabPages)
            {
                var models = (page.Controls[0] as DataGridView).DataSource as BindingList<Model>;
                merges.Add(page.Text, models.Where(predicate => predicate.idlist.Count > 1).Select(predicate => new[] { predicate.name, predicate.ids }).ToList());
            }
            BllInstance.Dictionarybll.Save("汇总", "大系统合并", StaticHelper.BinarySerialize(merges), "大系统合并设置");
            DialogResult = DialogResult.OK;
            Close();
        }

        #region 编辑系统合并信息
        /// <summary>
        /// 获取init信息
        /// </summary>
        private DataTable GetExcelData()
        {
            List<SummaryModel> summarylist = BllInstance.Summarybll.GetList();
            // All eleven columns are added without a type, so they hold strings, and the indexes
            // used below must follow this Add order.
            DataTable dt = new DataTable();
            dt.Columns.Add("序号");
            dt.Columns.Add("工程名称");
            dt.Columns.Add("工程量");
            dt.Columns.Add("B单位序号");
            dt.Columns.Add("B单位工程名称");
            dt.Columns.Add("B单位工程量");
            dt.Columns.Add("差量");
            dt.Columns.Add("差量百分比");
            dt.Columns.Add("确认工程量");
            dt.Columns.Add("备注");
            dt.Columns.Add("展示信息");
            foreach (var item in summarylist)
            {
                DataRow newrow = dt.NewRow();
                // Cells are filled by position, so newrow[7] lands in 差量百分比 and newrow[10] in
                // 展示信息.
                newrow[0] = item.orderid;
                newrow[1] = item.summaryname;
                newrow[2] = item.summaryquantity;
                newrow[3] = item.reconciliationotherorderid;
                newrow[4] = item.reconciliationothername;
                newrow[5] = item.reconciliationothersquantity;
                newrow[6] = item.differencesquantity;
                newrow[7] = item.differencesquantitypercentage;
                newrow[8] = item.confirmationsquantity;
                newrow[9] = item.remark;
                newrow[10] = item.showmsg;
                dt.Rows.Add(newrow);
            }
            return dt;
        }
        #endregion

        #region 点击事件
        private void bt_merge_Click(object sender, EventArgs e)
        {
            // The selected tab's first control is taken as its grid; if that control is not a
            // DataGridView, the cast yields null.
            Control cs = tabControl1.SelectedTab.Controls[0];
            DataGridView dgv = cs as DataGridView;
            MergeSystem(dgv);
        }

        private void bt_split_Click(object sender, EventArgs e)
        {
            TabPage tp = tabControl1.SelectedTab;
            DataGridView dgv = tp.Controls[0] as DataGridView;
            SplitSystem(dgv);
        }

        #endregion

        /// <summary>
        /// panel1 is added after tabControl1, so it is docked first and takes the bottom 41 px,
        /// while the tab control fills the remaining 365 px of the 406 px client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.bt_Save = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.bt_merge = new System.Windows.Forms.Button();
            this.bt_split = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bt_split);
            this.panel1.Controls.Add(this.bt_merge);
            this.panel1.Controls.Add(this.bt_Save);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 365);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(645, 41);
            this.panel1.TabIndex = 1;
            // 
            // bt_Save
            // 
            this.bt_Save.Location = new System.Drawing.Point(59, 5);
            this.bt_Save.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Size = new System.Drawing.Size(84, 25);
            this.bt_Save.TabIndex = 0;
            this.bt_Save.Text = "保存并关闭";
            this.bt_Save.UseVisualStyleBackColor = true;
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(645, 365);
            this.tabControl1.TabIndex = 2;
            // 
            // bt_merge
            // 
            this.bt_merge.Location = new System.Drawing.Point(147, 6);
            this.bt_merge.Margin = new System.Windows.Forms.Padding(2);
            this.bt_merge.Name = "bt_merge";
            this.bt_merge.Size = new System.Drawing.Size(84, 25);
            this.bt_merge.TabIndex = 1;
            this.bt_merge.Text = "合并系统";
            this.bt_merge.UseVisualStyleBackColor = true;
            this.bt_merge.Click += new System.EventHandler(this.bt_merge_Click);
            // 
            // bt_split
            // 
            this.bt_split.Location = new System.Drawing.Point(235, 6);
            this.bt_split.Margin = new System.Windows.Forms.Padding(2);
            this.bt_split.Name = "bt_split";
            this.bt_split.Size = new System.Drawing.Size(121, 25);
            this.bt_split.TabIndex = 2;
            this.bt_split.Text = "还原合并的系统";
            this.bt_split.UseVisualStyleBackColor = true;
            this.bt_split.Click += new System.EventHandler(this.bt_split_Click);
            // 
            // Frm_SystemMergeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 406);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "Frm_SystemMergeSettings";
            this.Text = "系统合并设置";
            this.Load += new System.EventHandler(this.Frm_SystemMergeSettings_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region 导出excel类
        partial class Model
        {
            /// <summary>
            /// 系统名字数组
            /// </summary>
            public List<string> namelist;
            /// <summary>
            /// 显示和计算范围一致的名字
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 计算：用于显示系统范围的id
            /// </summary>
            public string ids { get; set; }
            /// <summary>
            /// 系统id数组
            /// </summary>
            public List<string> idlist { get; set; }

            /// <summary>
            /// Both lists start empty, so Merge can add to them without a null check.
            /// </summary>
            public Model()
            {
                namelist = new List<string>();
                idlist = new List<string>();
            }

            public Model(string id, string name) : this()
            {
                Merge(id, name);
            }

            public void Merge(List<string> ids, List<string> names)
            {
                // Two systems of one name keep one name, so names can be shorter than ids.
                for (int i = 0; i < ids.Count; i++) Merge(ids[i], names[Math.Min(i, names.Count - 1)]);
            }

            public void Merge(string id, string name)
            {
                // Duplicate names and IDs are ignored, and then both joined strings are rebuilt
                // from the whole lists: merging ("2", "B") into namelist [A] and idlist [1] gives
                // name "A,B" and ids "1,2".
                if (!namelist.Contains(name)) namelist.Add(name);
                if (!idlist.Contains(id)) idlist.Add(id);
                this.name = string.Join(",", namelist);
                ids = string.Join(",", idlist);
            }
        }
        #endregion
    }
}
