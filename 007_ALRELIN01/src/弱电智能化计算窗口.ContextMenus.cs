/*
 * Builds the material tree and context menus of the low-voltage calculation window and edits the
 * formula grid from them. SetContextMenu attaches a data model and a right-click menu to each
 * texture node. toolStripItemAddClick wires the leaf menu items to toolStripMenuItem_Click, which
 * rewrites the rows selected in dgv_data through its bound DataTable and marks bt_Save red. Other
 * handlers multiply formulas by a factor, insert rows, tint result rows, and send the handles of
 * the selected result entities to CAD. Selected cells are always reduced to distinct row indexes
 * first, because one row can have several cells selected.
 */
using AutoCAD;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        private void PipeSet_Click(object sender, EventArgs e)
        {
            // Only cells in the column headed "导管规格" that hold non-blank text are considered;
            // other selected cells are ignored.
            foreach (DataGridViewCell cell in dgv_data.SelectedCells)
            {
                if (dgv_data.Columns[cell.ColumnIndex].HeaderText == "导管规格")
                {
                    if (cell.Value != null && !string.IsNullOrEmpty(cell.Value.ToString().Trim()))
                    {
                        // A laying method already after the pipe code ("SC20 暗配") is replaced by the
                        // chosen one, giving "SC20 明配" as MatchCableHead writes it.
                        var v = Regex.Replace(cell.Value.ToString().Trim(), @"\s*(明配|吊顶内敷设|埋地敷设|钢结构配管|暗配)$", "");
                        v += " " + (sender as ToolStripMenuItem).ToString().Trim();
                        cell.Value = v;
                    }
                }
            }
        }

        private void toolStripMenuItemAddOrInsert_Click(object sender, EventArgs e)
        {
            // The tag's last ':'-separated part is the row count, so a tag ending in ":5" inserts
            // 5 rows; int.Parse throws if that part is not an integer.
            string str = (sender as ToolStripMenuItem).Tag.ToString();
            int rows = int.Parse(str.Split(new char[] { ':' }).LastOrDefault());
            InsertRows(rows);
        }

        /// <summary>
        /// 菜单项点击
        /// </summary>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            int level = 0;//菜单级数
            var clickItem = sender as ToolStripMenuItem;
            //菜单只计配管
            if (clickItem.Text == "只计配管")
                return;
            // The edits only apply when the current tree node's parent is one of the wire stock
            // textures in StaticHelper.WeakCurrentWireStockTextures.
            if (thisnode == null || thisnode.Parent == null || !StaticHelper.WeakCurrentWireStockTextures.Contains(thisnode.Parent.Text))
                return;

            // The list is filled from the clicked item up through each OwnerItem to the top-level
            // menu, so it starts with the leaf and ends with the root; its length is the menu
            // depth.
            List<string> clickStringList = new List<string>();
            ToolStripItem menu = clickItem.OwnerItem;
            clickStringList.Add(clickItem.Text);
            while (true)
            {
                if (menu == null)
                    break;
                clickStringList.Add(menu.Text);
                menu = menu.OwnerItem;
                level++;
            }
            // A top-level item does not rename anything; it expands the values of the column after
            // SupplyCalculateColumnIndex into new rows at the selected row.
            if (clickStringList.Count == 1)//菜单为一级菜单
            {
                if (dgv_data.SelectedCells.Count == 0)
                    return;
                int getCellRowIndex = dgv_data.SelectedCells[0].RowIndex;//获取选中列的行序号
                List<string> valueList = new List<string>();//所有需要统计的值
                for (int i = 0; i < dgv_data.RowCount; i++)
                {
                    // Only non-blank values from every grid row are gathered, not just the
                    // selected rows.
                    if (dgv_data.Rows[i].Cells[StaticHelper.SupplyCalculateColumnIndex + 1].Value != null && !string.IsNullOrEmpty(dgv_data.Rows[i].Cells[StaticHelper.SupplyCalculateColumnIndex + 1].Value.ToString().Trim()))
                        valueList.Add((dgv_data.Rows[i].Cells[StaticHelper.SupplyCalculateColumnIndex + 1].Value.ToString()));
                }

                string numberReg = @"\d+(\.\d+)?";
                Regex factor = new Regex(numberReg);

                // Number tokens matched by the regex, such as "12" or "3.5", are passed to GetSum;
                // each returned entry gives the name in its first element and the formula in its
                // last.
                var numbers = GetSum(valueList.ToArray(), factor);
                if (numbers == null)
                    return;
                var dt = dgv_data.DataSource as DataTable;
                if (dt == null)
                    return;
                // All blank rows are inserted first so the fill loop below can write consecutive
                // indexes; with the selected row at 3 and two entries, rows 3 and 4 are inserted
                // and filled in order of each entry's first element.
                for (int i = 0; i < numbers.Count; i++)
                {
                    dt.Rows.InsertAt(dt.NewRow(), getCellRowIndex + i);
                }
                foreach (var info in numbers.OrderBy(predicate => predicate[0]))
                {
                    dt.Rows[getCellRowIndex]["名称"] = info.FirstOrDefault();
                    dt.Rows[getCellRowIndex]["计算式"] = info.LastOrDefault();
                    getCellRowIndex++;
                }
            }
            else if (clickStringList.Count == 2 && clickStringList.Contains("配管形式"))//菜单为二级菜单且包含配管形式
            {
                // After reversing, the list runs root first, so the last element is the clicked
                // laying type.
                clickStringList.Reverse();
                var clickMenu = clickStringList.LastOrDefault();
                if (dgv_data.SelectedCells.Count == 0)
                    return;
                List<int> selectCellIndex = new List<int>();
                foreach (DataGridViewCell cell in dgv_data.SelectedCells)
                {
                    if (selectCellIndex.Contains(cell.RowIndex)) continue;
                    selectCellIndex.Add(cell.RowIndex);
                }
                var dt = dgv_data.DataSource as DataTable;
                if (dt == null)
                    return;
                foreach (int item in selectCellIndex)
                {
                    object o = dt.Rows[item]["导管规格"];
                    Regex factor = new Regex(@"[\u4e00-\u9fa5]+");
                    // The first run of Chinese characters in the conduit spec is taken as the
                    // existing laying type.
                    var gg = factor.Match(dt.Rows[item]["导管规格"].ToString());

                    // With a menu text of "明敷", "SC20 暗敷" becomes "SC20 明敷" and "SC20" becomes
                    // "SC20 明敷". Replace changes every occurrence of the matched run. A DBNull
                    // cell gives an empty string, so it gets " 明敷" appended.
                    if (o != null && !string.IsNullOrEmpty(gg.Value))
                        dt.Rows[item]["导管规格"] = o.ToString().Replace(gg.Value, clickMenu);
                    else dt.Rows[item]["导管规格"] = dt.Rows[item]["导管规格"] + " " + clickMenu;
                }
            }
            else
            {
                // Any other depth, including a two-level path without "配管形式", joins the path root
                // first with spaces; a path A > B > C writes "A B C" into 名称 of each selected row.
                clickStringList.Reverse();
                var clickMenu = string.Join(" ", clickStringList);
                if (dgv_data.SelectedCells.Count == 0)
                    return;
                List<int> selectCellIndex = new List<int>();
                foreach (DataGridViewCell cell in dgv_data.SelectedCells)
                {
                    if (selectCellIndex.Contains(cell.RowIndex)) continue;
                    selectCellIndex.Add(cell.RowIndex);
                }
                var dt = dgv_data.DataSource as DataTable;
                if (dt == null)
                    return;
                foreach (int item in selectCellIndex)
                {
                    dt.Rows[item]["名称"] = clickMenu;
                }
            }

            // Only paths that reach this point turn the save button red; each early return above
            // leaves it unchanged.
            bt_Save.BackColor = Color.Red;
        }

        /// <summary>
        /// Applies a factor from Frm_Multipliedbymultiple to the 计算式 cell of each selected row that
        /// holds a non-blank formula.
        /// </summary>
        private void 乘倍数ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_data.SelectedCells != null && dgv_data.SelectedCells.Count > 0)
            {
                List<int> rowIndexs = new List<int>();
                foreach (DataGridViewCell item in dgv_data.SelectedCells)
                {
                    if (rowIndexs.Contains(item.RowIndex)) continue;
                    rowIndexs.Add(item.RowIndex);
                }
                List<DataGridViewCell> cells = new List<DataGridViewCell>();      //存储有单元格数据的集合  
                foreach (var index in rowIndexs)
                {
                    if (this.dgv_data.Rows[index].Cells["计算式"].Value == null) continue;
                    if (!string.IsNullOrEmpty(this.dgv_data.Rows[index].Cells["计算式"].Value.ToString().Trim()))
                        cells.Add(dgv_data.Rows[index].Cells["计算式"]);
                }
                if (cells.Count == 0)
                {
                    NoticeBox.ShowBox("请选择有效的计算式！");
                    return;
                }
                Frm_Multipliedbymultiple frmMultipliedbymultiple = new Frm_Multipliedbymultiple();
                DialogResult result = frmMultipliedbymultiple.ShowDialog();
                if (result == DialogResult.OK)//转换后则关闭窗体
                {
                    foreach (var cell in cells)
                    {
                        var cellvalue = cell.Value.ToString();
                        // A ")*" followed by digits anywhere in the formula marks it as already
                        // multiplied.
                        Regex regex = new Regex(@"\)\*\d+", RegexOptions.IgnoreCase);
                        string sign = regex.Match(cell.Value.ToString()).Value;//标记  
                        // An unmarked formula is wrapped, so "a+b" with a factor of 2 becomes
                        // "(a+b)*2".
                        if (string.IsNullOrEmpty(sign))
                            cellvalue = string.Format("({0})*{1}", cellvalue, frmMultipliedbymultiple.multiple);
                        else
                        {
                            // A marked formula goes through StaticHelper.NormalizeExpression, and everything after
                            // its last '*' is then replaced. If the text is still "(a+b)*2", a
                            // factor of 3 gives "(a+b)*3", so the factor is swapped rather than
                            // stacked.
                            cellvalue = StaticHelper.NormalizeExpression(cellvalue);
                            var lastindex = cellvalue.LastIndexOf('*');
                            cellvalue = string.Format("{0}{1}", cellvalue.Substring(0, lastindex + 1), frmMultipliedbymultiple.multiple);
                        }
                        cell.Value = cellvalue;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the CAD handles of the selected result rows, colors those rows' first cell, and
        /// passes the handles to DBFunction.func_Location.
        /// </summary>
        private void 选中项定位到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_Result.SelectedCells.Count != 0)
            {
                List<int> selectCellIndex = new List<int>();
                foreach (DataGridViewCell cell in dgv_Result.SelectedCells)
                {
                    if (selectCellIndex.Contains(cell.RowIndex)) continue;
                    selectCellIndex.Add(cell.RowIndex);
                }
                List<string> KeyAndValues = new List<string>();
                foreach (int item in selectCellIndex)
                {
                    // Rows whose third cell does not hold an AcadEntity are skipped; they are
                    // neither colored nor located.
                    if (dgv_Result.Rows[item].Cells[2].Value == null || !(dgv_Result.Rows[item].Cells[2].Value is AcadEntity))
                        continue;
                    KeyAndValues.Add((dgv_Result.Rows[item].Cells[2].Value as AcadEntity).Handle);
                    dgv_Result.Rows[item].Cells[0].Style.BackColor = Color.FromArgb(255, 55, 149, 90);
                }
                // func_Location is called only when at least one handle was found.
                if (KeyAndValues.Count != 0)
                    DBFunction.func_Location(KeyAndValues);
            }

        }

        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            // The 10, 20 and 50 handlers differ only in the row count they pass to
            // InsertCopyLines.
            InsertCopyLines(10);
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            InsertCopyLines(20);
        }

        private void toolStripMenuItem6_Click(object sender, EventArgs e)
        {
            InsertCopyLines(50);
        }

        /// <summary>
        /// 根据系统ID定位到下拉框
        /// </summary>
        public void ToLocationBySystemID(string systemid)
        {
            // Selects the first combo item whose ID matches. If none matches, the current
            // selection stays as it was. Every item is expected to be a SystemModel.
            for (int i = 0; i < com_System.Items.Count; i++)
            {
                var v = com_System.Items[i] as SystemModel;
                if (v.ID == systemid)
                {
                    com_System.SelectedIndex = i;
                    break;
                }
            }
        }

        #region 节点右键
        /// <summary>
        /// 重写节点右击事件，在弹出菜单的时候显示选中节点
        /// </summary>
        /// <param name="treenode">父节点</param>
        /// <param name="texturemodel">传入材质类型</param>
        /// <param name="node">要添加的子节点</param>
        /// <param name="weakcurrentlist">当前系统中非灯具的材质类型参数列表</param>
        private bool SetContextMenu(TreeNode treenode, TextureModel texturemodel, TreeNode node, List<WeakCurrentModel> weakcurrentlist = null)
        {
            // exist starts true, so a lamp texture with no system selected, or a non-lamp texture
            // called without weakcurrentlist, is reported as existing.
            bool exist = true;
            bool isTextureLamp = StaticHelper.WeakCurrentLampTextures.Contains(texturemodel.textureType);
            node.Text = texturemodel.name;
            // The node reuses the basic model already loaded for this texture; if none is found, a
            // new one is made with a fresh GUID, the currently selected system's ID and multiple
            // "1" (the factor the big table's formulas take from it), as a new power box gets.
            WeakCurrentBasicModel firstweakcurrentbasic = weakCurrentBasicList.FirstOrDefault(predicate => predicate.TextureID == texturemodel.ID);
            if (firstweakcurrentbasic == null)
            {
                firstweakcurrentbasic = new WeakCurrentBasicModel()
                {
                    ID = Guid.NewGuid().ToString(),
                    TextureID = texturemodel.ID,
                    systemid = com_System.SelectedItem == null ? null : (com_System.SelectedItem as SystemModel).ID,
                    name = texturemodel.name,
                    textureType = texturemodel.textureType,
                    Multiple = "1",
                };
            }
            var temp = tables.FirstOrDefault(predicate => predicate.Key.TextureID == texturemodel.ID);
            // The lookup on tables yields a default pair when nothing matches, so a null Key means
            // no match. A matching key's ID replaces the model's ID, which the non-lamp existence
            // check below relies on.
            if (temp.Key != null)
            {
                firstweakcurrentbasic.ID = temp.Key.ID;
            }
            firstweakcurrentbasic.name = texturemodel.name;
            node.Name = string.Format("node_{0}", firstweakcurrentbasic.TextureID);
            firstweakcurrentbasic.textureType = texturemodel.textureType;
            // Each menu item's Tag carries the object its handler needs: the texture model for add
            // and big table, the basic model for copy, and the node itself for rename.
            node.Tag = firstweakcurrentbasic;
            MenuItem add = new MenuItem("添加、查询材质", 添加ToolStripMenuItem_Click);
            add.Tag = texturemodel;
            MenuItem copy = new MenuItem("复制该材质", 复制ToolStripMenuItem_Click);
            copy.Tag = node.Tag;
            MenuItem rename = new MenuItem("重命名", 重命名ToolStripMenuItem_Click);
            rename.Tag = node;
            MenuItem bigtable = new MenuItem("转到大表", 转到大表ToolStripMenuItem_Click);
            ContextMenu contextMenu = new ContextMenu();
            MenuItem ExpandAll = new MenuItem("展开所有节点", new EventHandler((sender, e) => { tree_Texture.ExpandAll(); }));
            MenuItem CollapseAll = new MenuItem("折叠所有节点", new EventHandler((sender, e) => { tree_Texture.CollapseAll(); }));
            bigtable.Tag = texturemodel;
            contextMenu.MenuItems.Add(add);
            contextMenu.MenuItems.Add(copy);
            contextMenu.MenuItems.Add(rename);
            contextMenu.MenuItems.Add(bigtable);
            contextMenu.MenuItems.Add(ExpandAll);
            contextMenu.MenuItems.Add(CollapseAll);
            node.ContextMenu = contextMenu;
            node.ImageKey = @"file1.png";
            // Lamp textures are checked in the lamp store under the key "systemID.textureID";
            // other textures are matched by basic model ID against weakcurrentlist.
            if (isTextureLamp)
            {
                if (com_System.SelectedItem != null)
                    exist = BllInstance.Lampsbll.IsExists(string.Format("{0}.{1}", (com_System.SelectedItem as SystemModel).ID, firstweakcurrentbasic.TextureID));
            }
            else
            {
                if (weakcurrentlist != null)
                    exist = weakcurrentlist.Exists(predicate => predicate.材质类型ID == firstweakcurrentbasic.ID);
            }
            // file2.png marks nodes that already have data; others keep file1.png. The node is
            // added to treenode in either case, and the same flag is returned.
            if (exist) node.ImageKey = @"file2.png";
            treenode.Nodes.Add(node);
            return exist;
        }

        /// <summary>
        /// 计入统计
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddToScale(object sender, EventArgs e)
        {
            var cells = dgv_Result.SelectedCells;
            if (cells == null || cells.Count == 0)
            {
                NoticeBox.ShowBox("请选择要添加到倍数的数据！");
                return;
            }
            List<int> cellindexs = new List<int>();
            foreach (DataGridViewCell item in cells)
            {
                if (!cellindexs.Contains(item.RowIndex)) cellindexs.Add(item.RowIndex);
            }
            foreach (int index in cellindexs)
            {
                // Only columns from index 2 onward are colored green; the first two columns keep
                // their style.
                for (int i = 2; i < dgv_Result.ColumnCount; i++)
                {
                    dgv_Result.Rows[index].Cells[i].Style.BackColor = Color.Green;
                }
            }

        }
        #endregion

        /// <summary>
        /// 右键菜单添加Click事件
        /// </summary>
        /// <param name="toolStripMenuItem"></param>
        private void toolStripItemAddClick(ToolStripMenuItem toolStripMenuItem)
        {
            // Recurses through the menu tree and subscribes toolStripMenuItem_Click only on leaf
            // items, so items that open submenus do not run it. Each call subscribes again, so
            // running it twice on the same menu makes a click fire the handler twice.
            var count = toolStripMenuItem.DropDownItems.Count;
            if (count == 0)
            {
                toolStripMenuItem.Click += toolStripMenuItem_Click;
                return;
            }
            foreach (ToolStripMenuItem item in toolStripMenuItem.DropDownItems)
            {
                toolStripItemAddClick(item);
            }
        }
    }
}
