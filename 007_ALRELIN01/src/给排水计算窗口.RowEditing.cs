/*
 * Handles editing events for a takeoff form: the specification grid, pop-up editors that sit over
 * row text boxes, the "(n)" numbers kept in row combo boxes, and the context-menu actions on the
 * material tree. Each row is a Panel inside panel4, holding a ComboBox at Controls[0] and a
 * TextBox at Controls[1], and several handlers depend on that layout. The fields positionIndex,
 * selectText, tempTx and selectedSpecifications carry state from one handler to the next. To pick
 * text or measure a length in the drawing, the form hides itself, calls a DBFunction routine, then
 * shows itself and takes focus again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CADLocation;
using EnumCollection;

namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        private void dgv_Specific_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only an edit in the last grid row can create a specification. Edits in any other row
            // end here without saving or adding a row.
            if (e.RowIndex != dgv_Specific.RowCount - 1)
                return;

            bool skipSave;
            // The null check on Value must come before ToString. Nothing is saved when the
            // selected cell already holds a size.
            if (dgv_Specific.SelectedCells[0].Tag != null || dgv_Specific.SelectedCells[0].Value == null)
                skipSave = true;
            else
                skipSave = string.IsNullOrEmpty(dgv_Specific.SelectedCells[0].Value.ToString());

            if (!skipSave)
                AddSpecification(dgv_Specific.SelectedCells[0]);

            SetStripStatus(string.Empty, null);
            // A blank row is appended every time, so the last row keeps working as the entry row.
            dgv_Specific.Rows.Add();
        }

        /// <summary>
        /// Saves the size typed in the cell as 手动添加的规格 of the selected material.
        /// </summary>
        private void AddSpecification(DataGridViewCell cell)
        {
            // The new model gets a fresh Guid as its id and goes in the cell's Tag.
            string id = Guid.NewGuid().ToString();
            string name = cell.Value.ToString().Trim();
            SpecificationsModel specification = new SpecificationsModel(id, name, null, selectedTexture.ID, "手动添加的规格");
            cell.Tag = specification;
            BllInstance.Specificationsbll.Save(specification);
            selectedSpecifications = specification;
        }

        private void richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            RichTextBox richTextBox = sender as RichTextBox;

            if (e.KeyCode == Keys.Return)
            {
                // Ended here rather than by the focus loss, which Mono raises only once another
                // control takes the focus.
                RemoveRichTextBox(richTextBox);
                return;
            }

            if (e.KeyCode != Keys.F4)
                return;

            if (dgv_Specific.SelectedCells.Count <= 0)
                return;

            // Hiding the form takes focus from the box. With the handler still attached,
            // RemoveRichTextBox would run before the picked text could be written in.
            richTextBox.LostFocus -= richTextBox_LostFocus;
            this.Hide();

            List<string> texts = new List<string>();
            DBFunction.func_GetText(this, DBSortMode.None, out texts, true);

            if (texts != null && texts.Count > 0)
            {
                // Only the first picked text is used. It is trimmed and the caret is placed after
                // it.
                richTextBox.Text = texts[0].Trim();
                richTextBox.SelectionStart = richTextBox.Text.Length;
            }

            this.Visible = true;
            this.Focus();
            SetForegroundWindow(this.Handle);
            // The handler is attached again only once the form is visible and focused.
            richTextBox.LostFocus += richTextBox_LostFocus;
        }

        public void richTextBox_LostFocus(object sender, EventArgs e)
        {
            RemoveRichTextBox(sender);
        }

        /// <summary>
        /// Ends the editor laid over the size grid: the box leaves panel6 and its trimmed text
        /// goes into the cell named by its Tag. A size already saved is renamed, and text in a
        /// row without a size is saved as a typed size, as the grid's own editor saves it.
        /// </summary>
        private void RemoveRichTextBox(object sender)
        {
            RichTextBox richTextBox = sender as RichTextBox;
            // The box ends once, and the keyboard of a box ended by Enter goes back to the size grid:
            // under Mono a removed box keeps the focus, its keys and a later focus loss.
            richTextBox.LostFocus -= richTextBox_LostFocus;
            richTextBox.KeyDown -= richTextBox_KeyDown;
            if (richTextBox.Focused) dgv_Specific.Focus();
            panel6.Controls.Remove(richTextBox);
            int[] index = richTextBox.Tag as int[];
            if (index == null || index[0] >= dgv_Specific.RowCount) return;
            DataGridViewCell cell = dgv_Specific.Rows[index[0]].Cells[index[1]];
            string text = richTextBox.Text.Trim();
            if (string.IsNullOrEmpty(text) || (cell.Value != null && cell.Value.ToString() == text)) return;
            cell.Value = text;
            SpecificationsModel specification = cell.Tag as SpecificationsModel;
            if (specification == null)
            {
                AddSpecification(cell);
                // The blank last row stays the entry row: a new one follows a size typed there.
                if (index[0] == dgv_Specific.RowCount - 1) dgv_Specific.Rows.Add();
                return;
            }
            BllInstance.Specificationsbll.UpdateSpecificationName(specification.TextureID, specification.name, text);
            specification.name = text;
        }

        private void pic_AddRow_Click(object sender, EventArgs e)
        {
            AddPanel(null);
            // Lays out the new row at panel4's current width.
            panel4_SizeChanged(panel4, null);
        }

        private void ComboBoxOrTextBox_LostFocus(object sender, EventArgs e)
        {
            // When the sender is a ComboBox, as it is when called from panel4_SizeChanged, tempTx
            // becomes null. Add_BlockToCenter still gets the null, and Save is skipped.
            tempTx = sender as TextBox;
            Add_BlockToCenter(tempTx);
            if (tempTx == null)
                return;
            Save(sender);
        }

        private void ComboBoxOrTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox;
            ComboBox comboBox;
            if (sender is TextBox)
            {
                textBox = sender as TextBox;
                comboBox = (textBox.Parent as Panel).Controls[0] as ComboBox;
            }
            else
            {
                comboBox = sender as ComboBox;
                textBox = (comboBox.Parent as Panel).Controls[1] as TextBox;
            }

            // A row without a number takes the current positionIndex. Example: positionIndex 3 and
            // combo text "DN50" give Tag = 3.
            if (comboBox.Tag == null || string.IsNullOrEmpty(comboBox.Tag.ToString()))
                comboBox.Tag = positionIndex;

            if (textBox.TextLength == 0)
            {
                // Clearing the text box removes the row's "(n)" prefix and releases its number.
                // positionIndex steps back only when this row held the most recently issued number
                // (positionIndex − 1).
                if (comboBox.Text.Length == 0 || comboBox.Tag == null)
                    return;

                SetValue(comboBox, comboBox.Text.Replace("(" + comboBox.Tag.ToString() + ")", string.Empty));
                if ((positionIndex - 1).ToString() == comboBox.Tag.ToString())
                    positionIndex--;
                comboBox.Tag = null;
            }
            else
            {
                bool numbered = comboBox.Tag != null
                    || comboBox.Text.IndexOf("(" + positionIndex + ")") >= 0;

                if (!numbered)
                {
                    comboBox.Text = "(" + positionIndex + ")" + comboBox.Text;
                    comboBox.Tag = positionIndex;
                    positionIndex = positionIndex + 1;
                }
                else
                {
                    // The combo text counts as correct when it already contains "(Tag)". Otherwise
                    // the prefix is rewritten from Tag.
                    bool hasOwnNumber = comboBox.Tag == null
                        || comboBox.Text.IndexOf("(" + comboBox.Tag.ToString() + ")") >= 0;

                    if (!hasOwnNumber)
                    {
                        if (comboBox.Text.IndexOf('(') > -1)
                        {
                            int closeIndex = comboBox.Text.IndexOf(')');
                            // Everything up to the first ')' is replaced with the row's own
                            // number. Example: Tag 3 and text "(7)DN50" give "(3)DN50".
                            comboBox.Text = string.Format("({0}){1}", comboBox.Tag, comboBox.Text.Substring(closeIndex + 1, comboBox.Text.Length - closeIndex - 1));
                        }
                        else
                        {
                            comboBox.Text = "(" + comboBox.Tag.ToString() + ")" + comboBox.Text;
                            comboBox.SelectionStart = comboBox.Text.Length;
                        }
                        // Only a text that is one of the items is selected, as Windows does; Mono would clear a
                        // text that is not.
                        if (comboBox.Items.Contains(comboBox.Text)) comboBox.SelectedItem = comboBox.Text;
                    }
                }
            }

            // When this row now holds positionIndex, the counter moves on. Example: Tag 3 with
            // positionIndex 3 leaves the counter at 4, so the next row gets "(4)".
            if (comboBox.Tag != null && !string.IsNullOrEmpty(comboBox.Tag.ToString()) && positionIndex == (int)comboBox.Tag)
                positionIndex++;
            // Any change in a row marks btn_Frh red.
            btn_Frh.BackColor = Color.Red;
        }

        /// <summary>
        /// Writes value into a row's combo box or text box without running its change handlers;
        /// they are attached again afterwards, once each.
        /// </summary>
        private void SetValue(Control con, string value)
        {
            con.TextChanged -= ComboBoxOrTextBox_TextChanged;
            if (con is ComboBox)
            {
                (con as ComboBox).SelectedIndexChanged -= 给排水计算窗口_SelectedValueChanged;
                con.Text = value;
                (con as ComboBox).SelectedIndexChanged += 给排水计算窗口_SelectedValueChanged;
            }
            else
            {
                TextBox tx = con as TextBox;
                tx.Text = value;
                // The caret goes after the last character, so typing continues the value.
                if (tx.TextLength > 0) tx.SelectionStart = tx.TextLength;
            }
            con.TextChanged += ComboBoxOrTextBox_TextChanged;
        }

        /// <summary>
        /// A row combo box given a new item rewrites that item with the row's "(n)" number from its
        /// Tag and saves the row. Example: Tag 3 and "(2)接水表" become "(3)接水表"; an item already
        /// in that form returns without saving.
        /// </summary>
        private void 给排水计算窗口_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (cmb.Tag == null) return;
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                if (cmb.Items[i].ToString().Trim() != cmb.Text) continue;
                string item = cmb.Items[i].ToString();
                if (item.IndexOf("(") > 0 && item.IndexOf(")") > 0)
                {
                    cmb.Items[i] = item.Replace(string.Format("({0})", item.Substring(item.IndexOf('(') + 1, item.IndexOf(')') - item.IndexOf('(') - 1)), string.Format("({0})", cmb.Tag));
                    continue;
                }
                if (item != cmb.Text) continue;
                // The text after the first ")" is the bare position name: "(3)接水表" gives "接水表".
                string str = cmb.Text;
                if (str.IndexOf(')') > -1) str = str.Substring(str.IndexOf(')') + 1);
                if (item == string.Format("({0}){1}", cmb.Tag, str)) return;
                cmb.Items[i] = string.Format("({0}){1}", cmb.Tag, str);
            }
            Save(cmb.Parent.Controls[1] as TextBox);
        }

        private void textbox_DoubleClick(object sender, EventArgs e)
        {
            selectText = sender as TextBox;

            // The editor is widened to the left by the combo's width, so it covers the whole row.
            int comboWidth = 0;
            if (selectText.Parent is Panel)
            {
                foreach (Control control in (selectText.Parent as Panel).Controls)
                {
                    if (control is ComboBox)
                    {
                        comboWidth = control.Width;
                        break;
                    }
                }
            }

            TextBox editor = new TextBox();
            editor.Name = "TempTextbox";
            editor.Tag = selectText.Tag;
            editor.ReadOnly = selectText.ReadOnly;
            editor.Multiline = true;
            editor.ScrollBars = ScrollBars.Vertical;
            editor.Font = new Font("宋体", 12.5f);
            editor.BorderStyle = BorderStyle.FixedSingle;
            editor.MinimumSize = new Size(50, 50);
            editor.Size = new Size(selectText.Width + comboWidth, selectText.Height * 3);
            editor.LostFocus += txt_LostFocus;
            editor.KeyDown += txt_KeyDown;
            // The editor goes into panel4 rather than the row panel, so it can be taller than the
            // row. Its Y comes from the row panel, because the text box's location is relative to
            // that panel.
            panel4.Controls.Add(editor);
            editor.Location = new Point(selectText.Location.X - comboWidth, selectText.Parent.Location.Y);
            editor.BringToFront();
            editor.Focus();
            // Text is set after Focus, and the caret is then placed at the end.
            editor.Text = selectText.Text;
            editor.SelectionStart = editor.Text.Length;
        }

        public void txt_LostFocus(object sender, EventArgs e)
        {
            if (selectText == null)
                return;

            // GotFocus handlers on all row text boxes are detached while the editor is removed and
            // its value saved. This way, focus landing on a row text box does not run
            // textbox_GotFocus halfway through.
            foreach (Control control in panel4.Controls)
            {
                Panel panel = control as Panel;
                if (panel == null)
                    continue;
                foreach (object child in panel.Controls)
                {
                    TextBox textBox = child as TextBox;
                    if (textBox != null)
                        textBox.GotFocus -= textbox_GotFocus;
                }
            }

            TextBox editor = sender as TextBox;
            Add_BlockToCenter(editor);
            // The Tag is copied back together with the trimmed text, so anything the editor
            // changed in the Tag is kept.
            selectText.Tag = editor.Tag;
            selectText.Text = editor.Text.Trim();
            panel4.Controls.Remove(editor);
            Save(selectText);
            selectText.SelectionStart = editor.SelectionStart;
            Font editorFont = editor.Font;
            BeginInvoke(new Action(() => { editor.Dispose(); editorFont.Dispose(); }));

            // Reattaches the handlers detached above, one per row text box.
            foreach (Control control in panel4.Controls)
            {
                Panel panel = control as Panel;
                if (panel == null)
                    continue;
                foreach (object child in panel.Controls)
                {
                    TextBox textBox = child as TextBox;
                    if (textBox != null)
                        textBox.GotFocus += textbox_GotFocus;
                }
            }
        }

        /// <summary>
        /// Keys in the enlarged row editor act as in a row text box; Enter closes the editor. Its
        /// LostFocus handler is detached while the form hides for a pick, so the editor stays open.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (selectText == null) return;
            if (e.KeyCode == Keys.Enter)
            {
                txt_LostFocus(sender, null);
                return;
            }
            (sender as TextBox).LostFocus -= txt_LostFocus;
            TextBox_KeyDown(sender, e);
            (sender as TextBox).LostFocus += txt_LostFocus;
        }

        private void panel4_SizeChanged(object sender, EventArgs e)
        {
            foreach (Control control in panel4.Controls)
            {
                Panel panel = control as Panel;
                if (panel == null)
                    continue;

                // Each row is stretched to panel4's width. Example at width 600: the combo is 200
                // wide at x 1, and the text box starts at x 210 and is 350 wide.
                panel.Size = new Size(panel4.Width, panel.Height);
                foreach (Control child in panel.Controls)
                {
                    if (child is ComboBox)
                    {
                        ComboBox comboBox = child as ComboBox;
                        comboBox.Location = new Point(1, 1);
                        comboBox.Size = new Size(panel4.Width / 3, 20);
                        // Runs the lost-focus handler with the combo as sender. That passes null
                        // to Add_BlockToCenter and saves nothing.
                        ComboBoxOrTextBox_LostFocus(child, null);
                    }
                    else if (child is TextBox)
                    {
                        TextBox textBox = child as TextBox;
                        textBox.Location = new Point(panel4.Width / 3 + 10, 1);
                        textBox.Size = new Size(panel4.Width - panel4.Width / 3 - 50, 20);
                    }
                }
            }
        }

        private void TransferMenuItemClick(object sender, EventArgs e)
        {
            // Only one owned form named "Frm_Transfer" is allowed. An existing one is focused
            // instead of opening a second.
            foreach (Form owned in OwnedForms)
            {
                if (owned.Name == "Frm_Transfer")
                {
                    owned.Focus();
                    return;
                }
            }

            // The menu item's Tag holds the source material. TransferTextureAction receives the
            // two materials when the transfer window calls its action.
            TextureModel texture = (sender as MenuItem).Tag as TextureModel;
            Frm_Transfer transfer = new Frm_Transfer(texture, "迁移数据");
            transfer.Owner = this;
            transfer.action = new Action<TextureModel, TextureModel>(TransferTextureAction);
            transfer.Show();
        }

        private void RenameItemClick(object sender, EventArgs e)
        {
            // The menu item's Tag holds the tree node to rename in place.
            TreeNode node = (sender as MenuItem).Tag as TreeNode;
            node.BeginEdit();
        }

        private void LocationToMenuItemClick(object sender, EventArgs e)
        {
            IEnumerable<string> waterIds = allWaterList
                .Where(water => IsWaterOfMenuItem(water, sender))
                .Select(GetWaterId);

            // The selected system's ID always comes first, followed by the ids of matching water
            // entries. The list is sent under the key "TextureToLocation".
            List<string> ids = new List<string>();
            ids.Add((com_St_Ele.SelectedItem as SystemModel).ID);
            ids.AddRange(waterIds);
            messenger.Send(new Jalrelio.Windows.Messaging.Message<List<string>>(ids), "TextureToLocation");
        }

        /// <summary>
        /// True when the record belongs to the material carried in the menu item's Tag.
        /// </summary>
        private static bool IsWaterOfMenuItem(WaterModel water, object sender)
        {
            return water.TextureID == ((sender as MenuItem).Tag as TextureModel).ID;
        }

        private static string GetWaterId(WaterModel water)
        {
            return water.ID;
        }

        private void ExpandAllMenuItemClick(object sender, EventArgs e)
        {
            treeview_texture.ExpandAll();
        }

        private void CollapseAllMenuItemClick(object sender, EventArgs e)
        {
            treeview_texture.CollapseAll();
        }

        /// <summary>
        /// Opens the material editor on the menu item's material type; a material it adds or finds
        /// comes back through AddAndUpdateTextureAction or ToLocationAction.
        /// </summary>
        private void AddTextureMenuItemClick(object sender, EventArgs e)
        {
            TextureModel textureModel = (sender as MenuItem).Tag as TextureModel;
            var form = new Frm_AddAndUpdateTexture(textureModel.textureType, textureModel.systemName);
            form.action_Add = AddAndUpdateTextureAction;
            form.action_ToLocation = ToLocationAction;
            form.ShowDialog();
        }

        /// <summary>
        /// Copies the node's material with all its sizes under new IDs (the old IDs kept as
        /// ascriptionID), lists the copy in CommonTextureWater and adds it beside the source with
        /// its name open for editing.
        /// </summary>
        private void CopyMenuItemClick(object sender, EventArgs e)
        {
            TreeNode node = (sender as MenuItem).Tag as TreeNode;
            TextureModel model = node.Tag as TextureModel;
            TextureModel newmodel = StaticHelper.CopyModel(model);
            newmodel.ascriptionID = newmodel.ID;
            newmodel.ID = Guid.NewGuid().ToString();
            newmodel.name = string.Format("{0}-(新材质)", model.name);
            BllInstance.Texturebll.Save(newmodel);
            var specifications = BllInstance.Specificationsbll.GetSet(model.ID);
            if (specifications != null)
            {
                foreach (var item in specifications)
                {
                    item.ascriptionID = item.ID;
                    item.ID = Guid.NewGuid().ToString();
                    item.TextureID = newmodel.ID;
                }
                BllInstance.Specificationsbll.BulkCopy(specifications);
            }
            var ids = (BllInstance.Configbll.GetValue("CommonTextureWater") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            ids.Add(newmodel.ID);
            BllInstance.Configbll.Save("CommonTextureWater", string.Join(",", ids), "常用材质");
            list_texture.Add(newmodel);
            TreeNode newnode = NewTextureNode(newmodel, "file1.png");
            node.Parent.Nodes.Add(newnode);
            newnode.BeginEdit();
        }

        private void ToThisTextureMenuItemClick(object sender, EventArgs e)
        {
            // Root nodes and a null thisNode are ignored, since the node's parent is expanded.
            if (thisNode == null || thisNode.Parent == null)
                return;

            // Collapsing first leaves only the branch holding thisNode open.
            treeview_texture.CollapseAll();
            thisNode.Parent.ExpandAll();
            treeview_texture.SelectedNode = thisNode;
        }

        private void 倍数量长度F1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();
            // The form stays hidden while the length is measured. It is shown again whatever the
            // result.
            DBResult result = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, "倍数", null);

            if (result.state == DBResultState.OK)
            {
                Dictionary<string, List<DBResult>> measures = new Dictionary<string, List<DBResult>>();
                List<string> parts = new List<string>();
                parts.Add(txt_Multiple.Text);

                // A Tag that is not this dictionary type comes back null from "as" and is replaced
                // by a new dictionary. Results build up under the key "倍数".
                if (txt_Multiple.Tag != null)
                    measures = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                if (measures == null)
                    measures = new Dictionary<string, List<DBResult>>();
                if (!measures.ContainsKey("倍数"))
                    measures.Add("倍数", new List<DBResult>());
                measures["倍数"].Add(result);

                parts.Add(result.Result);
                // Each measured length is appended with "+". Example: "2" and a result of "3.5"
                // give "2+3.5". An empty box gives "+3.5".
                txt_Multiple.Text = string.Join("+", parts);
                txt_Multiple.Tag = measures;
                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_St_Ele.Text, com_Enam_Ele.Text, "倍数", null, step);
            }

            base.Show();
            SetForegroundWindow(this.Handle);
            this.BringToFront();
        }
    }
}
