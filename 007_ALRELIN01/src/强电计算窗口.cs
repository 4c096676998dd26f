/*
 * The members of the power window that its other parts call or its designer wires and that no
 * file held: loading a box's circuits into the grid when its tree node is clicked or entered,
 * the pop-up editor's handlers, the context-menu handlers of the tree and the grid, the menus
 * built from the quota type's ElectricalMenuDics, marks, cable-head sums and the CAD picks. The
 * grid is bound to one DataTable per box, kept in tables until it is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AutoCAD;
using CADLocation;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        #region 配电箱树
        /// <summary>
        /// 点击节点：记下节点供右键菜单使用；左键选中并载入该节点。
        /// </summary>
        private void tree_EleBox_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node == null) return;
            // The menu handlers read the node they were opened on from their item's Tag.
            foreach (ToolStripItem item in contextMenuStrip_系统图分部.Items) item.Tag = e.Node;
            foreach (ToolStripItem item in contextMenuStrip_配电箱.Items) item.Tag = e.Node;
            tree_EleBox.SelectedNode = e.Node;
            if (e.Button != MouseButtons.Left) return;
            thisnode = e.Node;
            tree_EleBox_KeyDown(tree_EleBox, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// 回车载入thisnode：系统图分部展开或折叠，配电箱则载入倍数、层高、预留、起点和回路表格。
        /// </summary>
        private void tree_EleBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || thisnode == null) return;
            // The previous box's icon shows whether its table holds any circuit.
            if (lastnode != null && lastnode != thisnode && lastnode.Tag is ElectricalBasicModel)
            {
                var lastpair = tables.FirstOrDefault(c => c.Key.ID == (lastnode.Tag as ElectricalBasicModel).ID);
                if (lastpair.Value != null)
                    lastnode.ImageKey = lastpair.Value.Rows.Cast<DataRow>().Any(r => r["model"] is ElectricalModel) ? "file2.png" : "file1.png";
            }
            ElectricalBasicModel model = thisnode.Tag as ElectricalBasicModel;
            if (model == null)
            {
                if (thisnode.IsExpanded) thisnode.Collapse();
                else thisnode.Expand();
                dgv_data.DataSource = null;
                lastnode = thisnode;
                return;
            }
            txt_Multiple.Text = model.Multiple;
            txt_Multiple.Tag = StaticHelper.BinaryDeserialize(model.Multiplelocation);
            tx_Height.LostFocus -= valueChange;
            tx_PreData.LostFocus -= valueChange;
            if (!string.IsNullOrEmpty(model.layerHeight)) tx_Height.Text = model.layerHeight;
            if (string.IsNullOrEmpty(tx_Height.Text.Trim())) tx_Height.Text = "3";
            tx_PreData.Text = model.Retain;
            tx_Height.LostFocus += valueChange;
            tx_PreData.LostFocus += valueChange;
            GetStartPoint();
            // A box is read from the database once; later visits show the table kept in tables.
            DataTable dt = tables.FirstOrDefault(c => c.Key.ID == model.ID).Value;
            if (dt == null)
            {
                dt = new DataTable();
                dt.Columns.Add("回路");
                dt.Columns.Add("名称");
                dt.Columns.Add("导管规格");
                dt.Columns.Add("末端负荷");
                dt.Columns.Add("计算式");
                dt.Columns.Add("倍数");
                dt.Columns.Add("标注", typeof(object));
                dt.Columns.Add("model", typeof(object));
                foreach (ElectricalModel ent in BllInstance.Electricalbll.GetList(new[] { model.ID }))
                    dt.Rows.Add(ent.loop, ent.ExtName, ent.specifications, ent.endload, ent.ExtCalc, ent.Multiple, ent.sign, ent);
                // Twenty blank rows below the circuits take new entries.
                for (int i = 0; i < 20; i++) dt.Rows.Add(dt.NewRow());
                tables.Add(model, dt);
            }
            dgv_data.DataSource = dt;
            foreach (DataGridViewColumn column in dgv_data.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgv_data.Columns["model"].Visible = false;
            dgv_data.Columns["回路"].Width = 40;
            dgv_data.Columns["名称"].Width = 160;
            dgv_data.Columns["导管规格"].Width = 70;
            dgv_data.Columns["末端负荷"].Width = 70;
            dgv_data.Columns["计算式"].Width = 230;
            dgv_data.Columns["倍数"].Width = 40;
            dgv_data.Columns["标注"].Width = 40;
            for (int t = 0; t < dgv_data.RowCount; t++)
            {
                var value = dgv_data.Rows[t].Cells["计算式"].Value;
                if (value != null && value != DBNull.Value && !string.IsNullOrEmpty(value.ToString()))
                    CheckedCalc(value.ToString(), t);
                dgv_data.Rows[t].Cells["标注"].Style.BackColor = Color.Gray;
            }
            lastnode = thisnode;
            selectedpowerdistributionboxnode = thisnode;
        }

        /// <summary>
        /// 展开所有操作
        /// </summary>
        private void 展开所有ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tree_EleBox.ExpandAll();
        }

        private void 删除系统图分部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag carries the node it was opened for; without one, nothing
            // happens.
            TreeNode node = (sender as ToolStripMenuItem).Tag as TreeNode;
            if (node == null)
                return;

            DictionaryModel dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            // A missing record or a null result from StaticHelper.BinaryDeserialize means there are no stored
            // sections, so the user is told and nothing is deleted.
            if (dictionary == null || StaticHelper.BinaryDeserialize(dictionary.value) == null)
            {
                NoticeBox.ShowBox("没有系统图分部，无法删除！", null);
                return;
            }

            string systemID = (com_System.SelectedItem as SystemModel).ID;
            Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> systems = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            // The selected system and this section name must both be keys in the stored map. If
            // either is missing, a NullReferenceException with an explanatory message is thrown.
            if (!systems.ContainsKey(systemID))
                throw new NullReferenceException("当前选中所在的系统没有在配置中!");
            if (!systems[systemID].ContainsKey(node.Text))
                throw new NullReferenceException(string.Format("当前选中所在的系统图分部“{0}”没有在配置中!", node.Text));

            string message = string.Empty;
            // The prompt states how many boxes go with the section; a list of 3 asks to delete the
            // section together with its 3 box records.
            if (systems[systemID][node.Text].Count == 0)
                message = string.Format("是否删除“{0}”？", node.Text);
            else
                message = string.Format("是否删除“{0}”和该系统图分部下的{1}条配电箱数据？", node.Text, systems[systemID][node.Text].Count);

            DialogResult result = NoticeBox.ShowBox(null, message, MessageBoxButtons.YesNo, null);
            if (result != DialogResult.Yes)
                return;

            // Each box is deleted as 删除配电箱 deletes it, through Electricalbll, Electricalbasicbll
            // and Projectbll, and its cached table is dropped. Then the section key is removed, the
            // map is written back and saved, and only after that is the tree node removed.
            // Answering anything but Yes leaves everything unchanged.
            foreach (ElectricalBasicModel model in systems[systemID][node.Text])
            {
                BllInstance.Electricalbll.Delete(new string[] { model.ID });
                BllInstance.Electricalbasicbll.Delete(new string[] { model.ID });
                BllInstance.Projectbll.Delete(model.ID);
                var pair = tables.FirstOrDefault(c => c.Key.ID == model.ID);
                if (pair.Key != null) tables.Remove(pair.Key);
            }

            systems[systemID].Remove(node.Text);
            dictionary.value = StaticHelper.BinarySerialize(systems);
            BllInstance.Dictionarybll.Save(dictionary);
            tree_EleBox.Nodes.Remove(node);
            // As in 删除配电箱, the grid is dropped and thisnode cleared, so 数据同步 does not save
            // again a deleted box that was shown.
            dgv_data.DataSource = null;
            thisnode = null;
        }

        private void 重命名配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            TreeNode node = item.Tag as TreeNode;
            // Only nodes with a parent, meaning boxes, enter label editing; top-level sections are
            // skipped.
            if (node.Parent != null)
                node.BeginEdit();
        }

        private void 删除配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only nodes whose Tag is an ElectricalBasicModel are treated as boxes; section nodes
            // created in this window carry a string Tag and are ignored.
            TreeNode node = (sender as ToolStripMenuItem).Tag as TreeNode;
            if (node.Tag == null)
                return;

            ElectricalBasicModel basic = node.Tag as ElectricalBasicModel;
            if (basic == null)
                return;

            DialogResult result = NoticeBox.ShowBox("是否删除？", string.Format("是否删除配电箱'{0}'的数据？", node.Text), MessageBoxButtons.YesNo, null);
            if (result != DialogResult.Yes)
                return;

            // The same box ID is deleted through Electricalbll, Electricalbasicbll and Projectbll
            // before the stored map is changed.
            BllInstance.Electricalbll.Delete(new string[] { basic.ID });
            BllInstance.Electricalbasicbll.Delete(new string[] { basic.ID });
            BllInstance.Projectbll.Delete(basic.ID);

            DictionaryModel dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            string systemID = (com_System.SelectedItem as SystemModel).ID;
            Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> systems = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            // The box is found by ID in the list under its parent section's name, so node must be
            // a child of a section. The loop stops right after Remove because changing a List<T>
            // while enumerating it would throw on the next step.
            foreach (ElectricalBasicModel model in systems[systemID][node.Parent.Text])
            {
                if (model.ID == basic.ID)
                {
                    systems[systemID][node.Parent.Text].Remove(model);
                    break;
                }
            }

            dictionary.value = StaticHelper.BinarySerialize(systems);
            BllInstance.Dictionarybll.Save(dictionary);
            tree_EleBox.Nodes.Remove(node);
            // The grid data and the cached entry in tables are dropped and thisnode is cleared. A
            // left click on whichever node is now selected is then simulated so the grid reloads
            // for it.
            dgv_data.DataSource = null;
            tables.Remove(basic);
            thisnode = null;
            tree_EleBox_NodeMouseClick(tree_EleBox, new TreeNodeMouseClickEventArgs(tree_EleBox.SelectedNode, MouseButtons.Left, 1, 0, 0));
        }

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

        /// <summary>
        /// Renames a box in four places: the project record, the stored 强电/系统图分部 dictionary, the
        /// node's model and the node text. The old item.name is used to find the dictionary entry,
        /// so the model is renamed only after that search.
        /// </summary>
        private void RefreshEleboxName(string newName, TreeNode node)
        {
            ElectricalBasicModel item = node.Tag as ElectricalBasicModel;
            if (item != null)
            {
                TreeNode systemnode = null;
                if (node.Tag.ToString() == "系统图分部")
                    systemnode = node;
                else
                    systemnode = node.Parent;

                BllInstance.Projectbll.UpdateNameByID(item.ID, newName);

                DictionaryModel datamodel = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                if (datamodel != null)
                {
                    bool isok = false;
                    // The stored value is read into a nested dictionary by StaticHelper.BinaryDeserialize:
                    // system ID, then system-part name (the part node's text), then the list of
                    // boxes in that part.
                    Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> resultdic = StaticHelper.BinaryDeserialize(datamodel.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;

                    // Only the currently selected system and the part named by systemnode are
                    // searched, and the first box with the old name is renamed; isok ends all
                    // three loops.
                    foreach (var systemSections in resultdic)
                    {
                        if (systemSections.Key == (com_System.SelectedItem as SystemModel).ID)
                        {
                            foreach (var section in systemSections.Value)
                            {
                                if (section.Key == systemnode.Text)
                                {
                                    foreach (var children in section.Value)
                                    {
                                        if (item.name == children.name)
                                        {
                                            children.name = newName;
                                            isok = true;
                                            break;
                                        }
                                    }
                                }

                                if (isok)
                                    break;
                            }
                        }

                        if (isok)
                            break;
                    }

                    // The dictionary is written back with StaticHelper.BinarySerialize and saved even when no
                    // entry matched, in which case the stored content is unchanged.
                    datamodel.value = StaticHelper.BinarySerialize(resultdic);
                    BllInstance.Dictionarybll.Save(datamodel);
                }

                if (item != null)
                    item.name = newName;
                node.Text = newName;
            }
        }
        #endregion

        #region 表格
        /// <summary>
        /// 离开表格时把表格数据记到上一次载入的配电箱下。
        /// </summary>
        private void dgv_data_LostFocus(object sender, EventArgs e)
        {
            if (lastnode == null || dgv_data.DataSource == null) return;
            ElectricalBasicModel model = lastnode.Tag as ElectricalBasicModel;
            if (model == null) return;
            var pair = tables.FirstOrDefault(c => c.Key.ID == model.ID);
            if (pair.Key != null) tables.Remove(pair.Key);
            tables.Add(model, dgv_data.DataSource as DataTable);
        }

        private void dgv_data_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The mark column cannot be typed into. Its value is set only in code, for example by
            // the defaults in CellEndEdit.
            if (dgv_data.Columns[e.ColumnIndex].HeaderText == "标注")
                e.Cancel = true;
        }

        /// <summary>
        /// The row and column are remembered for AddTextBox and for the F1 and F2 name lookup.
        /// </summary>
        private void dgv_data_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 means the header row or header column was double-clicked, and those clicks
            // are ignored.
            if (!(e.RowIndex==-1 || e.ColumnIndex == -1))
            {
                selectRowIndex = e.RowIndex;
                selectCellIndex = e.ColumnIndex;
                AddTextBox();
            }
        }

        /// <summary>
        /// 表格滚动时按回车结束弹出的编辑框。
        /// </summary>
        private void dgv_data_Scroll(object sender, ScrollEventArgs e)
        {
            if (textBox != null)
                textBox_KeyDown(textBox, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// 松开按键时更新CTRL是否按住。
        /// </summary>
        private void dgv_data_KeyUp(object sender, KeyEventArgs e)
        {
            isControlDown = e.Control;
        }

        /// <summary>
        /// 在第一个选中单元格所在行插入count个空行。
        /// </summary>
        private void InsertRows(int count)
        {
            DataTable dt = dgv_data.DataSource as DataTable;
            if (dt == null || dgv_data.SelectedCells.Count == 0) return;
            int index = dgv_data.SelectedCells[0].RowIndex;
            for (int i = 0; i < count; i++) dt.Rows.InsertAt(dt.NewRow(), index);
        }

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

        /// <summary>
        /// 给选中行的标注加上或去掉mark对应的标记。
        /// </summary>
        private void UpdateMark(string mark)
        {
            Sign sign = (Sign)Enum.Parse(typeof(Sign), mark);
            List<int> rows = new List<int>();
            foreach (DataGridViewCell cell in dgv_data.SelectedCells)
            {
                if (rows.Contains(cell.RowIndex)) continue;
                rows.Add(cell.RowIndex);
                var value = dgv_data.Rows[cell.RowIndex].Cells["计算式"].Value;
                if (value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString().Trim())) continue;
                var old = dgv_data.Rows[cell.RowIndex].Cells["标注"].Value;
                dgv_data.Rows[cell.RowIndex].Cells["标注"].Value = (old == null ? string.Empty : old.ToString()).ToSign(sign);
            }
            bt_Save.BackColor = Color.Red;
        }

        /// <summary>
        /// 替换为上翻（up）或下翻：模板列表选中上一个或下一个模板，由comboBox1_SelectedIndexChanged换到选中行。
        /// </summary>
        private void ChangeModel(bool up)
        {
            int index = comboBox1.SelectedIndex + (up ? -1 : 1);
            if (index < 0 || index >= comboBox1.Items.Count) return;
            comboBox1.SelectedIndex = index;
        }

        private void 只计配线ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("只计配线");

        private void 取消只计配管和配线ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("取消只计配管和配线");

        private void 此项不计ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("此项不计");

        private void 不计开槽ToolStripMenuItem_Click(object sender, EventArgs e) => UpdateMark("不计开槽");

        /// <summary>
        /// 把选中单元格的文本复制到剪贴板。
        /// </summary>
        private void 复制纯文本ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_data.GetCellCount(DataGridViewElementStates.Selected) == 0) return;
            Clipboard.SetText(dgv_data.GetClipboardContent().GetText());
        }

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

        /// <summary>
        /// 回路编号的下一个：末尾的数字加一，例如W3得W4，WL09得WL10；没有数字则补1。
        /// </summary>
        private string GetNextLoopStr(object loop)
        {
            string text = loop == null ? string.Empty : loop.ToString();
            Match match = Regex.Match(text, @"\d+$");
            if (!match.Success) return text + "1";
            return text.Substring(0, match.Index) + (long.Parse(match.Value) + 1).ToString().PadLeft(match.Value.Length, '0');
        }

        /// <summary>
        /// Returns one {name, formula} pair per distinct head or terminal name found across all
        /// names; terminal names containing "无端子" get a plain sum, and every other name gets the
        /// sum wrapped and doubled.
        /// </summary>
        private List<string[]> GetSum(string[] names, Regex reg_CutSpecific)
        {
            // These are reassigned by every PBFunc.OutSpeficif call, so they only hold values for
            // the spec just parsed.
            int firstCount = 0, secondCount = 0; double firstAera = 0, secondAera = 0;
            #region Regex Expression
            // Each pattern wraps a CableType value, inserted as regex text, with optional letters
            // before and after, so prefixed or suffixed model codes around the type keyword still
            // match.
            string Expr1 = @"([a-zA-Z]+)?(" + CableType.Electric_Wire + @")([a-zA-Z]+)?", Expr2 = @"([a-zA-Z]+)?(" + CableType.Copper_Cable + @")([a-zA-Z]+)?",
               Expr3 = @"([a-zA-Z]+)?(" + CableType.Aluminium_Cable + @")([a-zA-Z]+)?", Expr4 = @"([a-zA-Z]+)?(" + CableType.Mineral_Insulated_Cable + @")([a-zA-Z]+)?",
               Expr5 = @"([a-zA-Z]+)?(" + CableType.Control_Cable + @")([a-zA-Z]+)?", Expr6 = @"([a-zA-Z]+)?(" + CableType.Cabtyre_Cable + @")([a-zA-Z]+)?", Expr7 = @"([a-zA-Z]+)?(" + CableType.Electric_MultiWire + @")([a-zA-Z]+)?";
            Regex _reg_NC = new Regex(Expr1), _reg_CC = new Regex(Expr2), _reg_AC = new Regex(Expr3), _reg_MI = new Regex(Expr4), _reg_CC2 = new Regex(Expr5), _reg_CT = new Regex(Expr6), _reg_EC = new Regex(Expr7);

            //配电箱&规格&倍数
            string Gui = @"\d+", GuiDefin = @"\d+(\.\d+)?", sp = @"(\*|x|X)";
            // The spec patterns run from the most compound form to a bare number, as the trailing
            // examples show; _reg_InnerScales keeps this order.
            string[] regStr = new[] {
            @"(\d+\*\(\d+(\.\d+)?\*\d+(\.\d+)?\+\d+(\.\d+)?\*\d+(\.\d+)?\))|(\(\d+(\.\d+)?\*\d+(\.\d+)?\+\d+(\.\d+)?\*\d+(\.\d+)?\)\*\d+)",//2*(3*4+5*6)||(3*4+5*6)*2
            @"\d+(\.\d+)?\*\d+(\.\d+)?\+E\d+(\.\d+)?",//5*10+E15
            @"\d+\*?\(\d+(\.\d+)?\*\d+(\.\d+)?\)(\+\d+\*?\(\d+(\.\d+)?\*\d+(\.\d+)?\))?",//2*(3*5)+1*(6*4)||2(3*5)+1(6*4)
            @"\d+(\.\d+)?\*\d+(\.\d+)?(\+\d+(\.\d+)?\*\d+(\.\d+)?)?",//3*4||3*4+2*5
            @"\d+(\.\d+)?"
            };

            #endregion
            Regex _reg_ABC = new Regex(@"\d+(\.\d+)?");
            // A bracketed size such as "(8*12)", whose numbers are no box quantity.
            Regex _reg_checkScale = new Regex(@"\(\d+(\.\d+)?\*\d+(\.\d+)?\)");

            Regex[] _reg_InnerScales = new Regex[regStr.Length];

            for (int i = 0; i < _reg_InnerScales.Length; i++)
            {
                _reg_InnerScales[i] = new Regex(regStr[i]);
            }
            // _reg_headScale matches a multiplier written before or after a bracket, such as "2*("
            // or ")*2".
            Regex _reg_num = new Regex(@"\d+(\.\d+)?"),_reg_headScale=new Regex(@"(\d+\*\()|(\)\*\d+)");//得出头数(头头头*10)||(头头头)*10
            Match match = null;
            int startint = 0;
            // Box quantity from GetScale; it multiplies every head found in the same name.
            int baseScale = 1;//配电箱输入数量
            List<CableHead> allList = new List<CableHead>();
            foreach (string name in names)
            {
                // Blank or whitespace-only names are skipped before any scanning.
                if (string.IsNullOrEmpty(name.Trim()))
                {
                    continue;
                }

                // Unifies multiplication signs and full-width brackets, so "2x（3×4+5×6）" becomes
                // "2*(3*4+5*6)"; spaces become '-'.
                string currentname = name.Replace("x", "*").Replace("×", "*").Replace("X", "*").Replace("（", "(").Replace("）", ")").Replace(" ", "-");

                // Scanning restarts at the beginning of each name.
                startint = 0;
                baseScale = GetScale(_reg_ABC, _reg_checkScale, currentname);
                // Each pass finds one type keyword at or after startint, moves startint past its
                // spec, and continues; the loop ends only when no pattern matches from startint
                // onward. Because each pattern searches to the end of the string, an
                // earlier-listed type further along is taken before a later-listed type that
                // appears sooner.
                while (true)
                {
                    // Reset for every head; GetSpecific can change it through ref.
                    int innerscale = 1;//计算箱体内部负荷量 例如：头端头
                    match = _reg_NC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        // Moves the cursor just past the keyword so GetSpecific reads the spec
                        // that follows it.
                        startint = match.Index + match.Value.Length;
                        string str_result = GetSpecific(_reg_InnerScales, _reg_headScale, _reg_num, ref startint, currentname, ref innerscale);
                        if (!string.IsNullOrEmpty(str_result))
                        {
                            // Splits the spec into up to two conductor groups, each with a count
                            // and an area.
                            PBFunc.OutSpeficif(_reg_num, str_result, out firstCount, out firstAera, out secondCount, out secondAera);

                            if (firstCount > 0 && firstAera > 0)
                            {
                                string tempname = "";
                                // Terminal names depend on conductor size: for example, an area of
                                // 4 gives "端子接线 无端子外部接线 4mm2", and 16 gives "端子接线 压铜接线端子 16mm2".
                                if (firstAera < 10)
                                    tempname = "端子接线 无端子外部接线 ";
                                else
                                    tempname = "端子接线 压铜接线端子 ";

                                tempname = tempname + string.Format("{0}mm2", firstAera);
                                allList.Add(new CableHead(tempname, firstCount, baseScale, innerscale));
                            }
                            if (secondCount > 0 && secondAera > 0)
                            {
                                string tempname = "";
                                if (secondAera < 10)
                                    tempname = "端子接线 无端子外部接线 ";
                                else
                                    tempname = "端子接线 压铜接线端子 ";
                                tempname = tempname + string.Format("{0}mm2", secondAera);
                                allList.Add(new CableHead(tempname, secondCount, baseScale, innerscale));
                            }
                        }
                        // Advances the cursor past the spec text so the next pass looks for a
                        // further keyword.
                        startint += str_result.Length;
                        continue;
                    }

                    //普通电缆头
                    match = _reg_CC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        // Every cable type uses the same head builder and differs only in the name
                        // prefix passed in.
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "普通电缆头 终端头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);
                        continue;
                    }
                    match = _reg_AC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "铝芯电缆头 终端头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);
                        continue;
                    }
                    match = _reg_MI.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "矿物电缆头 终端头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);
                        continue;
                    }
                    match = _reg_CC2.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "控制电缆头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);

                        continue;
                    }
                    match = _reg_CT.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        AddSameCableHead(currentname, "橡套电缆头 ", _reg_InnerScales, _reg_num, _reg_headScale, ref startint, baseScale, innerscale, firstCount, firstAera, secondCount, secondAera, allList);

                        continue;
                    }
                    // Multi-wire matches produce terminal names with "有端子外部接线" regardless of area,
                    // unlike the single-wire branch above.
                    match = _reg_EC.Match(currentname, startint);
                    if (match != null && !string.IsNullOrEmpty(match.Value))
                    {
                        startint = match.Index + match.Value.Length;
                        string str_result = GetSpecific(_reg_InnerScales, _reg_headScale, _reg_num, ref startint, currentname, ref innerscale);
                        if (!string.IsNullOrEmpty(str_result))
                        {
                            PBFunc.OutSpeficif(_reg_num, str_result, out firstCount, out firstAera, out secondCount, out secondAera);

                            if (firstCount > 0 && firstAera > 0)
                            {
                                string tempname = "端子接线 有端子外部接线 ";
                                tempname += firstAera + "mm2";
                                allList.Add(new CableHead(tempname, firstCount, baseScale, innerscale));
                            }
                            if (secondCount > 0 && secondAera > 0)
                            {
                                string tempname = "端子接线 有端子外部接线 ";
                                tempname += secondAera + "mm2";
                                allList.Add(new CableHead(tempname, secondCount, baseScale, innerscale));
                            }
                        }
                        startint += str_result.Length;
                        continue;
                    }
                    // No keyword remains at or after startint, so this name is done.
                    break;
                }
            }
            List<string[]> resultList = new List<string[]>();
            Dictionary<string, string> dic_result = new Dictionary<string, string>();


            // Groups heads by exact name, appending each head's quantity as "+n".
            foreach (var item in allList)
            {
                if (!dic_result.ContainsKey(item.Name))
                    dic_result.Add(item.Name, "");

                // The quantity is the product of the head's three scale properties: for example,
                // basic 2, inner 3 and loop 1 give 6.
                int allValue = item.Scale_Basic * item.Scale_Inner * item.Scale_Loop;

                string str_num = allValue.ToString();

                dic_result[item.Name] += "+" + str_num;
            }

            foreach (var item in dic_result)
            {
                // For example, entries "+6+2" become "6+2" for a "无端子" name and "(6+2)*2" for any
                // other name.
                if (item.Key.Contains("无端子"))
                {
                    resultList.Add(new[] { item.Key, item.Value.Trim('+') });
                    continue;
                }

                resultList.Add(new[] { item.Key, string.Format("({0})*{1}", item.Value.Trim('+'), 2) });
            }

            return resultList;
        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 按定额类型的ElectricalMenuDics生成表格右键菜单，并接上倍数框、插入行的事件。
        /// </summary>
        private void LoadToolstripmenuitem()
        {
            try
            {
                List<List<string>> list = new List<List<string>>();
                // Each entry is split on spaces and prefixed with its key; key "A" with entry "x y"
                // gives the menu path A > x > y.
                foreach (KeyValuePair<string, List<string>> electricalMenuDic in StaticHelper.CommunalTabledics[quotatype].ElectricalMenuDics)
                {
                    foreach (string entry in electricalMenuDic.Value)
                    {
                        List<string> path = new List<string>();
                        path.Add(electricalMenuDic.Key);
                        path.AddRange(entry.Split(' '));
                        list.Add(path);
                    }
                }
                this.Invoke((MethodInvoker)delegate
                {
                    int num = contextMenuStrip_DGV.Items.IndexOf(toolStripMenuItem4);
                    List<ToolStripMenuItem> roots = new List<ToolStripMenuItem>();
                    foreach (List<string> path in list)
                    {
                        if (!contextMenuStrip_DGV.Items.ContainsKey(path[0]))
                            contextMenuStrip_DGV.Items.Insert(num++, new ToolStripMenuItem(path[0]) { Name = path[0] });
                        ToolStripMenuItem root = contextMenuStrip_DGV.Items[path[0]] as ToolStripMenuItem;
                        if (!roots.Contains(root)) roots.Add(root);
                        AddToolStripMenuItem(root, path.Skip(1).ToList());
                    }
                    foreach (ToolStripMenuItem root in roots) toolStripItemAddClick(root);
                    txt_Multiple.LostFocus += txt_Multiple_LostFocus;
                    foreach (ToolStripMenuItem item in contextMenuStrip_InsertLine.Items)
                    {
                        foreach (ToolStripMenuItem sub in item.DropDownItems)
                            sub.Click += toolStripMenuItemAddOrInsert_Click;
                    }
                });
            }
            catch (Exception error)
            {
                StaticHelper.DebugPrint("LoadToolstripmenuitem:" + error.Message);
            }
        }

        /// <summary>
        /// 在parent下按names逐级添加（已有同名的则沿用）子菜单。
        /// </summary>
        private void AddToolStripMenuItem(ToolStripMenuItem parent, List<string> names)
        {
            foreach (string name in names)
            {
                if (!parent.DropDownItems.ContainsKey(name))
                    parent.DropDownItems.Add(new ToolStripMenuItem(name) { Name = name });
                parent = parent.DropDownItems[name] as ToolStripMenuItem;
            }
        }

        /// <summary>
        /// 右键菜单的末级菜单接上toolStripMenuItem_Click。
        /// </summary>
        private void toolStripItemAddClick(ToolStripMenuItem toolStripMenuItem)
        {
            if (toolStripMenuItem.DropDownItems.Count == 0)
            {
                toolStripMenuItem.Click += toolStripMenuItem_Click;
                return;
            }
            foreach (ToolStripMenuItem item in toolStripMenuItem.DropDownItems)
                toolStripItemAddClick(item);
        }

        /// <summary>
        /// 菜单项点击：ElectricalMenuDics生成的菜单把路径（以空格连接，如“端子接线 压铜接线端子 16mm2”）写入选中行的名称。
        /// </summary>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> path = new List<string>();
            for (ToolStripItem item = sender as ToolStripItem; item != null; item = item.OwnerItem)
                path.Insert(0, item.Text);
            if (!StaticHelper.CommunalTabledics[quotatype].ElectricalMenuDics.ContainsKey(path[0]) || dgv_data.SelectedCells.Count == 0)
                return;
            foreach (DataGridViewCell cell in dgv_data.SelectedCells)
                dgv_data.Rows[cell.RowIndex].Cells["名称"].Value = string.Join(" ", path);
            bt_Save.BackColor = Color.Red;
        }
        #endregion

        #region 弹出编辑框
        internal void textBox_LostFocus(object sender, EventArgs e)
        {
            Add_BlockToCenter(sender as TextBox);
            // The Tag is an object[] whose first item is int[] {row, column} and whose second
            // item, when it is an object[], is handed to StaticHelper.BinarySerialize as location data.
            var obj = (sender as TextBox).Tag as object[];
            var info = obj[0] as int[];
            var locationData = obj[1];
            var tem = locationData as object[];

            // Column index 4 is treated as the expression column here.
            if (info[1] == 4)//计算式，根据CALC重新划分
            {
                var str = StaticHelper.NormalizeExpression((sender as TextBox).Text);
                dgv_data.Rows[info[0]].Cells[info[1]].Value = str;
                CheckedCalc(str, info[0]);
            }

            if (tem != null)
            {
                var model = (dgv_data.DataSource as DataTable).Rows[info[0]];
                var eModel = model["model"] as ElectricalModel;

                // A model is built from the row's DataRow values only when the row has none; an
                // existing model keeps its fields and only its location is replaced.
                if (eModel == null)
                {
                    eModel = new ElectricalModel()
                    {
                        ID = Guid.NewGuid().ToString(),
                        loop = model["回路"] == null || string.IsNullOrEmpty(model["回路"].ToString().Trim()) ? string.Empty : model["回路"].ToString(),
                        ExtName = model["名称"] == null || string.IsNullOrEmpty(model["名称"].ToString().Trim()) ? string.Empty : model["名称"].ToString(),
                        specifications = model["导管规格"] == null || string.IsNullOrEmpty(model["导管规格"].ToString().Trim()) ? string.Empty : model["导管规格"].ToString(),
                        endload = model["末端负荷"] == null || string.IsNullOrEmpty(model["末端负荷"].ToString().Trim()) ? string.Empty : model["末端负荷"].ToString(),
                        ExtCalc = model["计算式"] == null || string.IsNullOrEmpty(model["计算式"].ToString().Trim()) ? string.Empty : model["计算式"].ToString(),
                        sign = model["标注"] == null || string.IsNullOrEmpty(model["标注"].ToString().Trim()) ? Sign.分标段1 : (Sign)model["标注"],
                        oprationType = OprationType.AutoMatic.ToString()
                    };

                    DataGridViewCell cell = dgv_data.Rows[info[0]].Cells["model"];

                    cell.Value = eModel;
                }

                eModel.location = StaticHelper.BinarySerialize(tem);
            }

            // The box is removed before its text is written back. Calling CellEndEdit by hand then
            // runs the same normalization, row padding and defaults as a typed edit.
            this.Controls.Remove(sender as TextBox);
            textBox = null;
            dgv_data.Rows[info[0]].Cells[info[1]].Value = (sender as TextBox).Text;//更新datagreindview的值
            dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(info[1], info[0]));//更新datatable
            this.BeginInvoke(new Action((sender as TextBox).Dispose));
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Shift with Left or Right changes the text selection from the keyboard, so the
            // highlight is refreshed the same way as after a mouse selection.
            if (e.Shift && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))//用shift+方向键进行文本选取
            {
                TextBox _t = sender as TextBox;
                HighLight(_t);
            }
        }

        private void textBox_MouseCaptureChanged(object sender, EventArgs e)
        {
            // Fires when mouse capture ends, e.g. after a drag selection, and refreshes the
            // highlight for that box.
            TextBox _t = sender as TextBox;
            HighLight(_t);
        }

        /// <summary>
        /// When the selection is exactly one bracket, this widens it to cover the bracket's
        /// partner, so the user can see the bracketed span.
        /// </summary>
        public void HighLight(TextBox tx) {
            var text = tx.SelectedText;
            if (!string.IsNullOrEmpty(text)) {
                if (text == "(") {
                    var index = tx.SelectionStart;
                    int newindex = index;
                    if (index + 1 < tx.Text.Length) {
                        int previndex = index, indentify2 = index;


                        // Each ")" found is checked against the next "(" after the last one used.
                        // If that "(" comes before the ")", it is nested and needs one more ")".
                        // In "(a(b)c)" the ")" at 4 is offset by the "(" at 2, and the ")" at 6
                        // closes, giving a selection from 0 of length 7.
                        while (true) {
                            var tempindex = tx.Text.IndexOf(")", previndex + 1);
                            var index1 = tempindex;
                            if (index1 > -1) {
                                previndex = tempindex;
                                indentify2 = tx.Text.IndexOf("(", indentify2 + 1);
                                var index2 = indentify2;
                                var all = (index2 > -1) && (indentify2 < previndex);
                                if (!all) {
                                    newindex = previndex;
                                    break;
                                } else
                                    continue;

                            } else {
                                // With no further ")", the selection ends at the last ")" found,
                                // or at the "(" itself if there was none.
                                newindex = previndex;
                                break;
                            }
                        }
                        tx.SelectionStart = index;
                        tx.SelectionLength = newindex - index + 1;
                    }
                } else if (text == ")") {
                    // For ")", all "(" before it are collected, then walked from nearest to
                    // farthest. num counts the inner pairs whose "(" must be skipped before the
                    // matching one is reached.
                    var endindex = tx.SelectionStart;
                    int startindex = endindex;
                    List<int> idlist = new List<int>();
                    int rightindex = -1;
                    var eindex = endindex;
                    while (true) {
                        rightindex = tx.Text.IndexOf("(", rightindex + 1);
                        if (rightindex > -1 && rightindex < endindex)
                            idlist.Add(rightindex);
                        else
                            break;
                    }
                    var num = 0;
                    for (int i = idlist.Count - 1; i >= 0; i--) {
                        startindex = idlist[i];

                        if (num > 0) {
                            --num;
                            continue;
                        } else {
                            // The walk stops at the first "(" whose first following ")" is not
                            // earlier than any seen so far. That "(" is the match. For "(a)(b)"
                            // with the ")" at 5 selected, the "(" at 3 gives ")" 5, which is not
                            // below 5, so the selection starts at 3.
                            var tempindex = tx.Text.IndexOf(")", startindex);
                            if (tempindex >= 0 && tempindex < eindex)
                                eindex = tempindex;
                            else
                                break;
                            // Every further ")" before the selected one means another nested pair,
                            // so one more "(" to skip. The loop ends because the selected ")"
                            // itself is reached.
                            while (true) {
                                tempindex = tx.Text.IndexOf(")", tempindex + 1);
                                if (tempindex < endindex) {
                                    ++num;
                                } else {
                                    break;
                                }
                            }
                        }
                    }

                    // If no "(" precedes the selected one, startindex is still endindex and only
                    // the ")" stays selected.
                    tx.SelectionStart = startindex;
                    tx.SelectionLength = endindex - startindex + 1;

                }
            }
        }

        /// <summary>
        /// 把从CAD取到的文字交给界面线程写入编辑框。
        /// </summary>
        private void GetText_Txt(object obj)
        {
            this.BeginInvoke(new GetTextDelegate_Txt(GetTextMethod_Txt), new object[] { obj });
        }

        /// <summary>
        /// 把result记入模型位置数据中key对应的列表。
        /// </summary>
        private void SetLocation(DBResult result, ElectricalModel model, string key)
        {
            object[] location = StaticHelper.BinaryDeserialize(model.location) as object[];
            if (location == null) location = new object[3];
            var dic = location[2] as Dictionary<string, List<DBResult>>;
            if (dic == null) dic = new Dictionary<string, List<DBResult>>();
            if (!dic.ContainsKey(key)) dic.Add(key, new List<DBResult>());
            dic[key].Add(result);
            location[2] = dic;
            model.location = StaticHelper.BinarySerialize(location);
        }
        #endregion

        #region 倍数、层高和预留
        /// <summary>
        /// 层高或预留改变后写回当前配电箱的模型。
        /// </summary>
        private void valueChange(object sender, EventArgs e)
        {
            var model = thisnode?.Tag as ElectricalBasicModel;
            if (model == null) return;
            model.Multiple = txt_Multiple.Text.Trim('.');
            model.Multiplelocation = StaticHelper.BinarySerialize(txt_Multiple.Tag);
            model.layerHeight = tx_Height.Text.Trim();
            model.Retain = tx_PreData.Text.Trim();
            var pair = tables.FirstOrDefault(c => c.Key.ID == model.ID);
            if (pair.Key != null)
            {
                pair.Key.Multiple = model.Multiple;
                pair.Key.layerHeight = model.layerHeight;
                pair.Key.Retain = model.Retain;
            }
            bt_Save.BackColor = Color.Red;
        }

        /// <summary>
        /// 层高和预留只允许输入数字，最多两位小数。
        /// </summary>
        private void tx_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar)) return;
            TextBox box = sender as TextBox;
            string text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.KeyChar.ToString());
            e.Handled = !Regex.IsMatch(text, @"^\d*(\.\d{0,2})?$");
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

        /// <summary>
        /// 倍数量长度：在CAD中量取长度，追加到倍数中。
        /// </summary>
        private void 倍数量长度F1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_EleBox.SelectedNode == null || tree_EleBox.SelectedNode.Parent == null)
            {
                SetStripStatus("当前没有选择配电箱，不能设置倍数！", Color.Red);
                return;
            }
            this.Hide();
            var result = DBFunction.func_MesureLength(this, tree_EleBox.SelectedNode.Text, "倍数", null);
            if (result.state == DBResultState.OK)
            {
                Dictionary<string, List<DBResult>> dbs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                if (dbs == null) dbs = new Dictionary<string, List<DBResult>>();
                if (!dbs.ContainsKey("倍数")) dbs.Add("倍数", new List<DBResult>());
                dbs["倍数"].Add(result);
                txt_Multiple.Text = string.Join("+", new[] { txt_Multiple.Text, result.Result });
                txt_Multiple.Tag = dbs;
                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", null, step);
            }
            this.Show();
            SetForegroundWindow(this.Handle);
            this.BringToFront();
        }

        private void 倍数点个数F2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_EleBox.SelectedNode.Parent == null)
            {
                var str = "当前没有选择配电箱，不能设置倍数！";
                var color = Color.Red;
                SetStripStatus(str, color);
            }
            else
            {
                // The form stays hidden while the pick runs through func_Click, and it is shown
                // again afterwards whether or not anything was selected.
                this.Hide();
                var result = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text, "倍数", null, 1, null);
                List<string> strs = new List<string>();
                if (result.state == DBResultState.Select)
                {
                    Dictionary<string, List<DBResult>> dbs = new Dictionary<string, List<DBResult>>();
                    // Existing text comes first and the new result is joined with "+"; for
                    // example, text "2" and a picked result "3" become "2+3".
                    strs.Add(txt_Multiple.Text);
                    // A Tag of some other type becomes null through the cast and is replaced by a
                    // fresh dictionary on the next line.
                    if (txt_Multiple.Tag != null) dbs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                    if (dbs == null) dbs = new Dictionary<string, List<DBResult>>();

                    // The key is created on the first pick, so later picks append to the same
                    // list.
                    if (!dbs.ContainsKey("倍数")) dbs.Add("倍数", new List<DBResult>());
                    dbs["倍数"].Add(result);
                    strs.Add(result.Result);

                    txt_Multiple.Text = string.Join("+", strs);
                    txt_Multiple.Tag = dbs;

                    StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", null, step);
                    // Moves the caret to the end so the newly appended term is in view.
                    if (txt_Multiple.TextLength != 0) txt_Multiple.SelectionStart = txt_Multiple.TextLength;
                }

                this.Show();
                // Restores focus to this form after it was hidden during the pick.
                SetForegroundWindow(this.Handle);
                this.BringToFront();
            }

        }
        #endregion

        #region 窗口
        /// <summary>
        /// 每隔一定时间提示保存未保存的数据。
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            if (bt_Save.BackColor == Color.Red && instancePath == SqliteHelper.Instance.path
                && DialogResult.Yes == NoticeBox.ShowBox("强电数据未保存提示", "您有10分钟没有保存数据，是否保存?", MessageBoxButtons.YesNo, null))
            {
                bt_Save.PerformClick();
            }
            timer.Start();
        }

        /// <summary>
        /// Saves pending tables before the system can be changed, because changing it clears the
        /// grid.
        /// </summary>
        private void com_System_GotFocus(object sender, EventArgs e)
        {
            if (tables.Count != 0)
            {
                bt_Save.PerformClick();
                tables.Clear();
            }
        }

        /// <summary>
        /// 是否窗口置顶
        /// </summary>
        private void ck_TopMost_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = ck_TopMost;
            TopMost = checkbox.Checked;
        }

        public void ToLocationByViewModel()//楼层编号改变后对应的数据表格定位到对应的数据所在位置
        {
            {
                // With no selected model, focus moves to the first row's second cell; that needs a
                // bound source with at least one row.
                bool isnull = SelectedModel == null;
                if (isnull)
                {
                    this.dgv_data.Focus();
                    this.dgv_data.ClearSelection();
                    isnull = dgv_data.DataSource != null;
                    if (isnull)
                    {
                        dgv_data.CurrentCell = dgv_data.Rows[0].Cells[1];
                        dgv_data.CurrentCell.Selected = true;
                    }
                }
                else
                {
                    // The grid is unbound first, so whatever rows the row search below finds come
                    // from the box loaded through the tree step.
                    dgv_data.DataSource = null;
                    List<ProjectModel> projects = BllInstance.Projectbll.GetSet();
                    isnull = projects != null;
                    if (isnull)
                    {
                        // The project whose ID equals SelectedModel.TextureID decides which system
                        // and which box are shown.
                        ProjectModel project_itembase = projects.FirstOrDefault(predicate => predicate.ID == SelectedModel.TextureID);
                        isnull = project_itembase != null;
                        if (isnull)
                        {
                            // Combo items are SystemModel objects compared by name with the
                            // trimmed SystemName; the index is assigned only when it differs from
                            // the current one.
                            for (int i = 0; i < com_System.Items.Count; i++)
                            {
                                if (project_itembase.SystemName.Trim() == (com_System.Items[i] as SystemModel).name)
                                {
                                    if (com_System.SelectedIndex != i)
                                        com_System.SelectedIndex = i;
                                    break;
                                }
                            }

                            // The tree has two levels: top nodes group boxes, and child tags are
                            // ElectricalBasicModel objects whose ID matches the project ID. The
                            // break leaves only the inner loop, so the other groups are still
                            // scanned.
                            foreach (TreeNode item in tree_EleBox.Nodes)
                            {
                                foreach (TreeNode boxNode in item.Nodes)//寻找配电箱
                                {
                                    isnull = (boxNode.Tag as ElectricalBasicModel).ID == project_itembase.ID;
                                    if (isnull)
                                    {
                                        thisnode = boxNode;
                                        selectedpowerdistributionboxnode = boxNode;
                                        tree_EleBox.SelectedNode = thisnode;
                                        // Simulating Enter sends the node through the tree's own
                                        // key handler, the same path as a user pressing Enter on
                                        // it.
                                        tree_EleBox_KeyDown(tree_EleBox, new KeyEventArgs(Keys.Enter));
                                        break;
                                    }
                                }
                            }

                            // Rows are matched by OrderID through the model object kept in the
                            // "model" column; rows with an empty or different value are skipped.
                            foreach (DataGridViewRow item in dgv_data.Rows)//寻找显示数据
                            {
                                object value = item.Cells["model"].Value;
                                isnull = value == null;
                                if (isnull)
                                {
                                    continue;
                                }
                                ElectricalModel gg = value as ElectricalModel;
                                isnull = gg == null;
                                if (isnull)
                                    continue;
                                isnull = gg.OrderID != SelectedModel.OrderID;
                                if (isnull)
                                    continue;
                                dgv_data.ClearSelection();

                                // Rows under index 10 scroll to the top and later rows leave five
                                // rows above them, e.g. index 23 gives first displayed row 18 and
                                // index 7 gives 0.
                                dgv_data.FirstDisplayedScrollingRowIndex = item.Index;//定位到行
                                if (item.Index < 10)
                                    dgv_data.FirstDisplayedScrollingRowIndex = 0;
                                else
                                    dgv_data.FirstDisplayedScrollingRowIndex = item.Index - 5;
                                if (item.Index != -1)
                                {
                                    dgv_data.Rows[item.Index].Selected = true;
                                }
                                break;//找到后跳出循环
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region CAD
        /// <summary>
        /// 更正：按CAD中的识别结果更正表格数据。
        /// </summary>
        private void btn_refresh_Click(object sender, EventArgs e)
        {
            DBFunction.ReplaceDetected(this, dgv_data, "ElectricalModel");
        }

        /// <summary>
        /// 查询：根据tx_Search中的文本在CAD全图中寻找文字，结果列在dgv_Result中。
        /// </summary>
        private void btn_Search_Click(object sender, EventArgs e)
        {
            string text = tx_Search.Text.Trim();
            // Matches are requested in like mode; only AcadText and AcadMText results become rows,
            // and any other entity type is skipped by continue and left out of findcount.
            List<AcadEntity> _result = DBFunction.func_FindText(text, DBMatchMode.ModeLike);
            DataTable temp_table = new DataTable();
            temp_table.Columns.Add("查找结果");
            temp_table.Columns.Add("位置");
            // This object column holds the entity itself and is hidden after binding; the locate
            // handler above reads it back as column 2.
            temp_table.Columns.Add("DBResult", typeof(object));
            int findcount = 0;
            if (_result != null && _result.Count > 0)
            {
                List<string> handles = new List<string>();
                for (int i = 0; i < _result.Count; i++)
                {
                    DataRow row = temp_table.NewRow();
                    if (_result[i] is AcadText)
                    {
                        double[] point = (_result[i] as AcadText).InsertionPoint as double[];
                        row[0] = (_result[i] as AcadText).TextString;
                        // The position is shown as X,Y with two decimals, so an insertion point
                        // (1234.5678, 20, 0) becomes "1234.57,20.00"; Z is dropped.
                        row[1] = string.Format("{0},{1}", point[0].ToString("0.00"), point[1].ToString("0.00"));
                        handles.Add((_result[i] as AcadText).Handle);
                    }
                    else
                    {
                        if (_result[i] is AcadMText)
                        {
                            double[] point = (_result[i] as AcadMText).InsertionPoint as double[];
                            row[0] = (_result[i] as AcadMText).TextString;
                            row[1] = string.Format("{0},{1}", point[0].ToString("0.00"), point[1].ToString("0.00"));
                            handles.Add((_result[i] as AcadMText).Handle);
                        }
                        else
                            continue;
                    }
                    findcount++;
                    temp_table.Rows.Add(row);
                    // The row is already in the table when its entity is assigned, so the value
                    // lands in the displayed row.
                    row[2] = _result[i];
                }

                if (handles.Count > 0) DBFunction.func_Location(handles);
                if ((findcount != 0))
                {
                    // The header carries the match count, e.g. three texts give "查找结果(3)"; it is
                    // renamed on every search because a new table is built each time.
                    temp_table.Columns[0].ColumnName = string.Format("查找结果({0})", findcount);
                }
                else
                {
                    // Results that contain no text entities end the same way as an empty result:
                    // one placeholder row instead of an empty grid.
                    DataRow row = temp_table.NewRow();
                    row[0] = "查询结果为空";
                    temp_table.Rows.Add(row);
                }
            }
            else
            {
                DataRow row = temp_table.NewRow();
                row[0] = "查询结果为空";
                temp_table.Rows.Add(row);
            }
            dgv_Result.DataSource = temp_table;
            if (dgv_Result.Columns.Contains("DBResult"))
                dgv_Result.Columns["DBResult"].Visible = false;
            // Brings this form back to the foreground after the drawing has been used to show the
            // matches.
            SetForegroundWindow(this.Handle);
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
                    var entity = source.Rows[e.RowIndex]["DBResult"] as AcadEntity;
                    var SearchObject = source.Rows[e.RowIndex]["DBResult"] as SearchObject;
                    SearchObject locationobject = null;
                    // The current box's start point is fetched so that it can be shown together
                    // with a found entity.
                    if (thisnode.Tag is ElectricalBasicModel) locationobject = thisnode == null ? null : StaticHelper.BinaryDeserialize((thisnode.Tag as ElectricalBasicModel).startpoint) as SearchObject;
                    switch (entity)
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
                                list.Add(entity.Handle);//加上获取的信息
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
        /// 获取选中节点的配电箱的选线数据，并设置到数据表相应的单元格
        /// </summary>
        private void SetEndEnt(bool isPoint)
        {
            // Three preconditions are checked in order, each with its own notice: a box is
            // selected, that box has a start point, and at least one data cell is selected.
            if (thisnode == null)
            {
                NoticeBox.ShowBox("电气计算窗口", "当前没有选择配电箱!");
                return;
            }
            SearchObject start = GetThisNodeStartPoint();
            if (start == null)
            {
                NoticeBox.ShowBox("请先设置起点！");
                return;
            }
            int count = dgv_data.SelectedCells.Count;
            int red = 0;
            if (count == red)
            {
                NoticeBox.ShowBox("电气计算窗口", "请选择要设置终点或选线的数据！");
                return;
            }
            else
            {
                // The measuring layer attribute goes in as the line attribute; the start point,
                // drawing precision and the formula text of the first selected cell's row travel
                // in the Other fields.
                DfAttr lineAttr = new DfAttr("CCZA量取长度专用图层", CADLocation.DefineAttribute.colorattr.lineColor.GetRGB(), CADLocation.DefineAttribute.dfattr.Scale);
                DfAttr pipeAttr = null;
                DfAttr otherAttr = null;
                string downPipeType = null;
                string pipeType = null;
                DescribeData des = new DescribeData(lineAttr, pipeAttr, otherAttr, downPipeType, pipeType, null, null);
                {
                    des.Obj_Other = start;
                    des.Dou_Other = CADLocation.DefineAttribute.dfattr.Precision;
                    int getnum = dgv_data.SelectedCells[0].RowIndex;
                    {
                        if (dgv_data.Rows[getnum].Cells["计算式"].Value != null)
                            des.Str_Other = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString();
                    }
                    // isPoint chooses between picking an end point and picking a line; SetValue is
                    // handed over as the callback for the command's result.
                    string command = isPoint ? "GetEndPoint" : "GetEndLine";
                    // RepalceResult's YLA and YLB (the reserve at each box) are the 预留 box, "1.5" when blank, as the weak-current window stages them.
                    SetDetectedResult.YLA = tx_PreData.Text.Trim();
                    if (SetDetectedResult.YLA.Length == 0)
                        SetDetectedResult.YLA = "1.5";
                    SetDetectedResult.YLB = SetDetectedResult.YLA;
                    bool jsoncmdresult = DBFunction.func_SendCommand(SetValue, command, this, true, true, true, des);
                }
            }
        }

        /// <summary>
        /// Appends text to the selected row's formula and adds _dbresultlist to the row model's
        /// measured data under "工具箱量取". At least one grid cell must be selected.
        /// </summary>
        void toolsAction(string text, List<CADLocation.DBResult> _dbresultlist)
        {
            DataGridViewRowCollection rows = dgv_data.Rows;
            int sindex = dgv_data.SelectedCells[0].RowIndex;//当前选择行index

            DataGridViewRow row = rows[sindex];
            object obj = row.Cells["model"].Value;
            string str = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString();
            // Compares whole '+'-separated terms, so with formula "12.5+8" the text "8" triggers
            // the prompt but "18" does not; answering No leaves both the data and the formula
            // unchanged.
            if (str.Split('+').Contains(text.Trim()))
            {
                DialogResult rs = NoticeBox.ShowBox(null, string.Format("计算式中存在“{0}”,是否继续追加？", text), MessageBoxButtons.YesNo);
                if (rs == DialogResult.No)
                    return;
            }
            // A row without a model gets a new ElectricalModel stored in its "model" cell, so the
            // location update below always has a target.
            ElectricalModel model = obj as ElectricalModel;
            if (model == null)
            {
                model = new ElectricalModel();
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value = model;
            }
            object[] arrTemp = new object[3];
            Dictionary<string, List<CADLocation.DBResult>> dic_DataList = new Dictionary<string, List<CADLocation.DBResult>>();//存放量取数据
            if (model.location == null)
                arrTemp = new object[3];
            else
            {
                // The stored location is treated as a three-slot object array whose slot 2 holds
                // the measured-data dictionary; the other slots are written back unchanged.
                arrTemp = StaticHelper.BinaryDeserialize(model.location) as object[];
                dic_DataList = arrTemp[2] as Dictionary<string, List<CADLocation.DBResult>>;
                if (dic_DataList == null)
                    dic_DataList = new Dictionary<string, List<CADLocation.DBResult>>();
            }
            if (!dic_DataList.ContainsKey("工具箱量取"))
                dic_DataList.Add("工具箱量取", new List<CADLocation.DBResult>());
            // Measurements accumulate, and repeated calls append to the same list rather than
            // replacing it.
            dic_DataList["工具箱量取"].AddRange(_dbresultlist);
            arrTemp[2] = dic_DataList;
            model.location = StaticHelper.BinarySerialize(arrTemp);


            // Leading and trailing '+' are stripped from both sides before joining, so formula
            // "3+4+" plus text "+5" becomes "3+4+5".
            if (dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value == null || string.IsNullOrEmpty(dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString().Trim()))
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value = text.Trim(new char[] { '+' });
            else
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString().Trim(new char[] { '+' }) + "+" + text.Trim(new char[] { '+' });
        }
        #endregion
    }
}
