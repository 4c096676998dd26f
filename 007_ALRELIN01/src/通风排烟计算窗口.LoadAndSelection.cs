/*
 * Runs the ventilation and smoke-exhaust quantity window, which is tied to the currently open
 * SQLite file, a chosen system and a chosen project. Choosing a system fills the project box.
 * Choosing a project loads that pair's quota rows and textures. Multiplier text is built by hand
 * or from CAD length measurements (F1) and block counts (F2). Each CAD result is kept in the text
 * box's Tag and handed on through StaticHelper.AddManualInputMarkers before UpdateMultiple recomputes. Closing the
 * form and opening the copy, equipment-import and texture dialogs all check IsSaved first and can
 * call Save.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using System.Xml.Serialization;
using System.Runtime.Caching;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 通风排烟计算窗口
    /// </summary>
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Only the public constructor chains to this one, so every window gets the same event
        /// wiring, timer and texture set before its system list is bound.
        /// </summary>
        private 通风排烟计算窗口()
        {
            InitializeComponent();

            this.Disposed += new System.EventHandler(通风排烟计算窗口_Disposed);
            StaticHelper.ApplyNightMode(this);
            CheckForIllegalCrossThreadCalls = false;
            IMessageFilter key;
            // The form registers itself as a message filter; the key returned here is put back when the form closes.
            CoRegisterMessageFilter(this, out key);
            FormClosed += (s, e) => CoRegisterMessageFilter(key, out _);

            // The title shows the file name without its extension, so "...\工程A.db" becomes
            // "通风排烟计算窗口 - 工程A".
            FileInfo f = new FileInfo(SqliteHelper.Instance.path);
            this.Text = string.Format("通风排烟计算窗口 - {0}", Path.GetFileNameWithoutExtension(f.Name));

            timer = new System.Windows.Forms.Timer();
            // 1000 * 60 * 10 = 600000 ms, so timer_Tick runs every ten minutes while the form is
            // open.
            timer.Interval = 1000 * 60 * 10;
            timer.Tick += timer_Tick;
            timer.Start();
            RegisterMessage();
            // Leaving the project box reruns the selection handler, so typed project names are
            // picked up as well as chosen ones.
            com_Enam_Ele.LostFocus += new System.EventHandler(com_Enam_Ele_SelectedIndexChanged);
            com_Enam_Ele.GotFocus += new System.EventHandler(com_Enam_Ele_GotFocus);
            LoadSpecifications();

            // The texture set for "通风排烟" is read once here, before Load runs.
            list_texture = BllInstance.Texturebll.GetSet("通风排烟");
            dgv_Calc.GotFocus += new System.EventHandler(dgv_Calc_GotFocus);
        }
        /// <summary>
        /// 当计算表格聚焦时开启选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Calc_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // A Step is built only when GetCenter returns a value. It is the step later passed
                // to StaticHelper.AddManualInputMarkers for multiplier edits. Any exception goes to
                // StaticHelper.LogException, so focusing the grid never throws.
                var center = DBFunction.GetCenter();
                if (center != null)
                {
                    //开启选择
                    step = new Step(center);
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
            }
        }
        /// <summary>
        /// 初始化时请附加系统信息
        /// </summary>
        /// <param name="systemArrays">所有系统</param>
        public 通风排烟计算窗口(SystemModel[] systemArrays, WaterModel.WaterViewModel model = null) : this()
        {
            // The view model is stored before the system list is bound, so it is already set when
            // Load calls ToLocationByViewModel.
            SelectedModel = model;
            com_St_Ele.DataSource = systemArrays;
            com_St_Ele.DisplayMember = "name";
            com_St_Ele.ValueMember = "ID";
            // The first system is selected only when the array is non-empty; an empty array leaves
            // nothing selected.
            if (systemArrays.Length > 0) com_St_Ele.SelectedIndex = 0;
        }
        /// <summary>
        /// 标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 通风排烟计算窗口_Load(object sender, EventArgs e)
        {
            // "13" is the default quota type. It is replaced only when the "文件/定额类型" dictionary
            // entry exists and StaticHelper.BinaryDeserialize returns non-null for its value.
            quotatype = "13";
            DictionaryModel d = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (d != null)
            {
                object q = StaticHelper.BinaryDeserialize(d.value);
                if (q != null)
                    quotatype = q.ToString();
            }
            if (StaticHelper.IsRelease)
                ck_fixed.Checked = true;
            // The path is captured at load so FormClosing can tell whether another file was opened
            // since.
            instancePath = SqliteHelper.Instance.path;
            SqliteHelper.Instance.AgainLoad += new SqliteHelper.AgainLoadHandle(Instance_AgainLoad);
            if (com_Enam_Ele.Items.Count > 0)
            {
                com_Enam_Ele.SelectedIndex = 0;
            }
            if (com_Enam_Ele.SelectedItem != null)
            {
                // Quota rows are loaded for the selected system's ID and the project text, and
                // only when a project is selected.
                allWaterList = BllInstance.Waterbll.GetSet((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            }
            txt_Multiple.LostFocus += new System.EventHandler(txt_Multiple_LostFocus);
            LoadTexture();

            if (com_Enam_Ele.SelectedItem != null)
            {
                // ToLocationByViewModel runs only when a view model was passed in and a project is
                // selected; only then is texture label editing turned on.
                if (SelectedModel != null)
                {
                    ToLocationByViewModel();
                    treeview_texture.LabelEdit = true;
                }
            }
            btn_Frh.BackColor = this.BackColor;
        }
        /// <summary>
        /// 添加倍数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Multiple_LostFocus(object sender, EventArgs e)
        {
            //修改数值备倍数的长度影响
            if (this.txt_Multiple.Visible)
            {
                // The flag is set on any blur of the visible box, whether or not the value
                // changed.
                isScale = true;
                //如果等于空
                if (string.IsNullOrEmpty(txt_Multiple.Text))
                {
                    //如果是用户点击新建或者修改则智询问删除
                    if (txt_Multiple.Tag != null)
                    {
                        // This prompt appears only when the box is empty and its Tag holds linked
                        // CAD data. On Yes, StaticHelper.DeleteTagEntities runs and the text resets to "1". On
                        // No, the text stays empty and nothing further happens.
                        var dialog = NoticeBox.ShowBox("", "检测到倍数为空，是否删除CAD中关联的图块？", MessageBoxButtons.YesNo);
                        if (dialog == DialogResult.Yes)
                        {
                            StaticHelper.DeleteTagEntities(txt_Multiple);
                            this.txt_Multiple.Text = "1";
                        }
                    }
                }
                else
                {
                    //转全角为半角
                    this.txt_Multiple.Text = this.txt_Multiple.Text.Replace("【", "[").Replace("】", "]");
                    // Full-width brackets are normalised first, so "2【a】" reaches StaticHelper.AddManualInputMarkers
                    // as "2[a]". UpdateMultiple then recomputes from the stored value.
                    StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_St_Ele.Text, com_Enam_Ele.Text, "倍数", null, step);
                    UpdateMultiple();
                }
            }
        }

        /// <summary>
        /// 关闭前检查数据是否保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 通风排烟计算窗口_FormClosing(object sender, FormClosingEventArgs e)
        {
            // IsSaved is checked first, so a saved window closes with no prompt.
            if (!IsSaved())
            {
                //打开的文件已被切换
                if (instancePath != SqliteHelper.Instance.path)
                {
                    // If another file is now open, only a yes/no choice is given, since saving
                    // would go to a different file. Anything but Yes keeps the window open.
                    var confirm = NoticeBox.ShowBox("关闭提醒", "检测到该文件的数据没有保存，关闭可能丢失数据，是否继续退出？", MessageBoxButtons.YesNo);
                    if (confirm != DialogResult.Yes)
                        e.Cancel = true;
                    return;
                }
                var result = NoticeBox.ShowBox("关闭提醒", "您有数据没有保存，是否保存后关闭?", MessageBoxButtons.YesNoCancel);
                switch (result)
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        // The close goes ahead only if Save succeeds; a failed save cancels it
                        // just as Cancel does.
                        if (!Save())
                            e.Cancel = true;
                        break;
                    default:
                        e.Cancel = true;
                        break;
                }
            }
            // The tick handler is unhooked only when the close goes ahead.
            if (!e.Cancel)
                timer.Tick -= timer_Tick;
        }
        #region 为CAD绘图更改配置后 如何更新绘图

        /// <summary>
        /// 当切换系统后执行
        /// </summary>
        private void com_St_Ele_SelectedIndexChanged(object sender, EventArgs e)
        {
            //如果切换系统之前保存之前的表能够显示
            AddThisTable();
            //赋予上一次选择的系统
            lastSelectSystem = this.com_St_Ele.SelectedItem as SystemModel;
            // The project box is cleared before refilling, so projects of the previous system
            // never linger.
            this.com_Enam_Ele.Items.Clear();
            this.com_Enam_Ele.Text = string.Empty;
            var p = new
            {
                SystemID = (com_St_Ele.SelectedItem as SystemModel).ID
            };
            List<ProjectModel> projectlist = BllInstance.Projectbll.GetSet();
            if (projectlist != null && projectlist.Count != 0)
            {
                // Only projects whose projectTypeID equals the new system's ID are listed, in
                // orderID order. Entries with an empty name are skipped.
                var findlist = projectlist.Where(predicate => predicate.projectTypeID == p.SystemID);
                if (findlist != null)
                {
                    var find = findlist.OrderBy(predicate => predicate.orderID).GetEnumerator();
                    while (find.MoveNext())
                    {
                        if (!string.IsNullOrEmpty(find.Current.name))
                        {
                            this.com_Enam_Ele.Items.Add(find.Current.name);
                        }
                    }
                    if (this.com_Enam_Ele.Items.Count > 0)
                    {
                        com_Enam_Ele.SelectedIndex = 0;
                    }
                    // Textures are reloaded for the new system. The project handler is then called
                    // directly, so quota rows follow the newly selected first project.
                    LoadTexture();
                    com_Enam_Ele_SelectedIndexChanged(com_Enam_Ele, null);
                }
            }
        }

        /// <summary>
        /// 失去焦点后检测下文件名是否有
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Enam_Ele_LostFocus(object sender, EventArgs e)
        {
            // The current table is kept before the project name is judged.
            AddThisTable();
            //如果false则是修改 不是增加
            if (!ChangeButton(true))
            {
                // The selection handler is detached while the text is cleared so the clear does
                // not re-enter it. When ChangeButton returns false, UpdateMultiple is skipped.
                this.com_Enam_Ele.SelectedIndexChanged -= com_Enam_Ele_SelectedIndexChanged;
                this.com_Enam_Ele.Text = string.Empty;
                this.com_Enam_Ele.SelectedIndexChanged += com_Enam_Ele_SelectedIndexChanged;
                return;
            }
            UpdateMultiple();
        }


        /// <summary>
        /// 当大倍数框失去焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void txt_BigMultiple_LostFocus(object sender, EventArgs e)
        {
            // This runs only while the form is visible, so blur while the form is hidden does
            // nothing.
            if (this.Visible)
            {
                // Both the text and the Tag holding CAD results move to txt_Multiple. They are
                // then passed to StaticHelper.AddManualInputMarkers and the temporary box is removed from pnl_Ele.
                this.txt_Multiple.Text = (sender as TextBox).Text;
                this.txt_Multiple.Tag = (sender as TextBox).Tag;
                StaticHelper.AddManualInputMarkers(this.txt_Multiple, "倍数", com_St_Ele.Text, com_Enam_Ele.Text, "倍数", null, step);
                this.pnl_Ele.Controls.Remove(sender as TextBox);
                UpdateMultiple();
            }
        }

        /// <summary>
        /// 按键描述
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 measures a length in CAD and F2 counts clicked blocks. Both unhook LostFocus
            // before hiding the form, since hiding would blur the box and move its text into
            // txt_Multiple mid-pick. Both re-hook it after showing the form again.
            switch (e.KeyCode)
            {
                case Keys.F1:
                    (sender as TextBox).LostFocus -= txt_BigMultiple_LostFocus;
                    this.Hide();
                    var result = DBFunction.func_MesureLength(this, com_St_Ele.Text, com_Enam_Ele.Text);
                    if (result.state == DBResultState.Success)
                    {
                        // A measured result is appended with "+", so "3.5" plus a result of "2.0"
                        // becomes "3.5+2.0". An empty box takes the result alone.
                        var t = sender as TextBox;
                        //文本框有文字拼接上量取的结果
                        if (t.Text.Length > 0)
                            t.Text = t.Text + "+" + result.Result;
                        else
                            //文本框无文字直接赋值
                            t.Text = result.Result;

                        // Tag collects every CAD result by kind. Each pick adds to the "量取长度"
                        // list, creating it on first use.
                        Dictionary<string, List<CADLocation.DBResult>> dr = null;
                        if (t.Tag == null)
                            dr = new Dictionary<string, List<CADLocation.DBResult>>();
                        else
                            dr = t.Tag as Dictionary<string, List<CADLocation.DBResult>>;

                        if (!dr.ContainsKey("量取长度"))
                        {
                            dr.Add("量取长度", new List<CADLocation.DBResult>());
                        }
                        dr["量取长度"].Add(result);
                        t.Tag = dr;
                        t.SelectionStart = t.Text.Length;
                    }
                    this.Show();
                    (sender as TextBox).LostFocus += txt_BigMultiple_LostFocus;
                    // SetForegroundWindow brings the window back in front of CAD after the pick.
                    SetForegroundWindow(this.Handle);
                    break;
                case Keys.F2:
                    (sender as TextBox).LostFocus -= txt_BigMultiple_LostFocus;
                    this.Hide();
                    var result0 = DBFunction.func_Click(this, com_St_Ele.Text, com_Enam_Ele.Text, "倍数", 1);
                    if (result0.state == DBResultState.Success)
                    {
                        var t = sender as TextBox;
                        if (t.Text.Length > 0)
                            t.Text = t.Text + "+" + result0.Result;
                        else
                            t.Text = result0.Result;

                        Dictionary<string, List<CADLocation.DBResult>> dr = null;
                        if (t.Tag == null)
                            dr = new Dictionary<string, List<CADLocation.DBResult>>();
                        else
                            dr = t.Tag as Dictionary<string, List<CADLocation.DBResult>>;

                        // Block counts go in their own "统计个数" list, beside any length results in
                        // the same Tag.
                        if (!dr.ContainsKey("统计个数"))
                            dr.Add("统计个数", new List<CADLocation.DBResult>());
                        dr["统计个数"].Add(result0);
                        t.Tag = dr;
                        t.SelectionStart = t.Text.Length;
                    }

                    this.Show();
                    (sender as TextBox).LostFocus += txt_BigMultiple_LostFocus;
                    SetForegroundWindow(this.Handle);
                    break;
            }
        }

        /// <summary>
        /// 改变替换倍数系数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A change of unit changes the replacement factor, so the multiplier is recomputed at
            // once.
            UpdateMultiple();
        }

        private void btn_Cop_Del_Click(object sender, EventArgs e)
        {
            //1看下表格数据是否保存
            if (!IsSaved())
            {
                // Cancel stops the dialog from opening, and so does a failed save on Yes. No opens
                // it anyway, and unsaved rows may be lost.
                var result = NoticeBox.ShowBox("提示", "为了保证数据的完整性，请提交数据。\n注：选否，则未提交的数据会丢失！", MessageBoxButtons.YesNoCancel);
                switch (result)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        if (!Save()) return;
                        break;
                    case DialogResult.No:
                        break;
                }
            }

            // Any open 增删改_Water window owned by this form is closed first, so only one copy
            // dialog is ever open.
            var forms = OwnedForms;
            for (int i = 0; i < forms.Length; i++)
            {
                Form item = forms[i];
                if (item.Name != "增删改_Water")
                    continue;
                item.Close();
                break;
            }
            增删改_Water chooseCalculation = new 增删改_Water((this.com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
            chooseCalculation.action = CopyAction;
            // Setting Owner is what lets the loop above find this dialog next time. CopyAction is
            // the callback that brings its result back.
            chooseCalculation.Owner = this;
            chooseCalculation.Show();
        }
        private void bt_ReadEquipment_Click(object sender, EventArgs e)
        {
            // A blank project name stops the import before any save prompt.
            if (string.IsNullOrEmpty(this.com_Enam_Ele.Text.Trim()))
            {
                NoticeBox.ShowBox("请输入项目名称！");
                com_Enam_Ele.Focus();
                return;
            }
            if (!IsSaved())
            {
                var result = NoticeBox.ShowBox("提示", "为了保证数据的完整性，是否提交数据?", MessageBoxButtons.YesNoCancel);
                switch (result)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        if (!Save()) return;
                        break;
                    case DialogResult.No:
                        break;
                }
            }

            Frm_ReadEquipment form = new Frm_ReadEquipment((com_St_Ele.SelectedItem as SystemModel).ID);
            // The import window matches this form's TopMost so it is not hidden behind it. It is
            // modeless, and results return through ReadEquipmentAction.
            form.TopMost = TopMost;
            form.action = ReadEquipmentAction;
            form.Show();
            return;
        }

        /// <summary>
        /// 调用常用纹理界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_CommonTexture_Click(object sender, EventArgs e)
        {
            if (!IsSaved())
            {
                // Only Cancel or a failed save stops here. No, or any other result, opens the
                // texture dialog with data unsaved.
                var result = NoticeBox.ShowBox("提示", "为了保证数据的完整性，请提交数据。\n注：选否，则未提交的数据可能会丢失！", MessageBoxButtons.YesNoCancel);
                switch (result)
                {
                    case DialogResult.Yes:
                        if (!Save())
                            return;
                        break;
                    case DialogResult.Cancel:
                        return;
                }
            }
            Frm_CommonTexture form = new Frm_CommonTexture("通风排烟");
            // The dialog is modal and textures reload only on OK, so a cancelled dialog leaves the
            // tree as it was.
            if (form.ShowDialog() == DialogResult.OK)
            {
                //保存成功后才会刷新纹理事件
                LoadTexture();
            }
            form.Dispose();
        }

        //成套设备读取
        private void button2_Click(object sender, EventArgs e)
        {
            MessageBox.Show(new NotImplementedException().Message);
        }
        #endregion

    }


}
