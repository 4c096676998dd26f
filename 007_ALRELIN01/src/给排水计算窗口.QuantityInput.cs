/*
 * Handles part of a form for water supply and drainage quantities, where each quantity text box
 * collects values from several sources. Typed digits are buffered and sent to
 * DBFunction.func_AddBlockToCenter, and F1, F2 and F3 return CAD results that are appended to the
 * box with '+'. Each result is also stored in the box's Tag, a Dictionary keyed by input method,
 * such as "手动输入" or "量取长度". The multiplier box does the same under the "倍数" key. ChangeButton
 * reloads everything for the selected system and project, and ToLocationByViewModel drives the
 * combos, tree and grid to match SelectedModel.
 */
using CADLocation;
using EnumCollection;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    ///     给排水计算窗口
    /// </summary>
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Requires a SystemModel selected in com_St_Ele, because every query reads its ID. Always
        /// returns true, and when flag is false the tree icons are left as they were.
        /// </summary>
        private bool ChangeButton(bool flag = true)
        {
            positionIndex = BllInstance.Waterbll.GetMaxID(
                (com_St_Ele.SelectedItem as SystemModel).ID,
                com_Enam_Ele.Text.Trim());

            var projectModels = BllInstance.Projectbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID
                , com_Enam_Ele.Text.Trim());
            if (projectModels == null)
            {
                // A null set aborts the reload before any control is changed, while an empty set
                // falls through to the defaults below.
                throw new NullReferenceException("系统为空!");
            }

            //总倍数
            txt_Multiple.Text =
                projectModels.Count > 0
                    ? projectModels.FirstOrDefault().Multiple.ToString()
                    : "1";
            // The Tag holds what StaticHelper.BinaryDeserialize builds from the stored Multiplelocation, and it
            // stays null when the project has no saved record.
            txt_Multiple.Tag = projectModels.Count > 0
                ? StaticHelper.BinaryDeserialize(projectModels.FirstOrDefault().Multiplelocation)
                : null;
            allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID,
                com_Enam_Ele.Text);
            projectModel = BllInstance.Projectbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID,
                com_Enam_Ele.Text.Trim()).FirstOrDefault();
            // When nothing is stored for this system and project, a fresh model with a new GUID
            // stands in, so later code can rely on projectModel being non-null.
            if (projectModel == null)
                projectModel = new ProjectModel(Guid.NewGuid().ToString(),
                    com_Enam_Ele.Text.Trim(),
                    null,
                    (com_St_Ele.SelectedItem as SystemModel).ID
                    , "给排水",
                    "倍",
                    "1");
            var enamname = com_Enam_Ele.Text;
            // A typed project name that is new and not blank joins the drop-down list, so it can
            // be picked again later.
            if (!com_Enam_Ele.Items.Contains(com_Enam_Ele.Text.Trim()) && !string.IsNullOrEmpty(enamname.Trim()))
                com_Enam_Ele.Items.Add(enamname);

            // Every parent and child icon is first reset to the "1" image. A child switches to the
            // "2" image, along with its parent, when any loaded water entry has the same trimmed
            // texture name.
            if (flag)
                foreach (TreeNode privayenode in treeview_texture.Nodes)
                {
                    privayenode.ImageKey = "dir1.png";
                    foreach (TreeNode childNode in privayenode.Nodes)
                    {
                        childNode.ImageKey = "file1.png";
                        var model_temp_ = childNode.Tag as TextureModel;
                        if (allWaterList != null &&
                            allWaterList.Exists(w => w.TextureName.Trim() == model_temp_.name.Trim()))
                        {
                            childNode.ImageKey = "file2.png";
                            privayenode.ImageKey = "dir2.png";
                        }
                    }
                }

            return true;
        }

        /// <summary>
        /// Only colours btn_Frh red; nothing else changes here.
        /// </summary>
        private void ChangeText()
        {
            btn_Frh.BackColor = Color.Red;
        }


        /// <summary>
        /// The form hides so the user can pick in the drawing, and it is shown again and brought
        /// forward whether or not the pick succeeded.
        /// </summary>
        private void 倍数点个数F2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();

            var result = DBFunction.func_Click(this, com_Enam_Ele.Text, "倍数",
                null, 1, null);
            if (result.state == DBResultState.正常)
            {
                // The new result is joined to the current text with '+', so "2" plus a result of
                // "3" becomes "2+3". The result is also added to the "倍数" list in the Tag, keeping
                // any lists already there.
                var dic = new Dictionary<String, List<DBResult>>();
                List<String> jparrlist = new List<string>();
                jparrlist.Add(txt_Multiple.Text);
                if (txt_Multiple.Tag is Dictionary<string, List<DBResult>> dic_)
                    dic = dic_;
                if (dic == null)
                    dic = new Dictionary<string, List<DBResult>>();
                if (!dic.ContainsKey("倍数"))
                    dic.Add("倍数", new List<DBResult>());
                dic["倍数"].Add(result);
                jparrlist.Add(result.Result);
                txt_Multiple.Text = String.Join("+", jparrlist);
                txt_Multiple.Tag = dic;
                StaticHelper.AddManualInputMarkers(this.txt_Multiple, "倍数",  this.com_St_Ele.Text,
                    com_Enam_Ele.Text,
                    "倍数", null, step);
                if (txt_Multiple.TextLength != 0)
                    txt_Multiple.SelectionStart = txt_Multiple.TextLength;
            }

            Show();
            SetForegroundWindow(Handle);
            this.BringToFront();
        }

        /// <summary>
        /// Shares its action with F6 in TextBox_KeyDown: both just click bt_tools.
        /// </summary>
        private void 倍数工具箱F6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bt_tools.PerformClick();
        }

        /// <summary>
        /// Handlers are detached before Text and Tag are assigned, so loading a saved entry does
        /// not fire the edit handlers. Reattaching afterwards leaves exactly one subscription each,
        /// even when the method runs repeatedly on the same control.
        /// </summary>
        private void InitValue(
            Control con,
            WaterModel model
        )
        {

            if (con is TextBox)
            {
                var tb = con as TextBox;
                tb.LostFocus -= ComboBoxOrTextBox_LostFocus;
                tb.TextChanged -= ComboBoxOrTextBox_TextChanged;
                tb.KeyDown -= this.TextBox_KeyDown;
                tb.DoubleClick -= textbox_DoubleClick;
                tb.GotFocus -= textbox_GotFocus;
                tb.Click -= textbox_Click;

                tb.Text = model.calc;
                tb.Tag = StaticHelper.BinaryDeserialize(model.location);

                tb.LostFocus += ComboBoxOrTextBox_LostFocus;
                tb.TextChanged += ComboBoxOrTextBox_TextChanged;
                tb.KeyDown += this.TextBox_KeyDown;
                tb.DoubleClick += textbox_DoubleClick;
                tb.GotFocus += textbox_GotFocus;
                tb.Click += textbox_Click;
            }
            else if (con is ComboBox)
            {
                var cb = con as ComboBox;
                cb.SelectedIndexChanged -= 给排水计算窗口_SelectedValueChanged;
                cb.TextChanged -= ComboBoxOrTextBox_TextChanged;
                cb.LostFocus -= ComboBoxOrTextBox_LostFocus;


                cb.Text = model.name;
                // For combo boxes the Tag carries the entry's positionindex, not a result
                // dictionary.
                cb.Tag = model.positionindex;
                cb.SelectedIndexChanged += 给排水计算窗口_SelectedValueChanged;
                cb.TextChanged += ComboBoxOrTextBox_TextChanged;
                cb.LostFocus += ComboBoxOrTextBox_LostFocus;
            }
        }

        /// <summary>
        /// Gives a blank row combo box the position at index, with its handlers detached so the
        /// row is neither numbered nor saved; an index past the positions leaves it blank.
        /// </summary>
        private void InitValue(ComboBox cb, int index)
        {
            cb.SelectedIndexChanged -= 给排水计算窗口_SelectedValueChanged;
            cb.TextChanged -= ComboBoxOrTextBox_TextChanged;
            if (index < cb.Items.Count) cb.SelectedIndex = index;
            cb.SelectedIndexChanged += 给排水计算窗口_SelectedValueChanged;
            cb.TextChanged += ComboBoxOrTextBox_TextChanged;
        }

        /// <summary>
        /// The shared BasicCADFunc data is cleared and refilled only when both a texture and a
        /// specification are selected; a texture "A" with specification "B" sets "name" to "A:B".
        /// The clicked control is registered in every case.
        /// </summary>
        private void textbox_Click(object sender, EventArgs e)
        {
            var flag = selectedTexture != null && selectedSpecifications != null;
            if (flag)
            {
                BasicCADFunc.CLearData();
                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                BasicCADFunc.SetData(com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name

                    , null);

                BasicCADFunc.SetData("name",  selectedTexture.name  + ":"+  selectedSpecifications.name );
            }

            BasicCADFunc.SetControl(sender as Control);
        }

        /// <summary>
        /// Digit, decimal point and Backspace keys only edit keydownlist, and Shift+digit is
        /// excluded because it yields symbols. Any other key first flushes the buffer through
        /// Add_BlockToCenter, then F1, F2, F3 or F6 runs its action. For example, typing 1, 2, ., 5
        /// then Tab sends "12.5".
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            #region 数字按下

            if (e.KeyValue >= (int) Keys.D0 &&
                e.KeyValue <= (int) Keys.D9 &&
                !e.Shift)
            {
                this.keydownlist.Add(((int) e.KeyValue - (int) Keys.D0).ToString());
            }
            else if (e.KeyValue >= (int) Keys.NumPad0 &&
                     e.KeyValue <= (int) Keys.NumPad9)
                this.keydownlist.Add(
                    ((int) e.KeyValue - (int) Keys.NumPad0).ToString());
            else if (e.KeyCode == Keys.Decimal || e.KeyValue == (int) Keys.OemPeriod)
                this.keydownlist.Add(".");
            else if (e.KeyValue == (int) Keys.Back)
            {
                //按下退格键删除最后一个
                if (this.keydownlist != null && this.keydownlist.Count > 0)
                    this.keydownlist.RemoveAt(this.keydownlist.Count - 1);
            }

            #endregion
            else
            {
                Add_BlockToCenter(sender as TextBox);
                if (e.KeyCode == Keys.F1)
                {
                    // Without a selected tree node and specification cell, the key does nothing
                    // and the form stays visible.
                    if (this.lastSelectedNode == null ||
                        this.lastSelectedspecificationsCell == null) return;
                    Hide();

                    var result = DBFunction.func_MesureLength(this, com_Enam_Ele.Text, lastSelectedNode.Text,
                        lastSelectedspecificationsCell.Value);
                    if (result.state == DBResultState.正常)
                    {
                        
                        var tx = sender as TextBox;
                        if (tx.Text.Length > 0)
                            tx.Text = tx.Text + '+' + result.Result;
                        else
                            tx.Text = result.Result;

                        // Measured lengths are kept under "量取长度" next to any lists already in the
                        // Tag, so each measurement can be traced separately from the '+'-joined
                        // text.
                        Dictionary<String, List<DBResult>> dic = null;
                        if (tx.Tag == null)
                            dic = new Dictionary<string, List<DBResult>>();
                        else
                            dic = tx.Tag as Dictionary<string, List<DBResult>>;
                        if (!dic.ContainsKey("量取长度"))
                            dic.Add("量取长度", new List<DBResult>());
                        dic["量取长度"].Add(result);
                        tx.Tag = dic;

                        tx.SelectionStart =  tx.Text .Length;
                    }

                    Show();
                    SetForegroundWindow(Handle);
                    BringToFront();
                }
                else if (e.KeyCode == Keys.F2)
                {
                    if (this.lastSelectedNode == null ||
                        this.lastSelectedspecificationsCell == null) return;
                    Hide();
                    var result = DBFunction.func_Click(this, com_Enam_Ele.Text, lastSelectedNode.Text
                        , lastSelectedspecificationsCell.Value, 1, null);
                    if (result.state == DBResultState.正常)
                    {
                        var tx = sender as TextBox;
                         Dictionary<String, List<DBResult>> dic = null;
                        if (tx.Tag == null)
                            dic = new Dictionary<string, List<DBResult>>();
                        else
                            dic = tx.Tag as Dictionary<string, List<DBResult>>;
                        // The Tag is updated before the text, so a result of "0" is recorded even
                        // when it is not shown.
                        if (!dic.ContainsKey("统计个数"))
                            dic.Add("统计个数", new List<DBResult>());
                        dic["统计个数"].Add(result);
                        tx.Tag = dic;



                        // A "0" count is dropped only when the box is empty: an empty box stays
                        // empty, while "5" becomes "5+0".
                        if (tx.Text.Length > 0)
                            tx.Text = tx.Text + '+' + result .Result;
                        else
                        {
                            if (result.Result != "0")
                                tx.Text = result.Result;
                        }


                        tx.SelectionStart = tx.Text.Length;
                    }

                    Show();
                    SetForegroundWindow(Handle);
                    this.BringToFront();
                }
                else if (e.KeyCode == Keys.F3)
                {
                    // DBFunction.func_RecognizeBlock runs without hiding the form first, and the form is shown
                    // again straight after it returns.
                    var result = DBFunction.func_RecognizeBlock();
                    Show();
                    BringToFront();

                    if (result.state == DBResultState.正常)
                    {
                        var tx = sender as TextBox;
                        if (tx.Text.Length > 0)
                            tx.Text = tx.Text + '+' + result .Result;
                        else
                            tx.Text = result.Result;
                        Dictionary<String, List<DBResult>> dic = null;
                        if (tx.Tag == null)
                            dic = new Dictionary<string, List<DBResult>>();
                        else
                            dic = tx.Tag as Dictionary<string, List<DBResult>>;
                        if (!dic.ContainsKey("图块识别"))
                            dic.Add("图块识别", new List<DBResult>());
                        dic["图块识别"].Add(result);
                        tx.Tag = dic;
                        // Focus returns to the text box before the caret moves to its end, then
                        // the whole form is made foreground.
                        tx.Focus();
                        tx.SelectionStart = tx.Text.Length;
                    }

                    Focus();
                    SetForegroundWindow(Handle);
                    BringToFront();
                }
                else if (e.KeyCode == Keys.F6)
                {
                    bt_tools.PerformClick();
                }
            }
        }

        private void Add_BlockToCenter(TextBox textbox)
        {
            // The buffer is cleared before the specification check, so typed digits are discarded
            // when no specification cell is selected.
            if (this.keydownlist != null && this.keydownlist.Count > 0)
            {
                // The buffered characters are joined without separators, so "1", "2", ".", "5"
                // become "12.5".
                var value = string.Join("", keydownlist);
                keydownlist.Clear();
                if (this.lastSelectedspecificationsCell == null) return;
                //文字放图中间
                var result = DBFunction.func_AddBlockToCenter(com_Enam_Ele.Text,
                    this.lastSelectedNode == null ? "" : this.lastSelectedNode.Text,
                    this.lastSelectedspecificationsCell.Value == null
                        ? ""
                        : this.lastSelectedspecificationsCell.Value.ToString(),
                    value, "CCZA界面输入专用图层",
                    step);

                // A value is recorded under "手动输入" only when a text box was passed and the CAD
                // call returned a normal state.
                if (result != null && result.state == DBResultState.正常 && textbox != null)
                {
                    {
                        var dic = new Dictionary<String, List<DBResult>>();
                        if (textbox.Tag == null)
                            dic = new Dictionary<string, List<DBResult>>();
                        else
                            dic = textbox.Tag as Dictionary<string, List<DBResult>>;
                        if (!dic.ContainsKey("手动输入"))
                            dic.Add("手动输入", new List<DBResult>());
                        dic["手动输入"].Add(result);
                        textbox.Tag = dic;
                    }
                }
            }
        }

        /// <summary>
        /// Only entries of the "给排水" system type are handled. An entry with an empty SystemID still
        /// goes on, although GetModel is called for it first.
        /// </summary>
        private void ToLocationByViewModel()
        {
            if (SelectedModel == null)
                return;

            var syModel = BllInstance.Systembll.GetModel(SelectedModel.SystemID);
            if (!string.IsNullOrEmpty(SelectedModel.SystemID) && syModel.systemtype != "给排水")
                return;

            //给排水  电气   暖通
            for (var j = 0; j < com_St_Ele.Items.Count; j++)
                if (SelectedModel.SystemName.Trim() == (com_St_Ele.Items[j] as SystemModel).name)
                {
                    com_St_Ele.SelectedIndex = j;
                    break;
                }

            //工程名称
            for (var j = 0; j < com_Enam_Ele.Items.Count; j++)
                if (SelectedModel.ProjectName.Trim() == com_Enam_Ele.Items[j].ToString().Trim())
                {
                    com_Enam_Ele.SelectedIndex = j;
                    break;
                }

            // The break leaves only the inner loop, so the remaining parent nodes are still
            // scanned. The match is opened through the double-click handler, with two clicks and
            // the left button.
            treeview_texture.CollapseAll();
            foreach (TreeNode node1 in treeview_texture.Nodes)
            foreach (TreeNode node2 in node1.Nodes)
            {
                var model2 = node2.Tag as TextureModel;
                if (model2.ID.Trim() == SelectedModel.TextureID.Trim())
                {
                    node1.ExpandAll();
                    treeview_texture_NodeMouseDoubleClick(treeview_texture,
                        new TreeNodeMouseClickEventArgs(node2, MouseButtons.Left, 2, 0, 0));
                    break;
                }
            }

            //规格
            foreach (DataGridViewRow row in dgv_Specific.Rows)
            {
                var cell = row.Cells[0];
                if (cell.Value != null &&
                    row.Cells[0].Value.ToString().Trim() == SelectedModel.SpecificationsName.Trim())
                {
                    dgv_Specific.ClearSelection();
                    row.Selected = true;
                    dgv_Specific.CurrentCell = row.Cells[0];
                    dgv_Specific_Click(dgv_Specific, null);
                    break;
                }
            }
        }

        /// <summary>
        /// The text is always black. The background takes the given colour, or white when it is
        /// null, and an empty message forces white whatever colour is passed.
        /// </summary>
        private void SetStripStatus(string msg = null, Color? color = null)
        {
            toolStripStatusLabel1.Text = msg;
            toolStripStatusLabel1.ForeColor = Color.Black;
            if (!string.IsNullOrEmpty(msg))
                toolStripStatusLabel1.BackColor = color == null ? Color.White : (Color) color;
            else
                toolStripStatusLabel1.BackColor = Color.White;
        }
    }
}
