/*
 * Handlers of the load-calculation window that tie the data grid, the section and box tree and the
 * stored configuration together. Grid selection changes turn formula-column cells into one summed
 * expression for the status strip. Key presses in a formula cell either record typed digits in
 * keydownlist or, on F1 and F2, hide the window, take a measured length or counted total from the
 * drawing, splice it into the editor text and log it in the editor's Tag and the row's model. Tree
 * menu actions add, delete, copy and rename sections and boxes. Each change reads the dictionary
 * record keyed ("强电", "系统图分部"), edits its map of system ID to section name to box list for the
 * system chosen in com_System, writes it back through StaticHelper.BinarySerialize and saves it before the
 * tree is updated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        private void dgv_data_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing first means any early return or failed evaluation leaves the status strip
            // empty instead of showing totals from an earlier selection.
            SetStripStatus(null, null);
            if (dgv_data == null)
                return;

            DataGridViewSelectedCellCollection selectedCells = dgv_data.SelectedCells;
            if (selectedCells == null)
                return;

            List<string> values = new List<string>();
            foreach (DataGridViewCell cell in selectedCells)
            {
                // Only cells whose column header contains "计算式" count. Blank or whitespace-only
                // cells are skipped, so they neither break the expression nor raise the row count.
                if (dgv_data.Columns[cell.ColumnIndex].HeaderText.Contains("计算式"))
                {
                    if (cell.Value != null && !string.IsNullOrEmpty(cell.Value.ToString().Trim()))
                        values.Add(cell.Value.ToString().Trim());
                }
            }

            bool success = false;
            // All picked cell texts are joined with "+" and passed to Calculator.GetCalc as one
            // expression, so each cell may itself be a formula. For example, cells "2*3" and "4"
            // are sent as "2*3+4"; a returned "10" gives an average of 10 / 2 = 5 and a count of
            // 2.
            string sum = Calculator.Calculator.GetCalc(string.Join("+", values), ref success);
            if (success)
            {
                double average = double.Parse(sum) / values.Count;
                SetStripStatus(string.Format("合计：{0}，平均值：{1}，数据有效行数：{2}", sum, average, values.Count), Color.Black);
            }
            else
            {
                SetStripStatus(null, null);
            }
        }

        private void editControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the column named "计算式" is handled here. The match is on the column Name, unlike
            // the header-text test used for the status totals.
            if (dgv_data.Columns[dgv_data.CurrentCell.ColumnIndex].Name != "计算式")
                return;

            // Virtual key codes 48 to 57 are the top-row digits. With Shift held they type
            // symbols, so those presses are not recorded, but the handler still returns before the
            // F1 and F2 checks.
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift)
                    keydownlist.Add((e.KeyValue - 48).ToString());
                return;
            }
            // Codes 96 to 105 are the numeric keypad digits, and they are recorded whether or not
            // Shift is held.
            if (e.KeyValue >= 96 && e.KeyValue <= 105)
            {
                keydownlist.Add((e.KeyValue - 96).ToString());
                return;
            }
            // Code 110 is the keypad decimal point and 190 the main-row period; both record ".".
            if (e.KeyValue == 110 || e.KeyValue == 190)
            {
                keydownlist.Add(".");
                return;
            }
            // Backspace (8) drops the last recorded entry so keydownlist tracks what was typed. An
            // empty list is left as it is.
            if (e.KeyValue == 8)
            {
                if (keydownlist != null && keydownlist.Count > 0)
                    keydownlist.RemoveAt(keydownlist.Count - 1);
                return;
            }

            // Reached for every other key, including F1 and F2, before their branches run.
            Add_BlockToCenter(edit);

            if (e.KeyCode == Keys.F1)
            {
                try
                {
                    // The window is hidden while the pick runs. It is shown again and brought to
                    // the front on both the success path and the exception path.
                    this.Hide();
                    // The pick receives the selected tree node's text and the 名称 cell of row
                    // selectRowIndex.
                    DBResult result = DBFunction.func_MesureLength(this, tree_EleBox.SelectedNode.Text, dgv_data.Rows[selectRowIndex].Cells["名称"].Value, null);
                    if (result.state == DBResultState.OK)
                    {
                        string text = edit.Text;
                        int start = edit.SelectionStart;
                        string selected = edit.SelectedText;
                        // The current selection is removed first so the inserted value replaces
                        // it. func_InsertResult returns how many characters it put in, and the
                        // caret moves past them: start 3 with 4 characters inserted leaves the
                        // caret at 7.
                        text = text.Remove(start, selected.Length);
                        int inserted = PBFunc.func_InsertResult(result.Result, start, ref text);
                        edit.Text = text;
                        edit.SelectionStart = start + inserted;
                        // The pick is logged only when the editor already carries a Tag. A Tag
                        // that is not an object[] is replaced by a new three-slot array, and what
                        // it held is dropped.
                        if (edit.Tag != null)
                        {
                            object[] tag = edit.Tag as object[];
                            if (tag == null)
                                tag = new object[3];
                            // Slot 2 holds the picks grouped by kind, here under "量取长度"; each F1
                            // press adds one more DBResult to that list.
                            if (tag[2] == null)
                                tag[2] = new Dictionary<string, List<DBResult>>();
                            Dictionary<string, List<DBResult>> results = tag[2] as Dictionary<string, List<DBResult>>;
                            if (!results.ContainsKey("量取长度"))
                                results.Add("量取长度", new List<DBResult>());
                            results["量取长度"].Add(result);
                            tag[2] = results;
                            edit.Tag = tag;
                            // The row's ElectricalModel receives the updated tag, through
                            // StaticHelper.BinarySerialize, in its location field. SetLocation is then called
                            // with the same result and kind.
                            ElectricalModel model = dgv_data.Rows[edit.EditingControlRowIndex].Cells["model"].Value as ElectricalModel;
                            model.location = StaticHelper.BinarySerialize(tag);
                            SetLocation(result, model, "量取长度");
                        }
                    }
                    base.Show();
                    SetForegroundWindow(this.Handle);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("There is a error in this application");
                    ex.Data.Remove(ex.Data.Count - 1);
                    base.Show();
                    SetForegroundWindow(this.Handle);
                    NoticeBox.ShowBox(ex.Message, null);
                }
                return;
            }

            // Same flow as F1, except that the value comes from DBFunction.func_Click and is filed
            // under "统计个数".
            if (e.KeyCode == Keys.F2)
            {
                try
                {
                    this.Hide();
                    DBResult result = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text, dgv_data.Rows[selectRowIndex].Cells["名称"].Value, null, 1, null);
                    if (result.state == DBResultState.OK)
                    {
                        string text = edit.Text;
                        int start = edit.SelectionStart;
                        string selected = edit.SelectedText;
                        text = text.Remove(start, selected.Length);
                        int inserted = PBFunc.func_InsertResult(result.Result, start, ref text);
                        edit.Text = text;
                        edit.SelectionStart = start + inserted;
                        if (edit.Tag != null)
                        {
                            object[] tag = edit.Tag as object[];
                            if (tag == null)
                                tag = new object[3];
                            if (tag[2] == null)
                                tag[2] = new Dictionary<string, List<DBResult>>();
                            Dictionary<string, List<DBResult>> results = tag[2] as Dictionary<string, List<DBResult>>;
                            if (!results.ContainsKey("统计个数"))
                                results.Add("统计个数", new List<DBResult>());
                            results["统计个数"].Add(result);
                            tag[2] = results;
                            edit.Tag = tag;
                            ElectricalModel model = dgv_data.Rows[edit.EditingControlRowIndex].Cells["model"].Value as ElectricalModel;
                            model.location = StaticHelper.BinarySerialize(tag);
                            SetLocation(result, model, "统计个数");
                        }
                    }
                    base.Show();
                    SetForegroundWindow(this.Handle);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("There is a error in this application");
                    ex.Data.Remove(ex.Data.Count - 1);
                    base.Show();
                    SetForegroundWindow(this.Handle);
                    NoticeBox.ShowBox(ex.Message, null);
                }
            }
        }

        private void 新建系统图分部ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // index starts at 1, is raised to any larger numeric suffix, and is then incremented
            // once per matching node, so the new number is beyond both the highest suffix and the
            // count. With nodes "系统图分部1" and "系统图分部2", index goes 1 → 2, then 2 → 3, giving
            // "系统图分部3".
            int index = 1;
            foreach (TreeNode node in tree_EleBox.Nodes)
            {
                if (node.Text.Contains("系统图分部"))
                {
                    string number = node.Text.Replace("系统图分部", string.Empty);
                    int value = -1;
                    if (int.TryParse(number, out value))
                    {
                        if (value > index)
                            index = value;
                    }
                    index++;
                }
            }

            TreeNode newNode = new TreeNode();
            newNode.Text = string.Format("系统图分部{0}", index);
            // The string Tag marks the node as a section; 添加配电箱 compares against it to choose the
            // parent node.
            newNode.Tag = "系统图分部";
            tree_EleBox.Nodes.Add(newNode);
            newNode.ContextMenuStrip = contextMenuStrip_系统图分部;
            // Label editing is switched on before BeginEdit. Only the tree changes here; this
            // handler writes nothing to the stored configuration.
            if (!tree_EleBox.LabelEdit)
                tree_EleBox.LabelEdit = true;
            thisnode = tree_EleBox.SelectedNode = newNode;
            newNode.BeginEdit();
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

            // Box records are deleted one by one. Then the section key is removed, the map is
            // written back and saved, and only after that is the tree node removed. Answering
            // anything but Yes leaves everything unchanged.
            foreach (ElectricalBasicModel model in systems[systemID][node.Text])
            {
                BllInstance.Electricalbll.Delete(new string[] { model.ID });
                BllInstance.Electricalbasicbll.Delete(new string[] { model.ID });
                BllInstance.Projectbll.Delete(model.ID);
            }

            systems[systemID].Remove(node.Text);
            dictionary.value = StaticHelper.BinarySerialize(systems);
            BllInstance.Dictionarybll.Save(dictionary);
            tree_EleBox.Nodes.Remove(node);
        }

        private void 修改名称ToolStripMenuItem_Click(object sender, EventArgs e)
        {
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

        private void 添加配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only boxes still named with the "请输入配电箱名" placeholder are scanned. index becomes one
            // past their largest numeric suffix, and orderID becomes their largest orderID.Value;
            // with "请输入配电箱名1" and "请输入配电箱名4", the new name is "请输入配电箱名5".
            int index = 0;
            int orderID = 0;
            foreach (TreeNode part in tree_EleBox.Nodes)
            {
                foreach (TreeNode box in part.Nodes)
                {
                    if (box.Text.Contains("请输入配电箱名"))
                    {
                        int number = -1;
                        if (int.TryParse(box.Text.Replace("请输入配电箱名", string.Empty), out number))
                        {
                            if (number > index)
                                index = number;
                        }
                        ElectricalBasicModel model = box.Tag as ElectricalBasicModel;
                        int order = model.orderID.Value;
                        if (orderID < order)
                            orderID = order;
                    }
                }
            }
            index++;

            TreeNode parent = null;
            // A selected section becomes the parent; for a selected box (any other Tag), that
            // box's own parent section is used.
            if (tree_EleBox.SelectedNode.Tag.ToString() == "系统图分部")
                parent = tree_EleBox.SelectedNode;
            else
                parent = tree_EleBox.SelectedNode.Parent;

            ElectricalBasicModel basic = new ElectricalBasicModel();
            basic.ID = Guid.NewGuid().ToString();
            basic.name = "请输入配电箱名" + index;
            // New boxes start with Multiple "1" and Retain "1.5".
            basic.Multiple = "1";
            basic.Retain = "1.5";
            basic.orderID = orderID;

            DictionaryModel dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            if (dictionary == null || dictionary.value == null || StaticHelper.BinaryDeserialize(dictionary.value) == null)
                throw new NullReferenceException("没有系统图分部为空，不能在空系统图分部下添加配电箱。");

            string systemID = (com_System.SelectedItem as SystemModel).ID;
            Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> systems = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            // The box is added to the stored list for the chosen system and parent section, and
            // saved, before its tree node exists. Both keys must already be in the map.
            systems[systemID][parent.Text].Add(basic);
            dictionary.value = StaticHelper.BinarySerialize(systems);
            BllInstance.Dictionarybll.Save(dictionary);

            TreeNode newNode = new TreeNode();
            newNode.Name = string.Format("node_{0}", basic.ID);
            newNode.Text = basic.name;
            newNode.Tag = basic;
            parent.Nodes.Add(newNode);
            newNode.ContextMenuStrip = contextMenuStrip_配电箱;
            newNode.Checked = true;
            thisnode = newNode;
            // lastCADCommandkey is set to READ_POWER_DISTRIBUTION_BOX, then the new node is
            // selected and Return is sent through tree_EleBox_KeyDown. The red save button marks
            // unsaved changes.
            lastCADCommandkey = enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX;
            tree_EleBox.SelectedNode = newNode;
            tree_EleBox.ExpandAll();
            tree_EleBox_KeyDown(tree_EleBox, new KeyEventArgs(Keys.Return));
            bt_Save.BackColor = Color.Red;

            // IDs are gathered in on-screen tree order, section by section, and passed to
            // Projectbll.ResetOrderID so the stored order matches the tree.
            List<string> ids = new List<string>();
            foreach (TreeNode part in tree_EleBox.Nodes)
            {
                foreach (TreeNode box in part.Nodes)
                {
                    ids.Add((box.Tag as ElectricalBasicModel).ID);
                }
            }
            BllInstance.Projectbll.ResetOrderID(ids.ToArray());
        }

        private void 复制配电箱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = (sender as ToolStripMenuItem).Tag as TreeNode;
            // A red save button always counts as unsaved; otherwise isSave decides.
            bool saved = bt_Save.BackColor == Color.Red ? false : isSave;
            if (!saved)
            {
                // Cancel aborts, Yes saves through the save button and then continues, and No
                // continues without saving.
                switch (NoticeBox.ShowBox("提示", "为了保证数据的完整性，是否提交数据?", MessageBoxButtons.YesNoCancel, null))
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        bt_Save.PerformClick();
                        break;
                }
            }

            // At most one 增删改_Electrical window is open at a time; an existing owned one is
            // focused instead of opening another.
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "增删改_Electrical")
                {
                    form.Focus();
                    return;
                }
            }

            // The window gets the chosen system's ID and the node text, with CopyAction as its
            // callback. Setting Owner is what places it in OwnedForms for the check above.
            增删改_Electrical window = new 增删改_Electrical((com_System.SelectedItem as SystemModel).ID, node.Text);
            window.action = new Action<string, SystemModel>(CopyAction);
            window.Owner = this;
            window.Show();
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
    }
}
