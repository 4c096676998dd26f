/*
 * Handles the context menus of the distribution-box tree (tree_EleBox), the data grid (dgv_data)
 * and the result grid (dgv_Result). The tree handlers send the selected system ID and box ID as a
 * message, collapse the tree, or reorder boxes and then rebuild the tree and reselect the same
 * node by name. Most grid handlers first turn the selected cells into a list of distinct row
 * indexes. They then delete those rows, set a mark through UpdateMark, send data from the rows to
 * Frm_ReplaceTemplate or Frm_Replace and write the results back, or insert as many rows as the
 * menu tag names. AddToScale colours the chosen result rows and adds their count to txt_Multiple.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Jalrelio.Windows.Messaging;
namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form,IMessageFilter
    {
        #region 右键菜单事件

        //转到大表事件(跨窗口事件)
        private void 转到大表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag carries the tree node the menu was opened on. When it holds no
            // TreeNode, or the node has no Tag, no message is sent.
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            TreeNode node = mi.Tag as TreeNode;

            if (node != null && node.Tag != null)
            {
                // The payload is a two-item list, the selected system's ID and then the box's ID,
                // sent under the token "TextureToLocation".
                ElectricalBasicModel ebm = node.Tag as ElectricalBasicModel;
                //跳转配电大表
                messenger.Send(new Jalrelio.Windows.Messaging.Message<List<string>>(new List<string>() { (this.com_System.SelectedItem as SystemModel).ID, ebm.ID }), "TextureToLocation");
            }
        }
        //折叠所有节点
        private void 折叠所有ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.tree_EleBox.CollapseAll();
        }
        //调整名称顺序
        private void 调整配电箱顺序ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            Frm_OrderPowerDistributionBox f = new Frm_OrderPowerDistributionBox(this.com_System.SelectedItem as SystemModel);

            if (f.ShowDialog() == DialogResult.OK)
            {
                // The selected node's Name is saved first because clearing and reloading replaces
                // every child node object, so the old reference cannot be reselected. Only the
                // children of the first root node are cleared before LoadTreeView refills them.
                var tag = this.tree_EleBox.SelectedNode.Name;

                this.tree_EleBox.Nodes[0].Nodes.Clear();
                LoadTreeView();

                // Find with true searches every level for nodes whose Name equals the saved key.
                // If it finds none, the selection is left unchanged.
                var nodes = this.tree_EleBox.Nodes.Find(tag, true);

                if(nodes != null && nodes.Length != 0)
                   this.tree_EleBox.SelectedNode = nodes.FirstOrDefault();
            }
        }
        //管径大小
        private void PipeSet_Click(object sender, EventArgs e)
        { 

            var selectCells =this.dgv_data.SelectedCells;

            foreach (DataGridViewCell cell in selectCells)
            {
                if (dgv_data.Columns[cell.ColumnIndex].HeaderText == "导管规格")
                {
                    if (cell.Value != null && !string.IsNullOrEmpty(cell.Value.ToString().Trim()))
                    {
                       string aa= System.Text.RegularExpressions.Regex.Replace(cell.Value.ToString().Trim(), @"\s*(明配|吊顶内敷设|埋地敷设|钢结构配管|暗配)$", "");

                       aa += " " + ((ToolStripMenuItem)sender).ToString().Trim();
                       cell.Value = aa;
                    }
                }
            }
        }
        //进数据画树
        private void tree_EleBox_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            //背景设为白色
            e.Graphics.FillRectangle(Brushes.White, e.Node.Bounds);

            //判断是否选中若选中笔刷并绘制
            //非选中无需被笔刷绘制 直接文本输出即可 保留新的文本输出法的原因是可以控制大小宽度和高度
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                //填充选中背景     笔刷       笔刷左偏移一格          节点边界
                e.Graphics.FillRectangle(Brushes.DodgerBlue, new Rectangle(e.Node.Bounds.Left - 1, e.Node.Bounds.Top, e.Node.Bounds.Width + 1, e.Node.Bounds.Height));

                //绘制文本              文本绘制区          绘制区样式          填充色                 偏移量  
                e.Graphics.DrawString(e.Node.Text, tree_EleBox.Font, Brushes.White, new Rectangle(e.Node.Bounds.Left - 1, e.Node.Bounds.Top, e.Node.Bounds.Width + 5, e.Node.Bounds.Height - 1));
            }
            else
            {
                // Unselected nodes are left to the system's default drawing. Only the selected
                // node is custom drawn, as white text on a DodgerBlue rectangle moved one pixel to
                // the left.
                e.DrawDefault = true;
            }
        }
        //删除所选行
        private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (this.dgv_data == null || this.dgv_data.SelectedCells.Count == 0)
                return;
            // A cell's row index is added only once, so selecting three cells in one row counts
            // that row once.
            List<int> idxes = new List<int>();
            foreach (DataGridViewCell item in dgv_data.SelectedCells)
            {
                if (!idxes.Contains(item.RowIndex))
                    idxes.Add(item.RowIndex);
            }

            // Rows are removed from the highest index down so the indexes still to be removed stay
            // valid. With rows 2 and 5 selected, 5 goes first and row 2 keeps its index; removing
            // 2 first would shift row 5 to index 4 and delete the wrong row.
            foreach (var item in idxes.OrderByDescending(predicate => predicate))
            {
                this.dgv_data.Rows.RemoveAt(item);
            }
        }

        /// <summary>
        /// 只计配管
        /// </summary>
        private void 只计配管ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("只计配管");

        /// <summary>
        /// 只计配线
        /// </summary>
        private void 只计配线ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("只计配线");

        /// <summary>
        /// 开槽
        /// </summary>
        private void 全开槽ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("全开槽");

        /// <summary>
        /// 替换模板。
        /// </summary>
        private void 替换模板ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //选中的行,去除重复添加。
            DataGridViewSelectedCellCollection cell = dgv_data.SelectedCells;
          // The dictionary is keyed by grid row index, so each row is sent to the dialog once.
          // Each value is a three-slot array: the first item from StaticHelper.BinaryDeserialize of the model's
          // location (or null), the formula text, and null.
          Dictionary<int,object[]> rowlineandindexvalues= new Dictionary<int,object[]>();

            //只对选中的数据修改值，修改行数,和修改属性,弹出修改的属性窗口

            foreach (DataGridViewCell item in cell)
            {
                //只对没有角标的数据和标签修改
                if (!rowlineandindexvalues.Keys.Contains(item.RowIndex))
                {
                    //线路编号
                    if (!rowlineandindexvalues.Keys.Contains(item.RowIndex))
                    {
                        //判断有没有计算式，没有就过滤掉
                        var rowobj = dgv_data.Rows[item.RowIndex].Cells["计算式"].Value;
                        //如果计算式为空放弃
                        if (rowobj == null || string.IsNullOrEmpty(rowobj.ToString().Trim()))
                            continue;

                        // Rows with an empty formula or an empty model cell are left out, so the
                        // dialog never sees them.
                        var value = dgv_data.Rows[item.RowIndex].Cells["model"].Value;
                        if (value == null)
                        {
                            continue;
                        }
                        var em = value as ElectricalModel;
                        object[] v = null;
                        // v stays null when the cell holds something other than an
                        // ElectricalModel, and slot 0 is then null.
                        if (em != null)
                            v = StaticHelper.BinaryDeserialize(em.location) as object[];
                        rowlineandindexvalues.Add(item.RowIndex, new object[3] {v == null ? null : v[0], rowobj.ToString(), null });
                    }
                }
            }
            //数据列表。模板列表。选中格的行数(因为编辑行属性) 计算式默认不修改。
            Frm_ReplaceTemplate frm_ReplaceTemplate = new Frm_ReplaceTemplate(tx_Height.Text.Trim(), tx_PreData.Text.Trim(), this.electmodes, rowlineandindexvalues);
            // Any result other than OK returns without touching the grid or the models.
            if (frm_ReplaceTemplate.ShowDialog() == DialogResult.OK)
            {

            }
            else
                return;

            //替换值。
            var values = frm_ReplaceTemplate.rowlineandindexvalues;
            // The dialog returns its dictionary with the same row-index keys. Slot 1 becomes the
            // row's new formula, even for rows whose model is later skipped.
            foreach (var item in values)
            {
                //设置选中行的计算式。
                var rowCell = dgv_data.Rows[item.Key];
                rowCell.Cells["计算式"].Value = item.Value[1];


                //表格的数据模型.
                var electModel = rowCell.Cells["model"].Value;

                if (electModel != null)
                {
                    //赋值数据更新位置数据
                    //需要只替换排列方式。及文本显示内容。
                    var em = electModel as ElectricalModel;
                    if (em != null)
                    {
                        var v = StaticHelper.BinaryDeserialize(em.location);
                        // When BinaryDeserialize yields null, a fresh three-slot array is used, so a model with
                        // no location data still gets one written back.
                        v = v ?? new object[3];

                        if (v != null)
                        {
                            object[] objs = v as object[];
                            if (objs != null)
                            {
                                // Only a three-slot array is updated. Its slot 0 is replaced with
                                // the dialog's first value, and the array is encoded back into
                                // em.location through StaticHelper.BinarySerialize.
                                if (objs.Length == 3)
                                {
                                    objs[0] = item.Value.FirstOrDefault();
                                    em.location = StaticHelper.BinarySerialize(v);
                                    //控件类型
                                    object controlType = item.Value.LastOrDefault();

                                    // A non-null last slot counts as a control type. comboBox1's
                                    // handler is detached so that setting SelectedIndex does not
                                    // run comboBox1_SelectedIndexChanged, then it is reattached.
                                    // Slot 0 must parse as an integer; a value of "2" selects the
                                    // third entry, and text that is not a number makes int.Parse
                                    // throw.
                                    if (controlType != null)
                                    {
                                        //更新模板下拉框列表。
                                        this.comboBox1.SelectedIndexChanged -= comboBox1_SelectedIndexChanged;
                                        this.comboBox1.SelectedIndex = int.Parse(item.Value[0].ToString());
                                        this.comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
                                        em.type = item.Value.LastOrDefault().ToString();
                                    }
                                }

                            }
                        }
                    }
                }

            }

        }

        //替换计算式
        private void 替换计算式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // If a Frm_Replace owned by this window is already open, it is focused and no second
            // one is created.
            foreach (Form f in this.OwnedForms)
            {
                if (f.Name == "Frm_Replace") 
                {
                    f.Focus();
                    return;
                }
            }

            // A red save button stands for unsaved changes. Yes saves by clicking the save button
            // before going on, No goes on without saving, and Cancel stops here.
            if (this.bt_Save.BackColor == Color.Red)
            {
                switch (NoticeBox.ShowBox("关闭提醒", "您有数据没有保存，是否保存后关闭?", System.Windows.Forms.MessageBoxButtons.YesNoCancel))
                {
                    case System.Windows.Forms.DialogResult.No:
                        break;
                    case System.Windows.Forms.DialogResult.Yes:
                        this.bt_Save.PerformClick();
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        return;
                }
            }       
                // Only a grid bound to a DataTable can be processed; any other data source ends
                // the handler.
                DataTable result = this.dgv_data.DataSource as DataTable;    
                if (result == null)
                    return;            
            //新的数据源
                DataTable nResult = result.Copy();
                nResult.Rows.Clear();
            //将选中行的数据添加到新的数据集合中
                List<int> rowIndex = new List<int>();
                if (dgv_data.SelectedCells.Count > 0)
                {
                    foreach (DataGridViewCell item in dgv_data.SelectedCells)
                    {
                        if (!rowIndex.Contains(item.RowIndex))
                            rowIndex.Add(item.RowIndex);
                    }
                }
                foreach (var item in rowIndex)
                {
                    // Each grid row is mapped to its bound table row, so the grid order need not
                    // match the table order.
                    nResult.Rows.Add((dgv_data.Rows[item].DataBoundItem as DataRowView).Row.ItemArray);
                }

            //在新的数据中添加新的列。并将选中行修改并赋值
                nResult.Columns.Add("ProjectID");
                nResult.Columns.Add("OrderID");
                nResult.Columns.Add("obj",typeof(object[]));

                foreach (DataRow row in nResult.Rows)
                {
                    // If any selected row lacks an ElectricalModel, a notice is shown and no
                    // replace window opens.
                    var obj = row["model"];
                    if (obj == null)
                    {
                        NoticeBox.ShowBox("该行没有数据！");
                        return;
                    }
                    var model = obj as ElectricalModel;
                    if (model == null)
                    {
                        NoticeBox.ShowBox("该行没有数据！");
                        return;
                    }

                    // Every row gets the ID of the box node currently selected in the tree.
                    row["ProjectID"] = (this.tree_EleBox.SelectedNode.Tag as ElectricalBasicModel).ID;
                    row["OrderID"] = model.OrderID;
                    row["obj"] = new object[] { typeof(ElectricalModel), model };
                }

            //显示替换窗体，传入对象
            ALRELIN._0._1.Frm_Replace replace=new Frm_Replace(nResult.DefaultView);
            replace.Owner = this;
            // ReplaceAction is handed to the window as its callback. The window is shown modeless
            // but owned, so the OwnedForms check above finds it next time.
            replace.action = ReplaceAction;
            replace.Show();
              
        }
        private void 替换为上翻ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeModel(true);
        }
        private void 替换为下翻ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeModel(false);
        }
        #endregion

        #region 二级菜单事件
        /// <summary>
        /// 传入计算式    返回字典键值对
        /// </summary>
        /// <param name="strs"></param>
        /// <returns></returns>
        private Dictionary<string,string> GetKeyAndValue(string strs)
        {
            // The formula is split on '+', and each "[key]text" piece starts or extends that key's
            // entry. A piece without brackets is added to the key of the piece before it.
            // For "[YL]+[标注]1+2+[长度]3"
            // the result is 标注 = "[YL]+1+2" and 长度 = "3": the "[YL]+" prefix is removed first and
            // put back only on 标注. A piece without brackets before any key, as in the formula
            // below, has no key to go to and is left out.
            Dictionary<string, string> keyValues = new Dictionary<string, string>();
            bool  isreplace = strs.Contains("[YL]");

            strs = strs.Replace("[YL]+", string.Empty);
            //[YL]+252.6=63.1+252.6=63.1+63.1
            string lastKey = null;
            foreach (var item1 in strs.Split('+'))
            {
                //找到计算式特征
                var ll = item1.LastIndexOf('[');
                var rr = item1.LastIndexOf(']');
                //没有找到特征时并入最后一项
                if (ll == -1 || rr == -1)
                {
                     if (lastKey == null) continue;
                     string  value = keyValues[lastKey];
                     value = value + "+" + item1;

                     keyValues[lastKey] = value;
                }
                else
                {

                    //取key
                    var key = item1.Substring(ll + 1, rr - ll - 1);
                    lastKey = key;
                    //去括号后面的text
                    var text = item1.Substring(rr + 1, item1.Length - rr - 1);

                    //判断是否有当前建，有相加并去除+号，没有添加key。并赋值
                    if (!keyValues.ContainsKey(key))
                        keyValues.Add(key, string.Empty);


                    // A repeated key adds its text after a '+', and the outer Trim drops the
                    // leading '+' the first time, when the value is still empty.
                    keyValues[key] = (keyValues[key].Trim('+') + "+" + text.Trim('+')).Trim('+');

                    if (key == "标注" && isreplace && !keyValues[key].StartsWith("[YL]+"))
                        keyValues[key] = "[YL]+" + keyValues[key];
                }
            }
            return keyValues;
        }

        //按菜单插入行
        private void toolStripMenuItemAddOrInsert_Click(object sender, EventArgs e)
        {

            //获取菜单中的行数
           ToolStripMenuItem item= sender as ToolStripMenuItem;

            // The row count is the part of the tag after its last ':'; a tag of "插入:3" inserts 3
            // rows. A tag with no colon is parsed whole, and text that is not a number makes
            // int.Parse throw.
            string menu1name = item.Tag.ToString();

           var text= menu1name.Split(':').LastOrDefault();
            int linecount = int.Parse(text);
            InsertRows(linecount);
        }
        #endregion

        #region 数码缩放系数
        //添加到放大系数
        private void AddToScale(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection cells = this.dgv_Result.SelectedCells;

            if(cells==null)
            {

                NoticeBox.ShowBox("请选择要添加到倍数的数据！");
                return;   
            }
            if (cells.Count == 0)
            {
                NoticeBox.ShowBox("请选择要添加到倍数的数据！");
                return;   

            }

            //获取选择的行号。
            List<int> rows = new List<int>();
            // Each selected row is counted once, however many of its cells are selected.
            foreach (DataGridViewCell cell in cells)
            {
                if (!rows.Contains(cell.RowIndex))
                    rows.Add(cell.RowIndex);
            }

            //选中行变色。
            foreach (var i in rows)
            {
                // Every cell of each chosen row turns green to show which rows went into the
                // multiple.
                for (int j = 0; j < dgv_Result.ColumnCount; j++)
                {
                    dgv_Result.Rows[i].Cells[j].Style.BackColor = Color.Green;
                }
            }

            //增加倍数。

            int m = -1;
           // Text that is not a number, or is negative, counts as 0. With "4" in the box and 3
           // rows chosen the box shows "7"; with "abc" and 2 rows it shows "2".
           if(!  int.TryParse(this.txt_Multiple.Text, out m)||m<0)
               m = 0;

            this.txt_Multiple.Text =( rows.Count + m).ToString();
        }
        #endregion
    }
}
