/*
 * Handles the ventilation tab. InitWindUI loads rows for the selected projects through the same
 * water query, evaluates formulas into 总量 and iscalc, renames columns and rebuilds the texture
 * tree, keeping earlier checks. Checking specification nodes replaces the 通风排烟 Specification list
 * in conditiondics; that change and every lookup edit rerun SetwindRowFilter. The edit button
 * opens the formula dialog for selected waterid values; a double-click posts ids under
 * "SumToLocation".
 */
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class BigTableFindAndReplace
    {
        #region 通风排烟部分

        #region tree_windspecification 的corelist改变条件
        private void tree_windspecification_AfterCheck(object sender, TreeViewEventArgs e)
        {
            string color = "通风排烟";
            TreeNode node = e.Node;
            // Both StaticHelper calls run before the checked keys are read back below.
            StaticHelper.DoWithNoEvent(node, node.Checked, tree_windspecification_AfterCheck);

            StaticHelper.DoWithNoAllParentNode(e.Node, tree_windspecification_AfterCheck);

            // Requires a Texture list stored under "通风排烟"; the indexer throws KeyNotFoundException
            // otherwise.
            List<string> tecids = conditiondics[color][operationenum.Texture];

            List<string> specicationids = new List<string>();

            // Keys come from every checked node, group nodes included, across all roots.
            foreach (TreeNode rootnode in tree_windspecification.Nodes)
            {
                List<string> selectids = GetAllSelectedKeys(rootnode);

                if (selectids != null) specicationids.AddRange(selectids);
            }
            //条件存在则先移除在添加，不存在则添加
            if (conditiondics[color].ContainsKey(operationenum.Specification)) conditiondics[color].Remove(operationenum.Specification);
            // The Specification list is replaced wholesale; unchecking everything stores an empty
            // list.
            conditiondics[color].Add(operationenum.Specification, specicationids);

            SetwindRowFilter();
        }


        #endregion

        /// <summary>
        /// Checking ventilation materials sets the Texture condition and lists the specifications
        /// of their rows, all checked.
        /// </summary>
        private void tree_windtexture_AfterCheck(object sender, TreeViewEventArgs e)
        {
            string systemtype = "通风排烟";
            StaticHelper.DoWithNoEvent(e.Node, e.Node.Checked, tree_windtexture_AfterCheck);
            StaticHelper.DoWithNoAllParentNode(e.Node, tree_windtexture_AfterCheck);

            List<string> textureids = new List<string>();
            foreach (TreeNode rootnode in tree_windtexture.Nodes) textureids.AddRange(GetAllSelectedKeys(rootnode));
            conditiondics[systemtype][operationenum.Texture] = textureids;

            var rows = (dgv_wind.DataSource as DataView).Table.AsEnumerable().Where(row => textureids.Contains(row["textureid"].ToString()));
            conditiondics[systemtype][operationenum.Specification] = FillValueTree(tree_windspecification, rows.Select(row => row["规格"].ToString()), tree_windspecification_AfterCheck);

            SetwindRowFilter();
        }

        /// <summary>
        /// Shows the ventilation rows of the checked projects, materials and specifications that
        /// match the lookup; rows whose formula cannot be worked out are red.
        /// </summary>
        private void SetwindRowFilter()
        {
            string systemtype = "通风排烟";
            DataView dv = dgv_wind.DataSource as DataView;
            if (dv == null) return;
            dv.RowFilter = string.Format("系统名称='{0}'", Guid.NewGuid());
            if (!conditiondics.ContainsKey(systemtype)) return;
            var conditions = conditiondics[systemtype];
            string filter = string.Format("projectid in ('{0}','{1}') and textureid in ('{0}','{2}') and 规格 in ('{0}','{3}')", Guid.NewGuid(),
                string.Join("','", conditions[operationenum.Project]), string.Join("','", conditions[operationenum.Texture]),
                string.Join("','", conditions[operationenum.Specification].Select(value => value.Replace("'", "''"))));
            dv.RowFilter = filter + GetLookupFilter(com_windlookupfield, com_windlookupcondition, txt_windlookuptext);
            foreach (DataGridViewRow row in dgv_wind.Rows)
                if (!(bool)row.Cells["iscalc"].Value) row.DefaultCellStyle.BackColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// " and …" for the lookup text in one field (or any, 所有), as a part (模糊查找) or the
        /// whole value (精确查找); empty when no text is given.
        /// </summary>
        private string GetLookupFilter(ComboBox field, ComboBox condition, TextBox txtext)
        {
            string text = txtext.Text.Trim();
            if (string.IsNullOrEmpty(text)) return string.Empty;
            bool like = condition.Text == "模糊查找";
            string format = like ? "{0} like '%{1}%'" : "{0} = '{1}'";
            string value = StaticHelper.Strtolikablestr(text, like);
            var fields = field.Text == "所有" ? field.Items.Cast<object>().Select(item => item.ToString()).Where(item => item != "所有") : new[] { field.Text };
            return string.Format(" and ({0})", string.Join(" or ", fields.Select(item => string.Format(format, item, value))));
        }

        #region 过滤查找条件 修改查找条件会改变setwindRowFilter() 即dv.rowfilter的值

        /// <summary>
        /// 修改Position的对象(前塔展示的内容)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_windlookupfield_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each lookup control change rebuilds the whole filter.
            SetwindRowFilter();
        }

        /// <summary>
        /// 修改Position的条件(展示的内容)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_windlookupcondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetwindRowFilter();
        }

        /// <summary>
        ///修改com_windlookuptext的内容将修改后的内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_windlookuptext_TextChanged(object sender, EventArgs e)
        {
            SetwindRowFilter();
        }
        #endregion

        #region 修改通风排烟计算式按钮响应事件

        private void bt_WindReplaceCalc_Click(object sender, EventArgs e)
        {
            DataGridView dgv = dgv_wind;

            if (dgv.SelectedCells != null && dgv.SelectedCells.Count != 0)
            {
                // Selected cells are reduced to distinct waterid values, one per row.
                List<string> ids = new List<string>();

                //已经选择的条件
                foreach (DataGridViewCell cell in dgv.SelectedCells)
                {
                    //获得改动行的ID

                    object id = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;

                    //获得选中行的计算公式
                    if (id != null) if (!ids.Contains(id.ToString())) ids.Add(id.ToString());     //防止重复

                }

                // Unlike the other tabs, no criterion list is passed; the third argument is null.
                Frm_ReplacementCalculationFormula frm = new Frm_ReplacementCalculationFormula("通风排烟", ids, null);     //获得选中行的材质，应用多个复选匡来选择最后的类型（做好则只显示和先选择的一样的类型）

                // Only an OK result writes back, matching rows by waterid.
                if (frm.ShowDialog() == DialogResult.OK) RefreshDataAndColor(dgv, frm.actiondics, "waterid");
            }
        }
        #endregion

        #region 选择后发送信息给SumToLocation窗体显示统计

        private void dgv_wind_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
            DataGridView dgv = sender as DataGridView;
            if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0) return;

            List<string> ids = new List<string>();

            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                // System id first, then waterid, each added once across all selected cells.
                var systemid = dgv.Rows[cell.RowIndex].Cells["systemid"].Value;
                if (systemid != null)
                    if (!ids.Contains(systemid.ToString())) ids.Add(systemid.ToString());
                var recordid = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;
                if (recordid != null)
                    if (!ids.Contains(recordid.ToString())) ids.Add(recordid.ToString());
            }

            messenger.Send(new Jalrelio.Windows.Messaging.Message<List<string>>(ids), "SumToLocation");
        }

        #endregion

        #region 通风排烟数据显示到dgv通风排烟  初始化
        private void InitWindUI()
        {
            string systemtype = "通风排烟";

            // Defaults the lookup boxes to their first item so the filter finds a field and a
            // condition text.
            if (com_windlookupfield.SelectedIndex < 0) com_windlookupfield.SelectedIndex = 0;
            if (com_windlookupcondition.SelectedIndex < 0) com_windlookupcondition.SelectedIndex = 0;

            // Records checked texture keys before the tree is cleared so the rebuilt tree can
            // re-check them.
            List<string> selectedtexturekeys = new List<string>();
            foreach (TreeNode rootnode in tree_windtexture.Nodes)
            {
                List<string> selectids = GetAllSelectedKeys(rootnode);

                if (selectids != null) selectedtexturekeys.AddRange(selectids);
            }

            tree_windtexture.Nodes.Clear();
            WaterBll waterbll = BllInstance.Waterbll;

            // The 通风排烟 Project list must already exist in conditiondics, or the indexer throws.
            DataTable winddt = waterbll.GetTableByProjectIDs(conditiondics[systemtype][operationenum.Project].ToArray());
            winddt.Columns.Add("总量");
            winddt.Columns.Add("iscalc", typeof(bool));

            bool isnumeric = false;

            // GetCalc sets isnumeric by ref for each formula before it is stored in iscalc.
            foreach (DataRow row in winddt.Rows)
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

            // Renamed to the names the filter text and the status-bar total refer to.
            winddt.Columns["systemname"].ColumnName = "系统名称";
            winddt.Columns["projectname"].ColumnName = "项目名称";
            winddt.Columns["texturename"].ColumnName = "材质";
            winddt.Columns["specificationname"].ColumnName = "规格";
            winddt.Columns["positionname"].ColumnName = "部位";
            winddt.Columns["calc"].ColumnName = "计算式";

            DataView dv = winddt.DefaultView;
            dgv_wind.DataSource = dv;

            foreach (DataGridViewColumn item in dgv_wind.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable; //设置为表头可选中（因为隐藏了行头）
                // Names are lowercased before comparison, so id columns are hidden whatever their
                // case.
                if (new string[] { "waterid", "systemid", "projectid", "textureid", "specificationsid", "iscalc" }.Contains(item.Name.ToLower())) item.Visible = false; //屏蔽隐藏的列
            }

            // Detached during the rebuild so re-checking restored nodes does not fire the handler
            // per node.
            tree_windtexture.AfterCheck -= tree_windtexture_AfterCheck;
            tree_windtexture.Nodes.Clear();

            // Deferred query, re-enumerated on each Contains call; a texture appears only if some
            // loaded row uses it.
            var idgroup = winddt.AsEnumerable().Select(row => row["textureid"]);
            foreach (var rootgroup in alltexturelist.OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                foreach (var item in rootgroup)
                {
                    if (!idgroup.Contains(item.ID)) continue;

                    if (!tree_windtexture.Nodes.ContainsKey(rootgroup.Key)) tree_windtexture.Nodes.Add(rootgroup.Key, rootgroup.Key);

                    if (!tree_windtexture.Nodes[rootgroup.Key].Nodes.ContainsKey(item.name))
                    {
                        TreeNode treenode = new TreeNode();
                        treenode.Name = item.ID;
                        treenode.Text = item.name;

                        tree_windtexture.Nodes[rootgroup.Key].Nodes.Add(treenode);

                        // Restores a check recorded before the rebuild, matched by texture ID.
                        if (selectedtexturekeys.Contains(item.ID)) treenode.Checked = true;
                    }
                }
                if (tree_windtexture.Nodes.ContainsKey(rootgroup.Key))
                {
                    StaticHelper.DoWithNoEvent(tree_windtexture.Nodes[rootgroup.Key], tree_windtexture.Nodes[rootgroup.Key].Checked);
                    StaticHelper.DoWithNoAllParentNode(tree_windtexture.Nodes[rootgroup.Key], null);
                }
            }


            // Reattached only after every node and check is in place.
            tree_windtexture.AfterCheck += tree_windtexture_AfterCheck;

            SetwindRowFilter();
        }

        #endregion
        #endregion
    }
}
