/*
 * Handles the quantity-entry side of the calculation window: it numbers entries, captures
 * keystrokes, pulls values from the CAD drawing, and runs the material tree's context-menu
 * actions. Each entry is a Panel holding a ComboBox at index 0 and a TextBox at index 1. The
 * ComboBox text carries a "(n)" label whose number is kept in its Tag and handed out from the
 * shared positionIndex counter. Values picked in the drawing are appended to a TextBox as "+value"
 * terms. The DBResult behind each picked value is kept in that TextBox's Tag, in a dictionary
 * keyed by pick type. The window is hidden while the user picks in CAD and is brought back to the
 * foreground afterwards.
 */
using CADLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 桥架与防雷接地材质计算管理窗口
    /// </summary>
    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// TextBox或者ComboBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxOrTextBox_TextChanged(object sender, EventArgs e)
        {
            // The sender may be either control of a pair, so the partner control is found through
            // the shared parent Panel by fixed index.
            TextBox tb = null;
            ComboBox cmb = null;
            if (sender is TextBox)
            {
                tb = sender as TextBox;
                cmb = (tb.Parent as Panel).Controls[0] as ComboBox;
            }
            else
            {
                cmb = sender as ComboBox;
                Panel panel = cmb.Parent as Panel;
                tb = panel.Controls[1] as TextBox;
            }
            // An unnumbered ComboBox takes the current positionIndex as its label number, without
            // advancing the counter.
            if (cmb.Tag == null || string.IsNullOrEmpty(cmb.Tag.ToString()))
            {
                cmb.Tag = this.positionIndex;
            }
            if (tb.TextLength == 0)
            {
                //当文本被清空时,将工程量的字符部分清除（CAD标注块引用新添加的名称,名称框被清空）
                if (cmb.Text.Length > 0 && cmb.Tag != null)
                {
                    // Clearing the TextBox strips the "(n)" label from the ComboBox text through
                    // SetValue but keeps the number in the Tag.
                    SetValue(cmb, cmb.Text.Replace($"({cmb.Tag.ToString()})", string.Empty));
                    //清除值会造成positionIndex值其实不一致了,将positionIndex调整至正确的值
                    if ((positionIndex - 1).ToString() == cmb.Tag.ToString()) positionIndex--;
                }
            }
            else
            {
                //当cmb的Tag等于null时或者说cmb的Text字符中存在标签
                bool isExist = cmb.Tag == null ? cmb.Text.IndexOf($"({positionIndex})") >= 0 : true;
                //当不存在工程量时
                if (!isExist)
                {
                    // Prefixes the label and advances the counter: with positionIndex 2 and text
                    // "桥架", the text becomes "(2)桥架", the Tag becomes 2 and positionIndex becomes
                    // 3.
                    cmb.Text = $"({positionIndex}){cmb.Text}";
                    cmb.Tag = positionIndex;
                    //将工程量的固定累加(每触发这个计数都会增加+1)
                    positionIndex++;
                }
                else
                {
                    // The Tag's label is missing from the text, e.g. after the user edited it; the
                    // label is restored without changing the entry's number.
                    if (cmb.Tag != null && cmb.Text.IndexOf($"({cmb.Tag.ToString()})") < 0)
                    {
                        //表示文本框编辑发生了改变,按原来的顺序不动,将标签换掉
                        if (cmb.Text.IndexOf('(') > -1) cmb.Text = string.Format("({0}){1}", cmb.Tag, cmb.Text.Substring(cmb.Text.IndexOf(')') + 1, cmb.Text.Length - cmb.Text.IndexOf(')') - 1));
                        else
                        {
                            // With no '(' in the text, the label is prefixed and the caret moved
                            // to the end, so further typing lands after it.
                            cmb.Text = $"({cmb.Tag.ToString()}){cmb.Text}";
                            cmb.SelectionStart = cmb.Text.Length;
                        }

                        // Only a text that is one of the items is selected, as Windows does; Mono would clear a
                        // text that is not.
                        if (cmb.Items.Contains(cmb.Text)) cmb.SelectedItem = cmb.Text;
                    }
                }
            }

            //当标签顺序不一致,需要额外调整一下标签的顺序
            if (cmb.Tag != null && !string.IsNullOrEmpty(cmb.Tag.ToString()))
            {
                // Moves the counter forward by one step per call while it is not past this entry's
                // number: with Tag 5 and positionIndex 3, it becomes 4; an earlier entry leaves it.
                if (positionIndex - 1 < (int)cmb.Tag) positionIndex++;
            }
            // Every edit of either control of the pair turns btn_Frh red.
            btn_Frh.BackColor = Color.Red;
        }


        /// <summary>
        /// 处理键盘敲击工程量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            // Top-row digits count only without Shift, since Shift turns them into symbols; each
            // recorded character is appended to keydownlist.
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift) keydownlist.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
            {
                // Numpad digits have key codes 96 to 105, so subtracting 96 gives the digit.
                keydownlist.Add((e.KeyValue - 96).ToString());
            }
            else if (e.KeyValue == 110 || e.KeyValue == 190)
            {
                // 110 is the numpad decimal key and 190 the main-keyboard period; both are
                // recorded as ".".
                keydownlist.Add(".");
            }
            else if (e.KeyValue == 8)
            {
                //处理键盘清除键,表示去掉一个工程量其值累加表达式中的一个数值
                if (keydownlist != null && keydownlist.Count > 0) keydownlist.RemoveAt(keydownlist.Count - 1);
            }
            else
            {
                // Any key that is not a digit, a decimal point or Backspace first goes through
                // Add_BlockToCenter with this box.
                TextBox tb = sender as TextBox;
                this.Add_BlockToCenter(tb);
                // F1 measures a length in the drawing for the selected texture's type and needs
                // both selectedTexture and the TextBox to be present.
                if (e.KeyCode == Keys.F1 && selectedTexture != null && tb != null) this.GetLength(tb, selectedTexture.textureType);//获取长度
                else if (e.KeyCode == Keys.F2 && lastSelectedNode != null && lastSelectedspecificationsCell != null)
                {
                    //在启动框口获取值之层我们需要先把框口隐藏
                    this.Hide();
                    // F2 counts items in the drawing for the current enum text, the selected tree
                    // node and the selected specification value; it needs both selections set.
                    DBResult result = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, lastSelectedspecificationsCell.@Value, 1, null);
                    if (result.state == DBResultState.Success)
                    {
                        tb = sender as TextBox;
                        // A successful count is appended as "+value" to existing text; an empty
                        // box takes the value alone, except that "0" is not written into an empty
                        // box.
                        if (tb.Text.Length > 0) tb.Text = $"{tb.Text}+{result.Result}"; else if (result.Result != "0") tb.Text = result.Result;

                        Dictionary<string, List<DBResult>> dic = null;
                        // The Tag dictionary collects every DBResult behind the text, so the picks
                        // that built the expression stay attached to the box.
                        if (tb.Tag == null) dic = new Dictionary<string, List<DBResult>>(); else dic = tb.Tag as Dictionary<string, List<DBResult>>;
                        if (!dic.ContainsKey("统计个数")) dic.Add("统计个数", new List<DBResult>());
                        dic["统计个数"].Add(result);
                        tb.Tag = dic;
                        tb.SelectionStart = tb.Text.Length;
                    }

                    //将框口弹出来
                    this.Show();
                    // The window is shown again whether or not the pick succeeded.
                    SetForegroundWindow(this.handle);
                }
                else if (e.KeyCode == Keys.F6) bt_tools.PerformClick();
            }
        }

        /// <summary>
        /// 处理标签的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textbox_DoubleClick(object sender, EventArgs e)
        {
            // The source box is kept in selectText so the enlarged editor can be matched to it;
            // txt_KeyDown does nothing while it is null.
            selectText = sender as TextBox;
            int cmb_width = 0;
            if (selectText.Parent is Panel)
            {
                TextBox oldtxt = selectText;
                foreach (Control control in (oldtxt.Parent as Panel).Controls)
                {
                    if (control is ComboBox)
                    {
                        // Takes the width of the paired ComboBox so the editor can also cover the
                        // label column.
                        cmb_width = control.Width;
                        break;
                    }
                }
            }

            TextBox large_Text = new TextBox();
            // The editor shares the source box's Tag object, so picks added while editing land in
            // the same dictionary.
            large_Text.Tag = selectText.Tag;
            large_Text.ReadOnly = selectText.ReadOnly;
            large_Text.Multiline = true;
            large_Text.ScrollBars = ScrollBars.Vertical;
            large_Text.Font = new Font("宋体", 12.5f);
            large_Text.BorderStyle = BorderStyle.FixedSingle;
            large_Text.MinimumSize = new Size(50, 50);
            // The editor covers the TextBox plus its ComboBox, is three rows tall, and is never
            // smaller than 50 by 50.
            large_Text.Size = new Size(selectText.Width + cmb_width, selectText.Height * 3);
            large_Text.LostFocus += txt_LostFocus;
            large_Text.KeyDown += txt_KeyDown;
            this.panel4.Controls.Add(large_Text);
            // Shifted left by the ComboBox width and aligned with the entry Panel's top, so it
            // overlays the whole row inside panel4.
            large_Text.Location = new Point(selectText.Location.X - cmb_width, selectText.Parent.Location.Y);
            large_Text.BringToFront();
            large_Text.Focus();
            // Text is copied after Focus, and the caret is then placed at the end for appending.
            large_Text.Text = selectText.Text;
            large_Text.SelectionStart = large_Text.Text.Length;
        }

        /// <summary>
        /// Key handling for the enlarged editor created by textbox_DoubleClick; digit keys are
        /// recorded as in TextBox_KeyDown.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (selectText == null) return;


            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift) keydownlist.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
            {
                keydownlist.Add((e.KeyValue - 96).ToString());
            }
            else if (e.KeyValue == 110 || e.KeyValue == 190)
            {
                keydownlist.Add(".");
            }
            else if (e.KeyValue == 8)
            {
                //处理键盘清除键,表示去掉一个工程量其值累加表达式中的一个数值
                if (keydownlist != null && keydownlist.Count > 0) keydownlist.RemoveAt(keydownlist.Count - 1);
            }
            else
            {
                // Non-digit keys in the editor first go through Add_BlockToCenter as well.
                this.Add_BlockToCenter(sender as TextBox);
                if (e.KeyCode == Keys.F1)
                {
                    //获取长度
                    (sender as TextBox).LostFocus -= txt_LostFocus;
                    if (lastSelectedNode != null && lastSelectedspecificationsCell != null)
                    {
                        // Unlike TextBox_KeyDown, this F1 path requires the tree node and
                        // specification cell selections rather than a null check on
                        // selectedTexture.
                        GetLength(sender as TextBox, selectedTexture.textureType);
                    }
                    (sender as TextBox).LostFocus += txt_LostFocus;
                }
                else if (e.KeyCode == Keys.F2)
                {
                    DBResult result;
                    //在启动框口获取值之层我们需要先把框口隐藏
                    (sender as TextBox).LostFocus -= txt_LostFocus;
                    if (lastSelectedNode != null && lastSelectedspecificationsCell != null)
                    {
                        this.Hide();
                        
                        // Same count request as the F2 path of TextBox_KeyDown.
                        result = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text, lastSelectedspecificationsCell.Value, 1, null);
                        if (result.state == DBResultState.Success)
                        {
                            TextBox tb = sender as TextBox;
                            // Unlike TextBox_KeyDown, an empty editor takes the result even when
                            // it is "0".
                            if (tb.Text.Length > 0) tb.Text = $"{tb.Text}+{result.Result}"; else tb.Text = result.Result;

                            Dictionary<string, List<DBResult>> dic = null;
                            if (tb.Tag == null) dic = new Dictionary<string, List<DBResult>>(); else dic = tb.Tag as Dictionary<string, List<DBResult>>;
                            if (!dic.ContainsKey("统计个数")) dic.Add("统计个数", new List<DBResult>());
                            dic["统计个数"].Add(result);
                            tb.Tag = dic;
                            tb.SelectionStart = tb.Text.Length;
                        }
                        //将框口弹出来
                        {
                            this.Show();
                            SetForegroundWindow(this.handle);
                        }
                    }
                    (sender as TextBox).LostFocus += txt_LostFocus;
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    // Enter ends editing by calling the LostFocus handler directly, with null
                    // event args.
                    txt_LostFocus(sender, null);
                    return;
                }
                else if (e.KeyCode == Keys.F3)
                {
                    //打开块识别数量功能
                    (sender as TextBox).LostFocus -= txt_LostFocus;
                    // F3 runs block recognition in the drawing; its results are filed under their
                    // own key, "图块识别", separate from the F2 counts.
                    DBResult aa = DBFunction.func_RecognizeBlock();
                    if (aa.state == DBResultState.Success)
                    {
                        TextBox tb = sender as TextBox;
                        if (tb.Text.Length > 0) tb.Text = $"{tb.Text}+{aa.Result}"; else tb.Text = aa.Result;

                        Dictionary<string, List<DBResult>> dic = null;
                        if (tb.Tag == null) dic = new Dictionary<string, List<DBResult>>(); else dic = tb.Tag as Dictionary<string, List<DBResult>>;
                        if (!dic.ContainsKey("图块识别")) dic.Add("图块识别", new List<DBResult>());
                        dic["图块识别"].Add(aa);
                        tb.Tag = dic;
                        tb.SelectionStart = tb.Text.Length;
                    }
                    //将框口弹出来
                    {
                        // The window is not hidden for this pick, so it is only refocused and
                        // brought forward.
                        this.Focus();
                        SetForegroundWindow(this.handle);
                    }
                    (sender as TextBox).LostFocus += txt_LostFocus;
                }
            }
        }

        /// <summary>
        /// Closes the enlarged editor: typed digits go to the drawing, the text and results go
        /// back to the row's text box, and the row is saved.
        /// </summary>
        private void txt_LostFocus(object sender, EventArgs e)
        {
            if (selectText == null) return;
            TextBox editor = sender as TextBox;
            Add_BlockToCenter(editor);
            selectText.Tag = editor.Tag;
            selectText.Text = editor.Text.Trim();
            panel4.Controls.Remove(editor);
            Save(selectText);
            Font editorFont = editor.Font;
            BeginInvoke(new Action(() => { editor.Dispose(); editorFont.Dispose(); }));
        }

        /// <summary>
        /// Sends the digits typed since the last other key (keydownlist, e.g. "1","2",".","5" gives
        /// "12.5") to the drawing as a text block for the current material and size, and records
        /// the result under "手动输入" in the box's Tag. Nothing is sent without a size selected.
        /// </summary>
        private void Add_BlockToCenter(TextBox textbox)
        {
            if (keydownlist == null || keydownlist.Count == 0) return;
            var value = string.Join("", keydownlist);
            keydownlist.Clear();
            if (lastSelectedspecificationsCell == null) return;
            DBResult result = DBFunction.func_AddBlockToCenter(com_Enam_Ele.Text, lastSelectedNode == null ? "" : lastSelectedNode.Text,
                lastSelectedspecificationsCell.Value == null ? "" : lastSelectedspecificationsCell.Value.ToString(), value, "CCZA界面输入专用图层", step);
            if (result != null && result.state == DBResultState.正常 && textbox != null)
            {
                Dictionary<string, List<DBResult>> dic = textbox.Tag as Dictionary<string, List<DBResult>>;
                if (dic == null) dic = new Dictionary<string, List<DBResult>>();
                if (!dic.ContainsKey("手动输入")) dic.Add("手动输入", new List<DBResult>());
                dic["手动输入"].Add(result);
                textbox.Tag = dic;
            }
        }


        /// <summary>
        /// 迁移数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransferMenuItemClick(object sender, EventArgs e)
        {
            // The menu item's Tag carries the TextureModel to transfer.
            TextureModel model = ((MenuItem)sender).Tag as TextureModel;
            // Only one transfer form is kept open; an existing owned form named "Frm_Transfer" is
            // focused instead of opening another.
            foreach (Form frm in this.OwnedForms)
            {
                if (frm.Name == "Frm_Transfer")
                {
                    frm.Focus();
                    return;
                }
            }
            Frm_Transfer transferfrm = new Frm_Transfer(model, "迁移数据");
            transferfrm.Owner = this;
            // TransferTextureAction is handed to the form as its callback before it is shown.
            transferfrm.action = TransferTextureAction;
            transferfrm.Show();
        }

        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenameItemClick(object sender, EventArgs e)
        {
            object obj = ((MenuItem)sender).Tag;
            TreeNode node = obj as TreeNode;
            var condition = node.IsEditing;
            // TreeNode.BeginEdit throws when the TreeView's LabelEdit is false, so it is switched
            // on before editing starts.
            if (!condition)
            {
                treeview_texture.LabelEdit = true;
            }
            node.BeginEdit();
        }

        /// <summary>
        /// 逻辑关系表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LocationToMenuItemClick(object sender, EventArgs e)
        {
            // Collects the IDs of allWaterList rows whose TextureID is the ID of the menu item's
            // material; the query runs when AddRange enumerates it.
            var ids = allWaterList.Where(model => model.TextureID == ((sender as MenuItem).Tag as TextureModel).ID).Select(model => model.ID);
            List<string> info = new List<string>();
            // The message list starts with the selected system's ID, followed by the matching row
            // IDs, and is sent on the "TextureToLocation" channel.
            info.Add((com_St_Ele.SelectedItem as SystemModel).ID);
            info.AddRange(ids);
            var msg = new Message<List<string>>(info);
            this.messenger.Send(msg, "TextureToLocation");
        }

        /// <summary>
        /// 复制选中的材质
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyMenuItemClick(object sender, EventArgs e)
        {
            // Copies a material and its specification rows, then adds the copy beside the source
            // node with the name ready to edit.
            TreeNode node = (sender as MenuItem).Tag as TreeNode;
            TextureModel model = node.Tag as TextureModel;
            TextureModel newmodel = StaticHelper.CopyModel(model);
            // Must run before the new Guid is assigned; it stores the copied ID as ascriptionID to
            // link the copy back.
            newmodel.ascriptionID = newmodel.ID;
            newmodel.ID = Guid.NewGuid().ToString();
            newmodel.name = string.Format("{0}-(新材质)", model.name);
            // The new node gets the same six-item context menu as other material nodes, with every
            // item tagged to the copy.
            TreeNode newnode = new TreeNode();
            newnode.Name = newmodel.name;
            newnode.Text = newmodel.name;
            newnode.ImageKey = "file1.png";
            newnode.Tag = newmodel;
            ContextMenu contextMenu = new ContextMenu();
            MenuItem transferMenuItem = new MenuItem("迁移数据", TransferMenuItemClick);
            transferMenuItem.Tag = newmodel;
            MenuItem renameItem = new MenuItem("重命名", RenameItemClick);
            renameItem.Tag = newnode;
            MenuItem LocationtoMenuitem = new MenuItem("转到大表", LocationToMenuItemClick);
            LocationtoMenuitem.Tag = newmodel;
            MenuItem copyMenuItem = new MenuItem("复制该材质", CopyMenuItemClick);
            copyMenuItem.Tag = newnode;
            MenuItem expandItem = new MenuItem("展开所有节点", ExpandAllMenuItemClick);
            MenuItem collapseItem = new MenuItem("折叠所有节点", CollapseAllMenuItemClick);
            contextMenu.MenuItems.Add(transferMenuItem);
            contextMenu.MenuItems.Add(renameItem);
            contextMenu.MenuItems.Add(LocationtoMenuitem);
            contextMenu.MenuItems.Add(copyMenuItem);
            contextMenu.MenuItems.Add(expandItem);
            contextMenu.MenuItems.Add(collapseItem);
            newnode.ContextMenu = contextMenu;
            // The copied material is saved before its specification rows are written.
            BllInstance.Texturebll.Save(newmodel);
            //再怎么复制也需要保存新材料
            var ObjList = BllInstance.Specificationsbll.GetSet(model.ID);
            if (ObjList != null)
            {
                // The rows of ObjList are re-keyed in place before they are copied: each
                // keeps its old ID as ascriptionID, gets a new ID, and points to the new material.
                foreach (var item in ObjList)
                {
                    item.ascriptionID = item.ID;
                    item.ID = Guid.NewGuid().ToString();
                    item.TextureID = newmodel.ID;
                }
                BllInstance.Specificationsbll.BulkCopy(ObjList);
            }
            //收藏材料是搜藏在配置表的关联表上
            string commonTextureIds = BllInstance.Configbll.GetValue("CommonTextureBridge");
            var condition = commonTextureIds.Split(',').ToList();
            condition.Add(newmodel.ID);
            BllInstance.Configbll.Save("CommonTextureBridge", string.Join(",", condition), "常用材质");
            list_texture.Add(newmodel);
            // The copy is placed under the source node's parent, and label editing starts at once
            // so the user can rename it.
            node.Parent.Nodes.Add(newnode);
            if (!treeview_texture.LabelEdit) treeview_texture.LabelEdit = true;
            newnode.BeginEdit();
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

        private void ExpandAllMenuItemClick(object sender, EventArgs e)
        {
            treeview_texture.ExpandAll();
        }

        /// <summary>
        /// 关闭所有节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CollapseAllMenuItemClick(object sender, EventArgs e)
        {
            treeview_texture.CollapseAll();
        }

        /// <summary>
        /// 定位到当前材质
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToThisTextureMenuItemClick(object sender, EventArgs e)
        {
            // Only a node with a parent is located: the tree is collapsed, that parent's branch is
            // expanded, and the node is selected.
            if (thisNode != null && thisNode.Parent != null)
            {
                this.treeview_texture.CollapseAll();
                thisNode.Parent.ExpandAll();
                this.treeview_texture.SelectedNode = this.thisNode;
            }
        }

        /// <summary>
        /// Shift+F2获取成点个数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 倍数点个数F2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //在启动框口获取值之层我们需要先把框口隐藏
            this.Hide();
            // Hides the window and asks the drawing for a multiplier count under "倍数", with no
            // specification value.
            DBResult mutiple = DBFunction.func_Click(this, com_Enam_Ele.Text, "倍数", null, 1, null);
            if (mutiple.state == DBResultState.Success)
            {
                Dictionary<string, List<DBResult>> dbs = null;
                List<string> list = new List<string>();
                // The current multiplier text comes first, so the new count is appended: "2" with
                // a result of "3" becomes "2+3".
                list.Add(txt_Multiple.Text);
                if (txt_Multiple.Tag == null) dbs = new Dictionary<string, List<DBResult>>(); else dbs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                // A Tag that is not the expected dictionary is replaced with a new one instead of
                // failing.
                if (dbs == null) dbs = new Dictionary<string, List<DBResult>>();
                if (!dbs.ContainsKey("倍数")) dbs.Add("倍数", new List<DBResult>());
                dbs["倍数"].Add(mutiple);
                list.Add(mutiple.Result);
                //更新倍数值
                txt_Multiple.Text = string.Join("+", list);
                txt_Multiple.Tag = dbs;
                // After the text and Tag are updated, StaticHelper.SetValue is called with the
                // field, the "倍数" keys, the system and enum texts, and step.
                StaticHelper.SetValue(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, step);
                if (txt_Multiple.TextLength != 0) txt_Multiple.SelectionStart = txt_Multiple.TextLength;
            }
            //将框口弹出来
            {
                // The window is shown and brought to the front whether or not the pick succeeded.
                this.Show();
                SetForegroundWindow(this.Handle);
                this.BringToFront();
            }
        }

        /// <summary>
        /// F1 on the multiplier: measures a length in the drawing for "倍数" and appends it with "+",
        /// keeping the result under "倍数" in the box's Tag, as the F2 count does.
        /// </summary>
        private void 倍数量长度F1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();
            DBResult result = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, "倍数", null);
            if (result.state == DBResultState.Success)
            {
                Dictionary<string, List<DBResult>> dbs = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
                if (dbs == null) dbs = new Dictionary<string, List<DBResult>>();
                if (!dbs.ContainsKey("倍数")) dbs.Add("倍数", new List<DBResult>());
                dbs["倍数"].Add(result);
                txt_Multiple.Text = string.Join("+", new List<string>() { txt_Multiple.Text, result.Result });
                txt_Multiple.Tag = dbs;
                StaticHelper.SetValue(txt_Multiple, "倍数", this.com_St_Ele.Text, this.com_Enam_Ele.Text, "倍数", null, step);
                if (txt_Multiple.TextLength != 0) txt_Multiple.SelectionStart = txt_Multiple.TextLength;
            }
            this.Show();
            SetForegroundWindow(this.Handle);
            this.BringToFront();
        }

        /// <summary>
        /// F6 on the multiplier opens the toolbox, as the toolbox button does.
        /// </summary>
        private void 倍数工具箱F6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bt_tools.PerformClick();
        }
    }
}
