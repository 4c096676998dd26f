/*
 * Handles the events of the water supply and drainage measuring form: it loads the quota type and
 * fills the system and material lists, keeps an enlarged formula box, and opens or reuses its
 * owned windows. In the enlarged box, F1 measures a length and F2 counts items in the drawing.
 * Each result is appended to the formula text and also stored in the box's Tag, in a dictionary
 * keyed by the kind of action, so the location window can later show where every term came from.
 * The form is hidden while the user works in the drawing and shown again afterwards. If the
 * database path no longer matches the one saved at load, the submit panels are disabled.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using static ALRELIN._0._1.WaterModel;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 给排水计算窗口
    /// </summary>
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        #region Method

        /// <summary>
        /// 弹出超大文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Multiple_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Builds a temporary, larger editor over txt_Multiple. It copies the Tag so the
            // measurements already recorded stay with the formula; the LostFocus handler decides
            // what happens to the edited text.
            TextBox txt = new TextBox();
            txt.Name = "Text_Multiple";
            txt.Tag = this.txt_Multiple.Tag;
            txt.Multiline = true;
            txt.ScrollBars = ScrollBars.Vertical;
            txt.Font = new Font("宋体", 12.5F);
            txt.BorderStyle = BorderStyle.FixedSingle;
            txt.MinimumSize = new Size(50, 50);
            // Doubles the width and triples the height, so a 100x20 box becomes 200x60;
            // MinimumSize keeps it at least 50x50.
            txt.Size = new Size(this.txt_Multiple.Width * 2, this.txt_Multiple.Height * 3);
            txt.LostFocus += new EventHandler(txt_BigMultiple_LostFocus);
            txt.KeyDown += new KeyEventHandler(txt_BigMultiple_KeyDown);
            this.pnl_Ele.Controls.Add(txt);
            // The location is copied after the box is added, so the new box covers the original
            // one.
            txt.Location = this.txt_Multiple.Location;
            txt.BringToFront();
            txt.Focus();
            txt.Text = this.txt_Multiple.Text;
            // Puts the caret at the end, so typing continues the existing formula.
            txt.SelectionStart = txt.Text.Length;
        }

        /// <summary>
        /// 大文本框按键事件
        /// </summary>
        private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 counts items and F1 measures a length; every other key is left to the text box.
            switch (e.KeyCode)
            {
                // Hiding the form takes focus away from the box, so the LostFocus handler is
                // detached first and attached again after Show; otherwise it would fire in the
                // middle of the drawing interaction.
                case Keys.F2:
                    //关闭当前窗体的焦点丢失事件
                    (sender as TextBox).LostFocus -= new EventHandler(txt_BigMultiple_LostFocus);
                    //统计个数
                    Hide();
                    // Counts in "倍数" mode for the current system and material; the text and Tag
                    // change only when the state is ok.
                    DBResult dbResult = DBFunction.func_Click(this, com_St_Ele.Text, com_Enam_Ele.Text, "倍数");
                    if (dbResult.state == DBResultState.ok)
                    {
                        TextBox current = sender as TextBox;
                        // Terms are joined with "+": text "12.5" with result "3" becomes "12.5+3".
                        if (current.Text.Length > 0) current.Text = current.Text + "+" + dbResult.Result;
                        else current.Text = dbResult.Result;

                        // The Tag dictionary is created on first use, and each result is added to
                        // the list for its action name; btn_Location_Click passes this dictionary
                        // on to 详细数据.
                        var dict = current.Tag as Dictionary<string, List<CADLocation.DBResult>>;
                        if (dict == null)
                        {
                            dict = new Dictionary<string, List<DBResult>>();
                        }
                        if (!dict.ContainsKey("统计个数")) dict.Add("统计个数", new List<DBResult>());
                        dict["统计个数"].Add(dbResult);

                        current.Tag = dict;
                        current.SelectionStart = current.Text.Length;
                    }
                    Show();
                    (sender as TextBox).LostFocus += new EventHandler(txt_BigMultiple_LostFocus);
                    // Brings this form back to the foreground after the drawing interaction.
                    SetForegroundWindow(this.Handle);
                    break;

                case Keys.F1:
                    (sender as TextBox).LostFocus -= new EventHandler(txt_BigMultiple_LostFocus);
                    Hide();
                    // Same flow as F2, but it measures a length and stores the result under
                    // "量取长度".
                    DBResult result = DBFunction.func_MesureLength(this, this.com_St_Ele.Text, this.com_Enam_Ele.Text);
                    if (result.state == DBResultState.ok)
                    {
                        TextBox current = sender as TextBox;
                        if (current.Text.Length > 0) current.Text = current.Text + "+" + result.Result;
                        else current.Text = result.Result;

                        var dict = current.Tag as Dictionary<string, List<DBResult>>;
                        if (dict == null)
                        {
                            dict = new Dictionary<string, List<DBResult>>();
                        }
                        if (!dict.ContainsKey("量取长度")) dict.Add("量取长度", new List<DBResult>());
                        dict["量取长度"].Add(result);
                        current.Tag = dict;
                        current.SelectionStart = current.Text.Length;
                    }
                    Show();
                    (sender as TextBox).LostFocus += new EventHandler(txt_BigMultiple_LostFocus);
                    SetForegroundWindow(this.Handle);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 加载时动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 给排水计算窗口_Load(object sender, EventArgs e)
        {
            // "13" stays as the quota type when the dictionary entry is missing or GetQuotaType
            // returns null.
            quotatype = "13";
            DictionaryModel dictionary = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionary != null)
            {
                var fixstyle = StaticHelper.GetQuotaType(dictionary.value);
                if (fixstyle != null) quotatype = fixstyle.ToString();
            }

            if (StaticHelper.IsFixed) ck_fixed.Checked = true;

            // Saves the database path at load so Instance_AgainLoad can tell when another project
            // file has been opened.
            instancePath = SqliteHelper.Instance.path;

            SqliteHelper.Instance.AgainLoad += Instance_AgainLoad;

            //将com_Enam_Ele下拉框的索引设为0
            if (com_Enam_Ele.Items.Count > 0)
                com_Enam_Ele.SelectedIndex = 0;

            if (com_Enam_Ele.SelectedItem != null)
            {
                // Loads the water items for the selected system ID and material name.
                this.allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            }

            ContextMenu menu = new ContextMenu();
            MenuItem item1 = new MenuItem("展开所有节点", ExpandAllMenuItemClick);
            MenuItem item2 = new MenuItem("折叠所有节点", CollapseAllMenuItemClick);
            MenuItem item3 = new MenuItem("转到当前选择材质", ToThisTextureMenuItemClick);
            menu.MenuItems.Add(item1);
            menu.MenuItems.Add(item2);
            menu.MenuItems.Add(item3);

            treeview_texture.ContextMenu = menu;

            // With no material selected there is nothing to locate, so ToLocationByViewModel is
            // skipped.
            if (com_Enam_Ele.SelectedItem == null) return;

            if (this.SelectedModel != null)
                ToLocationByViewModel();
        }

        private void Instance_AgainLoad()
        {
            // The three panels stay enabled only while the current path still equals the one saved
            // at load.
            bool state = this.instancePath == SqliteHelper.Instance.path;

            panel5.Enabled = panel6.Enabled = panel7.Enabled = state;

            if (!state)
                SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", Color.Red);
            else SetStripStatus();
        }

        /// <summary>
        /// 系统选择索引发生改变动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_St_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Empties the material list before refilling it with this system's projects, sorted by
            // orderID.
            com_Enam_Ele.Items.Clear();
            com_Enam_Ele.Text = string.Empty;
            var systemID = (com_St_Ele.SelectedItem as SystemModel).ID;

            var projectList = BllInstance.Projectbll.GetSet();

            //绑定类型下的对应材质
            if (projectList == null || projectList.Count == 0)
            {
                // With no projects at all, only the textures are reloaded and the material list
                // stays empty.
                LoadTexture();
            }
            else
            {
                var select = projectList.Where(predicate => predicate.SystemID == systemID);

                // Where never returns null, so this branch always runs whenever projects exist.
                if (select != null)
                {
                    foreach (var item in select.OrderBy(predicate => predicate.orderID))
                    {
                        com_Enam_Ele.Items.Add(item.name);
                    }

                    if (com_Enam_Ele.Items.Count > 0)
                        com_Enam_Ele.SelectedIndex = 0;
                    LoadTexture();

                    // Calls the material handler directly, so it also runs when no material
                    // matched and SelectedIndex was never set.
                    com_Enam_Ele_SelectedIndexChanged(com_Enam_Ele, null);
                }
            }
        }

        /// <summary>
        /// 类型下拉框按键从图中提取文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Enam_Ele_KeyDown(object sender, KeyEventArgs e)
        {
            bool state = e.KeyCode == Keys.F4;
            if (state)
            {
                //标记按键事件已处理，后续操作无法处理该事件
                e.Handled = true;

                List<string> strSet = new List<string>();

                //隐藏当前窗体
                this.Hide();

                // Reads text picked from the drawing in fq sort mode. Only the first string is
                // used, trimmed, and the LostFocus handler applies it as the material.
                DBFunction.func_GetText(this, EnumCollection.DBSortMode.fq, out strSet);

                //显示当前窗体
                this.Show();

                if (strSet != null && strSet.Count > 0)
                {
                    (sender as ComboBox).Text = strSet[0].Trim();
                    (sender as ComboBox).SelectionStart = strSet[0].Length;

                    com_Enam_Ele_LostFocus(sender, null);
                }
                this.BringToFront();
            }
        }

        /// <summary>
        ///  计量单位下拉选项发生改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recomputes the multiple whenever the unit changes.
            UpdateMultiple();
        }


        /// <summary>
        /// 增加、删除、修改事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Cop_Del_Click(object sender, EventArgs e)
        {
            // Reuses an open, undisposed 增删改_Water window. Otherwise a new one is opened for the
            // current system ID and material, with CopyAction as its callback.
            foreach (Form ooo in this.OwnedForms)
            {
                if (ooo.Name == "增删改_Water" == true)
                {
                    if (!ooo.IsDisposed)
                    {
                        ooo.Focus();
                        return;
                    }
                }
            }

            //弹出增删改_Water窗体
            增删改_Water m_增删改 = new 增删改_Water((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            m_增删改.action = CopyAction;
            m_增删改.Owner = this;
            m_增删改.Show(); ;
        }

        /// <summary>
        /// 工具箱按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_tools_Click(object sender, EventArgs e)
        {
            // The toolbox gets the database file name without its extension, so "proj.db" becomes
            // "proj".
            var fi = new System.IO.FileInfo(SqliteHelper.Instance.path);

            foreach (var obj in this.OwnedForms)
            {
                // Only one toolbox is kept. If it belongs to another module, the user is told to
                // close it first; if it belongs to "给排水", it is simply brought forward.
                if (obj is 工具箱)
                {
                    if ((obj as 工具箱).frmname != "给排水")
                    {
                        string info = string.Format("当前工具箱属于“{0}”，请关闭后重新打开!", (obj as 工具箱).frmname);
                        DialogResult result = NoticeBox.ShowBox(info);
                        obj.BringToFront();
                        obj.Focus();
                        return;
                    }

                    obj.BringToFront();
                    bool bl = obj.Focus();
                    return;
                }
            }

            工具箱 Tools = new 工具箱("给排水", System.IO.Path.GetFileNameWithoutExtension(fi.Name));
            Tools.action = toolsAction;
            Tools.Owner = this;
            Tools.Show(); ;
        }

        /// <summary>
        /// 级别识别按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Level_Recognition_Click(object sender, EventArgs e)
        {
            // Only shows the NotImplementedException message; no recognition runs.
            var msg = new NotImplementedException().Message;
            System.Windows.Forms.MessageBox.Show(msg);
        }

        /// <summary>
        /// 位置查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Location_Click(object sender, EventArgs e)
        {
            // Works only when tempTx carries the result dictionary built by the F1/F2 handler. An
            // open 详细数据 window is updated instead of opening a second one.
            if (tempTx != null &&
                tempTx.Tag != null &&
                tempTx.Tag as Dictionary<string, List<DBResult>> != null)
            {
                foreach (Form item in this.OwnedForms)
                {
                    if (item.Name == "详细数据")
                    {
                        (item as 详细数据).update(new object[] { 1, 1, tempTx.Tag });
                        item.Focus();
                        return;
                    }
                }

                // The argument layout is two 1 values followed by the Tag dictionary, matching the
                // update call above.
                object[] args = new object[3];
                args[0] = 1;
                //定位时工程量和计算式传进去
                args[1] = 1;
                args[2] = tempTx.Tag;
                详细数据 locationWindow = new 详细数据(args);
                locationWindow.Owner = this;
                locationWindow.Show();
            }
        }
        #endregion

        private void bt_CommonTexture_Click(object sender, EventArgs e)
        {
            // Opened as a modal dialog; the textures are reloaded only when the user confirms with
            // OK.
            using (Frm_CommonTexture form = new Frm_CommonTexture("给排水"))
            {
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                    LoadTexture();
            }

        }

        /// <summary>
        /// 水管识别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Shows and activates an existing pipe recognition window. A new one hides this form
            // and gets 水管识别CloseAction as its close callback.
            foreach (Form item in OwnedForms)
            {
                if (item is 水管识别)
                {
                    item.Show();
                    item.Activate();
                    return;
                }
            }

            水管识别 pipeForm = new 水管识别();
            pipeForm.CloseAction = 水管识别CloseAction;
            pipeForm.Owner = this;
            pipeForm.Show();
            this.Hide();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Sends the "DD" command to the drawing, asking for a selection and showing a dialog.
            var cmd = "DD";
            var selectNeed = true;
            var showDialog = true;
            var state = DBFunction.func_SendCommand(cmd, selectNeed, showDialog);
        }

        /// <summary>
        /// 数据同步: drops the projects of the selected system that no longer hold records, and when
        /// the system still has 给排水 projects resets the button colour and hands back to the main
        /// window through action.
        /// </summary>
        private void btn_Frh_Click(object sender, EventArgs e)
        {
            BllInstance.Waterbll.DeleteProjectByWaterList((com_St_Ele.SelectedItem as SystemModel).ID);
            if (BllInstance.Projectbll.GetSetByType((com_St_Ele.SelectedItem as SystemModel).ID, "给排水") != null)
            {
                btn_Frh.BackColor = Color_Default;
                action();
            }
        }

        /// <summary>
        /// A new project reloads its records, multiplier and tree icons through ChangeButton, then
        /// shows the material and size that were open for the previous project.
        /// </summary>
        private void com_Enam_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeButton();
            if (selectedTexture != null)
                ToLocationAction(selectedTexture.ID, selectedSpecifications == null ? null : selectedSpecifications.name);
        }

        /// <summary>
        /// A typed project name is taken up like a chosen one and its multiplier saved, so a new
        /// name becomes a project; BasicCADFunc also calls this after text is read from the drawing.
        /// </summary>
        public void com_Enam_Ele_LostFocus(object sender, EventArgs e)
        {
            if (!ChangeButton()) return;
            UpdateMultiple();
        }

        /// <summary>
        /// Appends what the toolbox computed to the box held in tempTx and keeps its results in the
        /// box's Tag: under "工具箱" for the multiplier box, under "工具箱数据" for a row box, where a
        /// term already in the formula is appended only when the user agrees.
        /// </summary>
        private void toolsAction(string text, List<DBResult> dbresultlist)
        {
            if (tempTx == null) return;
            Dictionary<string, List<DBResult>> dict = tempTx.Tag as Dictionary<string, List<DBResult>>;
            if (dict == null) dict = new Dictionary<string, List<DBResult>>();
            string key = tempTx.Name == txt_Multiple.Name ? "工具箱" : "工具箱数据";
            if (key == "工具箱数据" && tempTx.Text.Split('+').Contains(text.Trim()))
            {
                DialogResult checkdialog = NoticeBox.ShowBox(null, string.Format("计算式中存在“{0}”,是否继续追加？", text), MessageBoxButtons.YesNo);
                if (checkdialog == DialogResult.No) return;
            }
            if (dbresultlist != null)
            {
                if (!dict.ContainsKey(key)) dict.Add(key, new List<DBResult>());
                dict[key].AddRange(dbresultlist);
            }
            tempTx.Tag = dict;
            // "1+" and "+2" give "1+2"; an empty box takes the text alone.
            if (string.IsNullOrEmpty(tempTx.Text.Trim())) tempTx.Text = text.Trim('+');
            else tempTx.Text = tempTx.Text.Trim('+') + "+" + text.Trim('+');
            tempTx.Focus();
        }

        /// <summary>
        /// Runs when the pipe recognition window closes: this window, hidden while it was open,
        /// comes back with the records reloaded, since the recognition may have saved new ones.
        /// </summary>
        private void 水管识别CloseAction()
        {
            this.Show();
            ChangeButton();
            SetForegroundWindow(this.Handle);
        }
    }
}
