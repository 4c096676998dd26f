/*
 * Drives the water-supply and cable-tray tabs, which share code and pick their tree, grid and
 * lookup controls by the system-type string "给排水" or "桥架". InitWaterUI loads rows for the selected
 * projects, evaluates each formula into 总量 and iscalc, renames columns to the names the filter
 * expressions use, and rebuilds the texture tree keeping earlier checks. Tree handlers replace
 * their list in conditiondics and call SetWaterRowFilter, which rebuilds DataView.RowFilter and
 * paints invalid rows red. Edit buttons pass selected record ids to the formula dialog and apply
 * its result through RefreshDataAndColor; a double-click posts ids under "SumToLocation".
 */
using Calculator;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class BigTableFindAndReplace
    {
        #region 给排水和桥架部分控件的处理事件

        #region tree_waterposition 和 tree_bridgeposition的corelist改变条件

        /// <summary>
        /// Shared by both position trees: the sender's Tag must be "给排水" or "桥架", and any other
        /// value throws KeyNotFoundException.
        /// </summary>
        private void tree_waterposition_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeView treeview = null;

            //获得系统
            string systemtype = (sender as TreeView).Tag.ToString();
            switch (systemtype)
            {
                case "给排水": treeview = tree_waterposition; break;
                case "桥架": treeview = tree_bridgeposition; break;
                default: throw new KeyNotFoundException();
            }

            StaticHelper.DoWithNoEvent(e.Node, e.Node.Checked, tree_waterposition_AfterCheck);

            StaticHelper.DoWithNoAllParentNode(e.Node, tree_waterposition_AfterCheck);

            // These lookups require Texture and Specification lists already stored for this system
            // type; otherwise the indexer throws KeyNotFoundException.
            List<string> textureids = conditiondics[systemtype][operationenum.Texture];
            List<string> specificationids = conditiondics[systemtype][operationenum.Specification];
            List<string> positionids = new List<string>();

            // Keys come from every checked node, group nodes included, across all roots of the
            // position tree chosen by system type.
            foreach (TreeNode rootnode in treeview.Nodes)
            {
                List<string> selectids = GetAllSelectedKeys(rootnode);

                if (selectids != null) positionids.AddRange(selectids);
            }

            //条件存在则先移除在添加，不存在则添加
            if (conditiondics[systemtype].ContainsKey(operationenum.Position)) conditiondics[systemtype].Remove(operationenum.Position);
            // The Position list is replaced wholesale, so unchecking everything stores an empty
            // list, which SetWaterRowFilter turns into a filter that matches no rows.
            conditiondics[systemtype].Add(operationenum.Position, positionids);

            SetWaterRowFilter(systemtype);
        }

        #endregion

        /// <summary>
        /// Checking materials (water or tray, by the tree's Tag) sets the Texture condition and
        /// lists the specifications and positions of those materials' rows, all checked.
        /// </summary>
        private void tree_watertexture_AfterCheck(object sender, TreeViewEventArgs e)
        {
            string systemtype = (sender as TreeView).Tag.ToString();
            TreeView textures = systemtype == "给排水" ? tree_watertexture : tree_bridgetexture;
            TreeView specifications = systemtype == "给排水" ? tree_waterspecification : tree_bridgespecification;
            TreeView positions = systemtype == "给排水" ? tree_waterposition : tree_bridgeposition;

            StaticHelper.DoWithNoEvent(e.Node, e.Node.Checked, tree_watertexture_AfterCheck);
            StaticHelper.DoWithNoAllParentNode(e.Node, tree_watertexture_AfterCheck);

            List<string> textureids = new List<string>();
            foreach (TreeNode rootnode in textures.Nodes) textureids.AddRange(GetAllSelectedKeys(rootnode));
            conditiondics[systemtype][operationenum.Texture] = textureids;

            var rows = ((systemtype == "给排水" ? dgv_water : dgv_bridge).DataSource as DataView).Table.AsEnumerable().Where(row => textureids.Contains(row["textureid"].ToString()));
            conditiondics[systemtype][operationenum.Specification] = FillValueTree(specifications, rows.Select(row => row["规格"].ToString()), tree_waterspecification_AfterCheck);
            conditiondics[systemtype][operationenum.Position] = FillValueTree(positions, rows.Select(row => row["部位"].ToString()), tree_waterposition_AfterCheck);

            SetWaterRowFilter(systemtype);
        }

        private void tree_waterspecification_AfterCheck(object sender, TreeViewEventArgs e)
        {
            string systemtype = (sender as TreeView).Tag.ToString();
            List<string> specificationids = new List<string>();
            foreach (TreeNode rootnode in (sender as TreeView).Nodes) specificationids.AddRange(GetAllSelectedKeys(rootnode));
            conditiondics[systemtype][operationenum.Specification] = specificationids;
            SetWaterRowFilter(systemtype);
        }

        /// <summary>
        /// The lookup field, condition and text of the water and tray tabs (Tag the system type).
        /// </summary>
        private void waterlookup_Changed(object sender, EventArgs e)
        {
            SetWaterRowFilter((sender as Control).Tag.ToString());
        }

        #region 选择表格中的对象时查询定位

        //选择后发送信息给SumToLocation窗体显示统计
        private void dgv_water_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report -1 for the row or column and are ignored.
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
            DataGridView dgv = sender as DataGridView;
            if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0) return;

            List<string> ids = new List<string>();

            // For each selected cell's row, the systemid and then the waterid go into one list
            // without duplicates, so several cells of one row add each id once.
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                var systemid = dgv.Rows[cell.RowIndex].Cells["systemid"].Value;
                if (systemid != null)
                if (!ids.Contains(systemid.ToString())) ids.Add(systemid.ToString());
                var recordid = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;
                if (recordid != null)
                    if (!ids.Contains(recordid.ToString()))
                        ids.Add(recordid.ToString());
            }

            messenger.Send(new Jalrelio.Windows.Messaging.Message<List<string>>(ids), "SumToLocation");
        }

        #endregion

        #region 位置规格材质数据显示到dgv  初始化

        /// <summary>
        /// 初始化给排水或桥架
        /// </summary>
        /// <param name="systemtype"></param>
        private void InitWaterUI(string systemtype)
        {
            // Only "给排水" and "桥架" set treeview and dgv; both use the same record query and column
            // layout.
            TreeView treeview = null; DataGridView dgv = null;

            if (systemtype == "给排水")
            {
                // Defaults the lookup boxes to their first item so the filter builder always finds
                // a field and a condition text.
                if (com_waterlookupfield.SelectedIndex < 0) com_waterlookupfield.SelectedIndex = 0;
                if (com_waterlookupcondition.SelectedIndex < 0) com_waterlookupcondition.SelectedIndex = 0;
                treeview = tree_watertexture;
                dgv = dgv_water;

            }
            else if (systemtype == "桥架")
            {
                if (com_bridgelookupfield.SelectedIndex < 0) com_bridgelookupfield.SelectedIndex = 0;
                if (com_bridgelookupcondition.SelectedIndex < 0) com_bridgelookupcondition.SelectedIndex = 0;
                treeview = tree_bridgetexture;
                dgv = dgv_bridge;
            }

            // Records checked texture keys before the tree is cleared so the rebuilt tree can
            // re-check the same texture IDs.
            List<string> selectedtexturekeys = new List<string>();
            foreach (TreeNode rootnode in treeview.Nodes)
            {
                List<string> selectids = GetAllSelectedKeys(rootnode);

                if (selectids != null) selectedtexturekeys.AddRange(selectids);
            }

            treeview.Nodes.Clear();
            WaterBll waterbll = BllInstance.Waterbll;

            // The Project list for this system type must already exist in conditiondics, or the
            // indexer throws.
            DataTable waterdt = waterbll.GetTableByProjectIDs(conditiondics[systemtype][operationenum.Project].ToArray());
            // 总量 holds the evaluated result as text and iscalc whether GetCalc judged it numeric;
            // the filter and recoloring code read both.
            waterdt.Columns.Add("总量");
            waterdt.Columns.Add("iscalc", typeof(bool));

            bool isnumeric = false;

            foreach (DataRow row in waterdt.Rows)
            {
                var v = row["calc"];

                if (v != null)
                {
                    //计算函数结果
                    string value = Calculator.Calculator.GetCalc(v.ToString(), ref isnumeric);
                    row["总量"] = value;
                    //保存是否为数字数据
                    row["iscalc"] = isnumeric;
                }
            }

            // The filter text refers to these renamed columns: 系统名称 in the empty-view guard, 规格
            // and 部位 in the criteria, and 计算式 and 总量 in the status-bar total.
            waterdt.Columns["systemname"].ColumnName = "系统名称";
            waterdt.Columns["projectname"].ColumnName = "项目名称";
            waterdt.Columns["texturename"].ColumnName = "材质";
            waterdt.Columns["specificationname"].ColumnName = "规格";
            waterdt.Columns["positionname"].ColumnName = "部位";
            waterdt.Columns["calc"].ColumnName = "计算式";

            DataView dv = waterdt.DefaultView;
            dgv.DataSource = dv;

            foreach (DataGridViewColumn item in dgv.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable; //设置为表头可选中（因为隐藏了行头）
                if (new string[] { "waterid", "systemid", "projectid", "textureid", "specificationsid", "iscalc" }.Contains(item.Name.ToLower())) item.Visible = false; //屏蔽隐藏的列
            }

            // The handler is detached while nodes are rebuilt and re-checked, so restoring earlier
            // checks does not run it per node; it is attached again at the end.
            treeview.AfterCheck -= tree_watertexture_AfterCheck;
            treeview.Nodes.Clear();

            // idgroup is a deferred query, re-enumerated on each Contains call below, comparing
            // each row's textureid object with item.ID by Equals.
            var idgroup = waterdt.AsEnumerable().Select(row => row["textureid"]);
            // Texture groups become root nodes in typeorderid order, and a texture appears only if
            // some loaded row uses it.
            foreach (var rootgroup in alltexturelist.OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                foreach (var item in rootgroup)
                {
                    if (!idgroup.Contains(item.ID)) continue;

                    if (!treeview.Nodes.ContainsKey(rootgroup.Key)) treeview.Nodes.Add(rootgroup.Key, rootgroup.Key);

                    if (!treeview.Nodes[rootgroup.Key].Nodes.ContainsKey(item.name))
                    {
                        TreeNode treenode = new TreeNode();
                        treenode.Name = item.ID;
                        treenode.Text = item.name;

                        treeview.Nodes[rootgroup.Key].Nodes.Add(treenode);

                        if (selectedtexturekeys.Contains(item.ID)) treenode.Checked = true;
                    }
                }
                if (treeview.Nodes.ContainsKey(rootgroup.Key))
                {
                    StaticHelper.DoWithNoEvent(treeview.Nodes[rootgroup.Key], treeview.Nodes[rootgroup.Key].Checked);
                    StaticHelper.DoWithNoAllParentNode(treeview.Nodes[rootgroup.Key], null);
                }
            }

            treeview.AfterCheck += tree_watertexture_AfterCheck;

            var System = systemtype;

            //设置过滤条件
            SetWaterRowFilter(System);
        }
        #endregion

        #region 设置过滤条件 

        /// <summary>
        /// Any system type other than "给排水" or "桥架" throws KeyNotFoundException.
        /// </summary>
        private void SetWaterRowFilter(string systemtype)
        {
            DataView dv = null; ComboBox field = null; ComboBox condition = null; TextBox txtext = null; DataGridView dgv = null;
            switch (systemtype)
            {
                case "给排水":

                    field = com_waterlookupfield;
                    condition = com_waterlookupcondition;
                    txtext = txt_waterlookuptext;
                    dgv = dgv_water;
                    break;
                case "桥架":

                    field = com_bridgelookupfield;
                    condition = com_bridgelookupcondition;
                    txtext = txt_bridgelookuptext;
                    dgv = dgv_bridge;
                    break;
                default: throw new KeyNotFoundException();
            }
            dv = dgv.DataSource as DataView;

            if (dv == null) return;

            // A filter on a freshly generated GUID matches no 系统名称, so every early return below
            // leaves the grid empty until all four criterion lists exist.
            dv.RowFilter = string.Format("系统名称='{0}'", Guid.NewGuid());
            if (!conditiondics.ContainsKey(systemtype)) return;
            if (!conditiondics[systemtype].ContainsKey(operationenum.Project)) return;
            if (!conditiondics[systemtype].ContainsKey(operationenum.Texture)) return;
            if (!conditiondics[systemtype].ContainsKey(operationenum.Specification)) return;
            if (!conditiondics[systemtype].ContainsKey(operationenum.Position)) return;

            #region 设置选择的材质、规格、位置、项目的查询
            // Each group opens with a clause on a fresh GUID that matches nothing by itself; the
            // OR terms add real matches. Example: projects [p1, p2] and textures [t1] give (
            // projectid = '<guid>' or projectid in ('p1','p2') ) and ( textureid = '<guid>' or
            // textureid in ('t1') ). An empty list yields in (''), matching only an empty string.
            // Specifications are compared with the 规格 text column, not an id.
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.AppendFormat(" projectid = '{0}' ", Guid.NewGuid());       //让查找结果为空
            sb.AppendFormat(" or projectid in ('{0}') ", string.Join("','", conditiondics[systemtype][operationenum.Project]));
            sb.Append(") and (");
            sb.AppendFormat(" textureid = '{0}' ", Guid.NewGuid());       //让查找结果为空
            sb.AppendFormat(" or textureid in ('{0}') ", string.Join("','", conditiondics[systemtype][operationenum.Texture]));
            sb.Append(") and (");
            sb.AppendFormat(" 规格 = '{0}' ", Guid.NewGuid());             //让查找结果为空
            sb.AppendFormat(" or 规格 in ('{0}') ", string.Join("','", conditiondics[systemtype][operationenum.Specification]));
            sb.Append(") and (");
            sb.AppendFormat(" 部位 = '{0}' ", Guid.NewGuid());
            // One LIKE term per position key, after StaticHelper.Strtolikablestr; with no
            // positions only the GUID clause remains and no row passes.
            foreach (var posid in conditiondics[systemtype][operationenum.Position])
            {
                sb.AppendFormat(" or 部位 like '%{0}%' ", StaticHelper.Strtolikablestr(posid, true));
            }
            sb.Append(")");
            #endregion

            #region 设置搜索方式
            string text = txtext.Text.Trim();

            if (!string.IsNullOrEmpty(text))      //如果查找的文件不为空则使用
            {
                // With "所有", every other item of the field box is used as a column name and the
                // terms are ORed; otherwise only the chosen field is tested. "模糊查找" gives LIKE
                // '%text%', "精确查找" an equality.
                if (field.Text == "所有")
                {
                    List<string> filter = new List<string>();
                    string condistr = null;

                    if (condition.Text == "模糊查找") condistr = " {0} like '%{1}%' ";
                    else if (condition.Text == "精确查找") condistr = " {0} = '{1}' ";

                    foreach (var item in field.Items)
                    {
                        if (item.ToString() == "所有") continue; //直接跳出该执行
                        filter.Add(string.Format(condistr, item, StaticHelper.Strtolikablestr(text, condistr.Contains("like"))));
                    }
                    sb.AppendFormat(" and ({0})", string.Join(" or ", filter));
                }
                else
                {
                    if (condition.Text == "模糊查找") sb.AppendFormat(" and {0} like '%{1}%'", field.Text, StaticHelper.Strtolikablestr(text, true));
                    else if (condition.Text == "精确查找") sb.AppendFormat(" and {0} = '{1}'", field.Text, StaticHelper.Strtolikablestr(text, false));
                }
            }
            #endregion

            dv.RowFilter = sb.ToString();

            //将计算公式不是数值和TRUE的设置为红色（要加载到数据库中才能判断）
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Runs after filtering, so only visible rows are checked; it only ever sets red,
                // and a row turns white again only through RefreshDataAndColor.
                bool iscalc = (bool)row.Cells["iscalc"].Value;

                if (!iscalc) row.DefaultCellStyle.BackColor = Color.Red;
            }
        }

        #endregion


        #region 修改材质计算公式

        private void bt_WaterReplaceCalc_Click(object sender, EventArgs e)
        {
            DataGridView dgv = dgv_water;

            if (dgv.SelectedCells != null && dgv.SelectedCells.Count != 0)
            {
                List<string> ids = new List<string>();

                // Each selected row's waterid is collected once, however many of its cells are
                // selected.
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    //获得改动行的ID
                    object id = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;

                    //获得选中行的计算公式
                    if (id != null) if (!ids.Contains(id.ToString())) ids.Add(id.ToString());     //防止重复
                }
                string position = "给排水";
                // The dialog gets the system type, the record ids and the water Position list,
                // which must exist in conditiondics.
                Frm_ReplacementCalculationFormula frm = new Frm_ReplacementCalculationFormula(position, ids, conditiondics["给排水"][operationenum.Position]);     //获得选中行的材质，应用多个复选匡来选择最后的类型（做好则只显示和先选择的一样的类型）

                // Only an OK result writes the dialog's actiondics into the table, keyed by
                // waterid.
                if (frm.ShowDialog() == DialogResult.OK) RefreshDataAndColor(dgv, frm.actiondics, "waterid");
            }
        }

        /// <summary>
        /// Same flow for the cable-tray grid, also reading the waterid column and passing the 桥架
        /// Position list.
        /// </summary>
        private void bt_BridgeReplaceCalc_Click(object sender, EventArgs e)
        {
            DataGridView dgv = dgv_bridge;

            if (dgv.SelectedCells != null && dgv.SelectedCells.Count != 0)
            {
                List<string> ids = new List<string>();
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    //获得改动行的ID
                    object id = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;

                    //获得选中行的计算公式
                    if (id != null) if (!ids.Contains(id.ToString())) ids.Add(id.ToString());     //防止重复
                }
                string position = "桥架";
                Frm_ReplacementCalculationFormula frm = new Frm_ReplacementCalculationFormula(position, ids, conditiondics["桥架"][operationenum.Position]);     //获得选中行的材质，应用多个复选匡来选择最后的类型（做好则只显示和先选择的一样的类型）

                if (frm.ShowDialog() == DialogResult.OK) RefreshDataAndColor(dgv, frm.actiondics, "waterid");
            }
        }

        #endregion

        #endregion
    }
}
