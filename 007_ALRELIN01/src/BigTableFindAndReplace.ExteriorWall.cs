/*
 * Handles the exterior-insulation tab. Checking texture nodes replaces the 外墙保温 Texture list in
 * conditiondics, and that change, like every edit to the lookup field, condition or text box,
 * reruns SetExteriorWallRowFilter. The edit button sends selected record ids to the formula dialog
 * and applies its result; a double-click posts system and record ids under "SumToLocation".
 */
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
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
        #region 外墙保温的TextureKeyword部分
        #region tree_ExteriorWalltexture 改变条件

        private void tree_ExteriorWalltexture_AfterCheck(object sender, TreeViewEventArgs e)
        {
            DataView dv = dgv_ExteriorWall.DataSource as DataView;
            string color = "外墙保温";

            // Both StaticHelper calls run before the checked keys are read back below.
            StaticHelper.DoWithNoEvent(e.Node, e.Node.Checked, tree_ExteriorWalltexture_AfterCheck);

            StaticHelper.DoWithNoAllParentNode(e.Node, tree_ExteriorWalltexture_AfterCheck);

            List<string> selectnodes = new List<string>();

            // Keys come from every checked node, group nodes included, across all roots.
            foreach (TreeNode rootnode in this.tree_ExteriorWalltexture.Nodes)
            {
                List<string> selectids = GetAllSelectedKeys(rootnode);

                if (selectids != null) selectnodes.AddRange(selectids);
            }

            //条件存在则先移除在添加，不存在则添加
            if (conditiondics[color].ContainsKey(operationenum.Texture)) conditiondics[color].Remove(operationenum.Texture);
            // The Texture list is replaced wholesale; unchecking everything stores an empty list.
            conditiondics[color].Add(operationenum.Texture, selectnodes);

            SetExteriorWallRowFilter();
        }

        #endregion

        /// <summary>
        /// Loads the exterior-wall rows of the checked projects and lists their materials; the
        /// positions of the rows are what the formula window lists.
        /// </summary>
        private void InitExteriorWallUI()
        {
            string systemtype = "外墙保温";
            if (com_ExteriorWalllookupfield.SelectedIndex < 0) com_ExteriorWalllookupfield.SelectedIndex = 0;
            if (com_ExteriorWalllookupcondition.SelectedIndex < 0) com_ExteriorWalllookupcondition.SelectedIndex = 0;

            DataTable dt = BllInstance.Waterbll.GetTableByProjectIDs(conditiondics[systemtype][operationenum.Project].ToArray());
            AddTotals(dt, new Dictionary<string, string>() { { "systemname", "系统名称" }, { "projectname", "项目名称" }, { "texturename", "材质" }, { "specificationname", "规格" }, { "positionname", "部位" }, { "calc", "计算式" } });
            dgv_ExteriorWall.DataSource = dt.DefaultView;
            foreach (DataGridViewColumn item in dgv_ExteriorWall.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
                if (new string[] { "waterid", "systemid", "projectid", "textureid", "specificationsid", "iscalc" }.Contains(item.Name.ToLower())) item.Visible = false;
            }
            conditiondics[systemtype][operationenum.Position] = dt.AsEnumerable().Select(row => row["部位"].ToString()).Where(value => !string.IsNullOrEmpty(value)).Distinct().ToList();

            tree_ExteriorWalltexture.AfterCheck -= tree_ExteriorWalltexture_AfterCheck;
            tree_ExteriorWalltexture.Nodes.Clear();
            foreach (var texture in dt.AsEnumerable().GroupBy(row => row["textureid"].ToString()))
            {
                TreeNode node = tree_ExteriorWalltexture.Nodes.Add(texture.Key, texture.First()["材质"].ToString());
                node.Checked = conditiondics[systemtype][operationenum.Texture].Contains(texture.Key);
            }
            tree_ExteriorWalltexture.AfterCheck += tree_ExteriorWalltexture_AfterCheck;
            SetExteriorWallRowFilter();
        }

        /// <summary>
        /// Shows the exterior-wall rows of the checked projects and materials that match the
        /// lookup; rows whose formula cannot be worked out are red.
        /// </summary>
        private void SetExteriorWallRowFilter()
        {
            string systemtype = "外墙保温";
            DataView dv = dgv_ExteriorWall.DataSource as DataView;
            if (dv == null) return;
            dv.RowFilter = string.Format("系统名称='{0}'", Guid.NewGuid());
            if (!conditiondics.ContainsKey(systemtype)) return;
            var conditions = conditiondics[systemtype];
            dv.RowFilter = string.Format("projectid in ('{0}','{1}') and textureid in ('{0}','{2}')", Guid.NewGuid(), string.Join("','", conditions[operationenum.Project]), string.Join("','", conditions[operationenum.Texture]))
                + GetLookupFilter(com_ExteriorWalllookupfield, com_ExteriorWalllookupcondition, txt_ExteriorWalllookuptext);
            foreach (DataGridViewRow row in dgv_ExteriorWall.Rows)
                if (!(bool)row.Cells["iscalc"].Value) row.DefaultCellStyle.BackColor = System.Drawing.Color.Red;
        }

        #region 过滤查找条件 修改查找条件会改变setExteriorWallRowFilter() 即dv.rowfilter的值

        //修改Position的对象(前塔展示的内容)
        private void com_ExteriorWalllookupfield_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each lookup control change rebuilds the whole filter rather than adjusting the
            // previous one.
            SetExteriorWallRowFilter();
        }

        //修改Position的条件(展示的内容)
        private void com_ExteriorWalllookupcondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetExteriorWallRowFilter();
        }

        //修改Position的文本框
        private void txt_ExteriorWalllookuptext_TextChanged(object sender, EventArgs e)
        {
            SetExteriorWallRowFilter();
        }
        #endregion

        #region 修改计算式按钮响应事件

        private void bt_ExteriorWallReplaceCalc_Click(object sender, EventArgs e)
        {
            DataGridView dgv = dgv_ExteriorWall;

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

                // Requires a Position list stored under "外墙保温"; the indexer throws otherwise.
                Frm_ReplacementCalculationFormula frm = new Frm_ReplacementCalculationFormula("外墙保温", ids, conditiondics["外墙保温"][operationenum.Position]);     //获得选中行的材质，应用多个复选匡来选择最后的类型（做好则只显示和先选择的一样的类型）

                // The table is written back and rows recolored only when the dialog returns OK.
                if (frm.ShowDialog() == DialogResult.OK) RefreshDataAndColor(dgv, frm.actiondics, "waterid");

            }
        }
        #endregion

        #region 选择后发送信息给SumToLocation窗体显示统计

        private void dgv_ExteriorWall_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
            DataGridView dgv = sender as DataGridView;
            if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0) return;

            List<string> ids = new List<string>();

            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                // System id first, then record id, each added once across all selected cells.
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

        #endregion
    }
}
