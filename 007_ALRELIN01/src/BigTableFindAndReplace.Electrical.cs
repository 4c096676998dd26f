/*
 * Handles the electrical tab, whose rows are keyed by eleid and narrowed by project and by
 * keywords searched inside the formula text. Checking keyword nodes replaces the 电气 Keyword list
 * in conditiondics; that change, and every edit to the lookup boxes, reruns
 * SetElectricalRowFilter, which rebuilds the DataView.RowFilter and paints invalid rows red. The
 * edit button passes selected eleid values and the Keyword list to the formula dialog and applies
 * its result; a double-click posts system and record ids under "SumToLocation".
 */
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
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
        #region 电气部分中的树状和DataGridView的处理

        #region 改变电气树状的框选的事件

        private void tree_ElectricalKeyword_AfterCheck(object sender, TreeViewEventArgs e)
        {
            DataView dv = dgv_Electrical.DataSource as DataView;
            string color = "电气";

            StaticHelper.DoWithNoEvent(e.Node, e.Node.Checked, tree_ElectricalKeyword_AfterCheck);

            StaticHelper.DoWithNoAllParentNode(e.Node, tree_ElectricalKeyword_AfterCheck);

            List<string> selectnodes = new List<string>();

            // Keys come from every checked node, group nodes included, across all roots.
            foreach (TreeNode rootnode in this.tree_ElectricalKeyword.Nodes)
            {
                List<string> selectids = GetAllSelectedKeys(rootnode);

                if (selectids != null) selectnodes.AddRange(selectids);
            }

            //条件存在则先移除在添加，不存在则添加
            if (conditiondics[color].ContainsKey(operationenum.Keyword)) conditiondics[color].Remove(operationenum.Keyword);
            // Replaced wholesale, so unchecking everything stores an empty list and the filter
            // then matches no rows.
            conditiondics[color].Add(operationenum.Keyword, selectnodes);

            SetElectricalRowFilter();
        }

        #endregion

        #region 过滤查找条件 修改查找条件会改变SetElectricalRowFilter() 即dv.rowfilter的值

        /// <summary>
        /// 修改Position的对象(前塔展示的内容)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Electricallookupfield_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each lookup control change rebuilds the whole filter.
            SetElectricalRowFilter();
        }

        /// <summary>
        /// 修改Position的条件(展示的内容)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Electricallookupcondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetElectricalRowFilter();
        }

        /// <summary>
        ///修改txt_Electricallookuptext的内容将修改后的内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Electricallookuptext_TextChanged(object sender, EventArgs e)
        {
            SetElectricalRowFilter();
        }
        #endregion

        #region 修改计算式按钮响应事件

        private void bt_ElectricalReplaceCalc_Click(object sender, EventArgs e)
        {
            DataGridView dgv = dgv_Electrical;

            if (dgv.SelectedCells != null && dgv.SelectedCells.Count != 0)
            {

                // Selected cells are reduced to distinct eleid values, one per row.
                List<string> ids = new List<string>();

                //已经选择的条件
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    //获得改动行的ID

                    object id = dgv.Rows[cell.RowIndex].Cells["eleid"].Value;

                    //获得选中行的计算公式
                    if (id != null) if (!ids.Contains(id.ToString())) ids.Add(id.ToString());     //防止重复

                }

                // The third argument here is the Keyword list, which must already exist under
                // "电气".
                Frm_ReplacementCalculationFormula frm = new Frm_ReplacementCalculationFormula("电气", ids, conditiondics["电气"][operationenum.Keyword]);     //获得选中行的材质，应用多个复选匡来选择最后的类型（做好则只显示和先选择的一样的类型）

                // Only an OK result writes back, matching rows by eleid.
                if (frm.ShowDialog() == DialogResult.OK) RefreshDataAndColor(dgv, frm.actiondics, "eleid");

            }
        }
        #endregion

        #region 选择后发送信息给SumToLocation窗体显示统计

        private void dgv_Electrical_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
            DataGridView dgv = sender as DataGridView;
            if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0) return;

            List<string> ids = new List<string>();

            // System id first, then eleid, each added once across all selected cells.
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                var systemid = dgv.Rows[cell.RowIndex].Cells["systemid"].Value;
                if (systemid != null)
                    if (!ids.Contains(systemid.ToString())) ids.Add(systemid.ToString());
                var recordid = dgv.Rows[cell.RowIndex].Cells["eleid"].Value;
                if (recordid != null)
                    if (!ids.Contains(recordid.ToString())) ids.Add(recordid.ToString());
            }

            messenger.Send(new Jalrelio.Windows.Messaging.Message<List<string>>(ids), "SumToLocation");
        }

        #endregion

        #endregion

        /// <summary>
        /// Loads the circuits of the checked distribution boxes (the power projects) and lists the
        /// remarks ([…]) of their formulas as keywords, all checked.
        /// </summary>
        private void InitElectricalUI()
        {
            string systemtype = "电气";
            if (com_Electricallookupfield.SelectedIndex < 0) com_Electricallookupfield.SelectedIndex = 0;
            if (com_Electricallookupcondition.SelectedIndex < 0) com_Electricallookupcondition.SelectedIndex = 0;

            DataTable dt = BllInstance.Electricalbll.GetTableByProjectIDs(conditiondics[systemtype][operationenum.Project].ToArray());
            AddTotals(dt, new Dictionary<string, string>() { { "systemname", "系统名称" }, { "projectname", "配电箱" }, { "loop", "回路" }, { "name", "名称" }, { "catheterspecification", "导管规格" }, { "endload", "末端负荷" }, { "calc", "计算式" } });
            dgv_Electrical.DataSource = dt.DefaultView;
            foreach (DataGridViewColumn item in dgv_Electrical.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
                if (new string[] { "eleid", "systemid", "projectid", "iscalc" }.Contains(item.Name.ToLower())) item.Visible = false;
            }
            var remarks = dt.AsEnumerable().SelectMany(row => System.Text.RegularExpressions.Regex.Matches(row["计算式"].ToString(), @"\[([^\[\]]+)\]").Cast<System.Text.RegularExpressions.Match>().Select(match => match.Groups[1].Value));
            conditiondics[systemtype][operationenum.Keyword] = FillValueTree(tree_ElectricalKeyword, remarks, tree_ElectricalKeyword_AfterCheck);
            SetElectricalRowFilter();
        }

        #region 设置筛选条件
        private void SetElectricalRowFilter()
        {
            string systemtype = "电气";
            // Does nothing while the grid is not bound to a DataView.
            DataView dv = dgv_Electrical.DataSource as DataView;

            if (dv == null) return;

            // A filter on a fresh GUID against 配电箱 matches no row, so the early returns below
            // leave the grid empty until both Project and Keyword lists exist.
            dv.RowFilter = string.Format("配电箱='{0}'", Guid.NewGuid());

            if (!conditiondics.ContainsKey(systemtype)) return;
            if (!conditiondics[systemtype].ContainsKey(operationenum.Project)) return;
            if (!conditiondics[systemtype].ContainsKey(operationenum.Keyword)) return;

            #region 设置选择的材质、规格、位置、项目的查询
            // Each group starts with a GUID clause that matches nothing, then ORs one term per
            // stored key. Example: projects [p1, p2] and keyword [K] give ( projectid = '<guid>'
            // or projectid = 'p1' or projectid = 'p2' ) and ( 计算式 = '<guid>' or 计算式 like '%K%' ).
            // An empty list leaves only the GUID clause and no row passes.
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.AppendFormat(" projectid = '{0}' ", Guid.NewGuid());       //让查找结果为空
            foreach (var projectid in conditiondics[systemtype][operationenum.Project])
            {
                sb.AppendFormat(" or projectid = '{0}' ", projectid);
            }
            sb.Append(") and (");
            sb.AppendFormat(" 计算式 = '{0}' ", Guid.NewGuid());       //让查找结果为空
            // Keywords are matched as substrings of the formula text and inserted as stored.
            foreach (var modelname in conditiondics[systemtype][operationenum.Keyword])
            {
                sb.AppendFormat(" or 计算式 like '%{0}%' ", modelname);
            }
            sb.Append(")");
            #endregion

            #region 设置搜索方式
            if (!string.IsNullOrEmpty(txt_Electricallookuptext.Text.Trim()))      //如果查找的文件不为空则使用
            {
                // With "所有", every other field item is used as a column name and ORed; e.g. items
                // 所有, 项目名称 and 计算式 with fuzzy text T give and ( 项目名称 like '%T%' or 计算式 like '%T%'
                // ).
                if (com_Electricallookupfield.Text == "所有")
                {
                    List<string> filter = new List<string>();
                    string condistr = null;

                    if (com_Electricallookupcondition.Text == "模糊查找") condistr = " {0} like '%{1}%' ";
                    else if (com_Electricallookupcondition.Text == "精确查找") condistr = " {0} = '{1}' ";
                    string searchtext = StaticHelper.Strtolikablestr(txt_Electricallookuptext.Text.Trim(), com_Electricallookupcondition.Text == "模糊查找");

                    foreach (var item in com_Electricallookupfield.Items)
                    {
                        if (item.ToString() == "所有") continue; //直接跳出该执行
                        filter.Add(string.Format(condistr, item, searchtext));
                    }
                    sb.AppendFormat(" and ({0})", string.Join(" or ", filter));
                }
                else
                {
                    // A single chosen field gets one LIKE or equality term, with the trimmed search
                    // text escaped for the filter.
                    if (com_Electricallookupcondition.Text == "模糊查找") sb.AppendFormat(" and {0} like '%{1}%'", com_Electricallookupfield.Text, StaticHelper.Strtolikablestr(txt_Electricallookuptext.Text.Trim(), true));
                    else if (com_Electricallookupcondition.Text == "精确查找") sb.AppendFormat(" and {0} = '{1}'", com_Electricallookupfield.Text, StaticHelper.Strtolikablestr(txt_Electricallookuptext.Text.Trim(), false));
                }
            }
            #endregion

            dv.RowFilter = sb.ToString();

            //将计算公式不是数值和TRUE的设置为红色（要加载到数据库中才能判断）
            foreach (DataGridViewRow row in dgv_Electrical.Rows)
            {
                // Runs after filtering, so only visible rows are checked; it only ever sets red.
                bool iscalc = (bool)row.Cells["iscalc"].Value;

                if (!iscalc) row.DefaultCellStyle.BackColor = Color.Red;
            }
        }

        #endregion
    }
}
