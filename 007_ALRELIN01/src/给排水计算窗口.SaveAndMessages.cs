/*
 * Lets the user write a quantity formula for each project, texture and specification in rows of
 * combo-box-and-textbox panels, and saves each formula through BllInstance.Waterbll while keeping
 * the in-memory allWaterList in step. When a row textbox gains focus, BasicCADFunc is cleared and
 * loaded with the current system, names and target control, and in one-for-one texture types the
 * row is tied to the specification grid row at the same index. Window message 0x60 then sends a
 * GetLength, GetCount or GetText command to CAD for the active control. Messenger callbacks add
 * systems, locate a chosen model or close the window, and Save depends on AddPanel's layout of
 * combo box first and textbox second in each panel.
 */
using CADLocation;

using Jalrelio.Windows.Messaging;

using Microsoft.CSharp.RuntimeBinder;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 给排水计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Returns false when validation fails, the row textbox is read-only or the model has no
        /// project name, and true after persisting. The sender must sit in a panel built by
        /// AddPanel, because the combo box and textbox are taken from its first two child controls.
        /// </summary>
        private bool Save(object sender)
        {
            #region 验证
            if (string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
            {
                SetStripStatus("请输入工程名称！", Color.Red);
                return false;
            }

            if (selectedTexture == null)
            {
                SetStripStatus("请选择材质！", Color.Red);
                return false;
            }

            if (selectedSpecifications == null)
            {
                SetStripStatus("请输入规格参数！", Color.Red);
                return false;
            }

            // AddPanel adds the combo box first and the textbox second, so indices 0 and 1 hold
            // them; a sender with no parent throws before the null check below.
            ComboBox cmb = (sender as Control).Parent.Controls[0] as ComboBox;
            TextBox textbox = (sender as Control).Parent.Controls[1] as TextBox;

            if (textbox == null || cmb == null)
            {
                throw new KeyNotFoundException("未找到控件。");
            }
            // When no position is picked but a formula is typed, positionIndex + 1 goes into the
            // combo box Tag, which is later cast to int? for a new model.
            if (string.IsNullOrEmpty(cmb.Text))
            {
                if (!string.IsNullOrEmpty(textbox.Text))
                {
                    cmb.Tag = positionIndex + 1;
                }
            }


            // AddPanel creates textboxes read-only and textbox_GotFocus unlocks only the focused
            // row in one-for-one texture types, so a locked row is not saved.
            if (textbox != null && textbox.ReadOnly) { return false; }
            if (string.IsNullOrEmpty(selectedSpecifications.name.Trim()))
            {
                SetStripStatus("当前没有有效规格，无法保存数据！", Color.Red);
                return false;
            }
            #endregion

            #region 获取唯一水模型，替代计算式
            UpdateMultiple();
            // An entry is keyed by trimmed project name, texture ID, specification ID and the row's
            // key (its panel's guid); only the first match is used.
            var model = allWaterList.FirstOrDefault(predicate => predicate.ProjectName == com_Enam_Ele.Text.Trim() && predicate.TextureID == selectedTexture.ID && predicate.SpecificationsID == selectedSpecifications.ID && predicate.guid == textbox.Parent.Tag.ToString());
            WaterModel newModel = null;
            // The found entry is the same object held in allWaterList, so assigning its name, calc
            // and location here also changes the list entry before anything is persisted.
            if (model != null)
            {
                newModel = model;
                newModel.name = cmb.Text;
                newModel.calc = StaticHelper.NormalizeExpression(textbox.Text);
                newModel.location = ByteReFormatte.Object2Bytes(textbox.Tag);
                // A model still marked Sign.Default is passed through StaticHelper.GetSign with
                // Sign.分标段1; any other sign is kept.
                if (newModel.sign == Sign.Default) { newModel.sign = StaticHelper.GetSign(newModel.sign, Sign.分标段1); }
            }
            else
            {
                // location stays null when the textbox has no Tag, so a new model can be saved
                // without a drawing location.
                byte[] location = null;
                if (textbox.Tag != null) { location = StaticHelper.BinarySerialize(textbox.Tag); }
                newModel = new WaterModel(projectModel.name, (com_St_Ele.SelectedItem as SystemModel).ID, selectedTexture.ID, selectedSpecifications.ID,
                                            textbox.Parent.Tag.ToString(), cmb.Text, textbox.Text = StaticHelper.NormalizeExpression(textbox.Text), (int?)cmb.Tag, $"{selectedTexture.typeorderid}.{selectedTexture.orderID}.{selectedSpecifications.orderID}.0", location, Sign.分标段1);
            }

            string dic = newModel.ProjectName;

            if (string.IsNullOrEmpty(dic.Trim())) { return false; }

            // The model is persisted before the in-memory list is touched, so the list reflects
            // only what was handed to Waterbll.
            BllInstance.Waterbll.Save(newModel);
            if (allWaterList == null) allWaterList = new List<WaterModel>();


            // For an entry already in the list, an empty formula removes it, otherwise its name
            // and calc are refreshed and the textbox shows the stored calc. This branch returns
            // true without sending the refresh message.
            if (allWaterList.Exists(predicate => predicate.ProjectName == com_Enam_Ele.Text && predicate.TextureID == selectedTexture.ID && predicate.SpecificationsID == selectedSpecifications.ID && predicate.guid == textbox.Parent.Tag.ToString()))
            {
                var rep = allWaterList.FirstOrDefault(predicate => predicate.ProjectName == com_Enam_Ele.Text && predicate.TextureID == selectedTexture.ID && predicate.SpecificationsID == selectedSpecifications.ID && predicate.guid == textbox.Parent.Tag.ToString());
                if (string.IsNullOrEmpty(newModel.calc.Trim()))
                { allWaterList.Remove(rep); }
                else
                {
                    rep.name = newModel.name;
                    rep.calc = textbox.Text = newModel.calc;
                }
                return true;
            }
            else
            {
                // A new model with an empty formula is persisted but not added to the list.
                if (!string.IsNullOrEmpty(newModel.calc)) allWaterList.Add(newModel);
            }


            // Reached only when the model was new to the list; "ChangeRefreshColor" is broadcast
            // with true so other listeners can repaint.
            IMessenger messenger = this.messenger;
            Message<bool> message = new Message<bool>(true);
            string dgv = "ChangeRefreshColor";
            messenger.Send(message, dgv);
            return true;
            #endregion
        }


        /// <summary>
        /// 添加一个新的水控件
        /// </summary>
        /// <param name="guid">控件ID</param>
        private void AddPanel(string guid = null)
        {
            // The new panel goes 25 pixels below the lowest existing panel, at the largest X
            // found. With y starting at -20 the first row lands at y = 5, and the next at 30.
            Panel newPanel = new Panel();
            int x = 0;
            int y = -20;
            foreach (var control in panel4.Controls)
            {
                if (control is Panel)
                {
                    if ((control as Control).Location.X > x)
                    {
                        x = (control as Control).Location.X;
                    }

                    if ((control as Control).Location.Y > y)
                    {
                        y = (control as Control).Location.Y;
                    }

                    // A panel whose Tag already equals guid stops the call, so restoring a known
                    // row never duplicates it; a null guid never matches, so each call without one
                    // adds a row.
                    if ((control as Control).Tag != null && (control as Control).Tag.ToString() == guid)
                    { return; }
                }
            }
            newPanel.Location = new Point(x, y + 25);
            newPanel.Tag = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid;
            newPanel.Name = "pl_" + newPanel.Tag.ToString();
            // waterguids keeps guids in creation order; textbox_GotFocus uses a guid's index there
            // as the specification grid row index.
            if (!StaticHelper.waterguids.Contains(newPanel.Tag.ToString())) StaticHelper.waterguids.Add(newPanel.Tag.ToString());
            ComboBox com_Enam = new ComboBox();
            com_Enam.Enabled = false;
            com_Enam.Location = new Point(0, 1);
            com_Enam.Size = new Size(74, 20);
            // Clears any selection highlight the combo box shows after resizing.
            com_Enam.SizeChanged += (sender, e) => { if ((sender as ComboBox).SelectionLength != 0) (sender as ComboBox).SelectionLength = 0; };
            newPanel.Controls.Add(com_Enam);
            // The name counts panel4's controls before this panel is added, so the first row's
            // textbox is "textBox" plus one more than the existing count.
            TextBox textbox = new TextBox()
            {
                ReadOnly = true,
                Name = "textBox" + (panel4.Controls.Count + 1),
                Location = new Point(75, 1),
                Size = new Size(160, 20)
            };
            newPanel.Controls.Add(textbox);
            // Every row panel copies panel2's size, giving rows the same width as that panel.
            newPanel.Size = panel2.Size;
            panel4.Controls.Add(newPanel);
            com_Enam.Items.AddRange(positions);
            com_Enam.SelectedIndexChanged += 给排水计算窗口_SelectedValueChanged;
            com_Enam.TextChanged += ComboBoxOrTextBox_TextChanged;
            com_Enam.LostFocus += ComboBoxOrTextBox_LostFocus;
            textbox.LostFocus += ComboBoxOrTextBox_LostFocus;
            textbox.TextChanged += ComboBoxOrTextBox_TextChanged;
            textbox.KeyDown += TextBox_KeyDown;
            textbox.DoubleClick += textbox_DoubleClick;
            textbox.GotFocus += textbox_GotFocus;
            textbox.Click += textbox_Click;
        }

        /// <summary>
        /// 水Textbox获得焦点函数
        /// </summary>
        private void textbox_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // Exceptions anywhere in this handler are caught below and logged, so focusing a
                // row never throws to the caller.
                TextBox textbox = sender as TextBox;//获取实体
                var center = DBFunction.GetCenter();//获取中心坐标
                if (center != null)
                {
                    // step is only replaced when a centre comes back; otherwise the previous step
                    // stays.
                    step = new Step(center);//添加到Step类中
                }

                // Same clear-then-set order DefWndProc uses before a CAD command: clear first,
                // then target this textbox and store the current system.
                BasicCADFunc.CLearData();//清空所有的CADData数据
                BasicCADFunc.SetControl(textbox);//添加calc表达式控件的同时应该是控件
                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                #region 设置高亮角标参数
                // Highlight data needs both a texture and a specification; without them only the
                // system and control are set.
                if (selectedTexture != null && selectedSpecifications != null)
                {
                    BasicCADFunc.SetData(com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name, null);
                    BasicCADFunc.SetData("name", $"{selectedTexture.name}:{selectedSpecifications.name}");
                }
                #endregion

                // Only for texture types in OneForOnetexturetypes does row position matter: the
                // panel's index in waterguids picks the grid row with the same index. The handler
                // returns quietly when that row does not exist or its first cell has no
                // SpecificationsModel Tag.
                if (selectedTexture != null && OneForOnetexturetypes.Contains(selectedTexture.textureType))
                {
                    Panel pl_info = textbox.Parent as Panel;
                    int index = StaticHelper.waterguids.IndexOf(pl_info.Tag.ToString());
                    if (StaticHelper.waterguids.Count <= index) return;
                    if (dgv_Specific.RowCount <= index) return;
                    if (dgv_Specific.Rows[index].Cells[0].Tag == null) return;


                    #region 恢复颜色
                    // The previously selected cell is repainted Color_Exitst when any saved entry
                    // uses its specification in the current project, else Color_Default.
                    if (lastSelectedspecificationsCell != null)
                    {
                        if (dgv_Specific != null)
                        {
                            if (allWaterList == null)
                            {
                                lastSelectedspecificationsCell.Style.BackColor = Color_Default;
                            }
                            else
                            {
                                bool exist = allWaterList.Exists(predicate => predicate.SpecificationsID == (lastSelectedspecificationsCell.Tag as SpecificationsModel).ID && predicate.ProjectName == projectModel.name);
                                if (exist) lastSelectedspecificationsCell.Style.BackColor = Color_Exitst;
                                else lastSelectedspecificationsCell.Style.BackColor = Color_Default;
                            }
                        }
                    }
                    #endregion

                    #region 防止误操作
                    // Clearing the status and making the row's specification current means a later
                    // Save writes to the specification that matches the focused row.
                    SetStripStatus(null, Color.Red);
                    selectedSpecifications = dgv_Specific.Rows[index].Cells[0].Tag as SpecificationsModel;
                    dgv_Specific.ClearSelection();
                    dgv_Specific.Rows[index].Cells[0].Selected = true;
                    dgv_Specific.CurrentCell = dgv_Specific.Rows[index].Cells[0];
                    lastSelectedspecificationsCell = dgv_Specific.CurrentCell;
                    // Only the focused row stays editable: panels whose Tag is the same object as
                    // the focused panel's Tag get an enabled combo box and a writable textbox, all
                    // others are disabled and read-only.
                    foreach (Control item in panel4.Controls)
                    {
                        if (item is Panel)
                        {
                            Panel panle_Sender = item as Panel;
                            if (panle_Sender == null) continue;
                            bool enables = panle_Sender.Tag == pl_info.Tag;
                            foreach (Control control_item in panle_Sender.Controls)
                            {
                                if (control_item is ComboBox)
                                {
                                    ComboBox cmb = control_item as ComboBox;
                                    bool isEnable = cmb.Enabled;
                                    // Controls already in the wanted state are skipped so their
                                    // Enabled or ReadOnly is not set again.
                                    if (isEnable == enables) continue;
                                    cmb.Enabled = enables;
                                }
                                else if (control_item is TextBox)
                                {
                                    TextBox textb = control_item as TextBox;
                                    if (textb.ReadOnly != enables) { continue; }
                                    textb.ReadOnly = !enables;
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exc)
            {
                // Errors are logged as warnings through StaticHelper.LogException and not rethrown.
                StaticHelper.LogException(exc, null, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// These three follow the COM message-filter callback shape: 0 here accepts incoming calls
        /// as handled.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // In the COM message-filter convention, 1 means wait without processing the pending
            // message.
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A value of 100 or more asks COM to retry a rejected call after that many
            // milliseconds, here about one second.
            return 1000;
        }

        private void 给排水计算窗口_Click(object sender, EventArgs e)
        {

        }

        private void 给排水计算窗口_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// 输入比例尺窗口
        /// </summary>
        private void txt_Multiple_MouseClick(object sender, MouseEventArgs e)
        {
            // Same clear-then-set sequence as textbox_GotFocus, but targeting the scale box and
            // with no texture or specification data.
            BasicCADFunc.CLearData();
            BasicCADFunc.SetControl(txt_Multiple);
            BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
        }

        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            int varPtrWParam;
            object[] array;
            // Only message 0x60 is handled here; wParam 1, 2 and 4 send GetLength, GetCount and
            // GetText, 3 does nothing, and each acts only when lParam is 1. base.DefWndProc always
            // runs afterwards.
            switch (m.Msg)
            {
                case 0x60:
                    varPtrWParam = (int)m.WParam;
                    switch (varPtrWParam)
                    {
                        case 1:
                            if ((int)m.LParam == 1)
                            {
                                var control = this.ActiveControl;
                                // Focus in a rich text box, combo box or tree view sends no length
                                // command; IPCServer.isLeisure is set to true instead.
                                if (control is RichTextBox || control is ComboBox || control is TreeView)
                                {
                                    IPCServer.isLeisure = true;
                                    break;
                                }
                                else if (control.Name == "TempTextbox")//修改的一些Calc公式
                                {
                                    TextBox calcTextbox = control as TextBox;
                                    // The TempTextbox and Text_Multiple LostFocus handlers are
                                    // detached before the command is sent, so they no longer run
                                    // when the control loses focus.
                                    calcTextbox.LostFocus -= txt_LostFocus;
                                }
                                else if (control.Name == "Text_Multiple") { control.LostFocus -= txt_BigMultiple_LostFocus; }//修改的比例公式


                                string name = com_Enam_Ele.Text;
                                string _Engineering = lastSelectedNode == null ? "" : lastSelectedNode.Text;
                                string _Systerm = lastSelectedspecificationsCell == null ? "" : lastSelectedspecificationsCell.Value == null ? "" : lastSelectedspecificationsCell.Value.ToString().Trim();
                                // Holds project text, last tree node text, trimmed last
                                // specification cell text and an empty string; an empty string
                                // takes the place of a missing selection.
                                array = new string[] { name, _Engineering, _Systerm, "" };
                                BasicCADFunc.CLearData();
                                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                                if (selectedTexture != null && selectedSpecifications != null)
                                {
                                    BasicCADFunc.SetData(com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name, null);
                                    BasicCADFunc.SetData("name", $"{selectedTexture.name}:{selectedSpecifications.name}");
                                }
                                // The active control is set last, after the data, so the command
                                // result is aimed at the control that had focus.
                                BasicCADFunc.SetControl(control);
                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetLength", this, true, true, true, array);
                            }
                            break;
                        case 2:
                            if ((int)m.LParam == 1)
                            {
                                var control = this.ActiveControl;
                                if (control is RichTextBox || control is ComboBox || control is TreeView)
                                {
                                    IPCServer.isLeisure = true;
                                    break;
                                }
                                // Case 2 mirrors case 1 step for step but sends GetCount.
                                bool isO = control.Name == "TempTextbox";
                                if (isO == true) (control as TextBox).LostFocus -= txt_LostFocus;
                                if (control.Name == "Text_Multiple") { control.LostFocus -= txt_BigMultiple_LostFocus; }

                                string name = com_Enam_Ele.Text;
                                string _Engineering = lastSelectedNode == null ? "" : lastSelectedNode.Text;
                                string _Systerm = lastSelectedspecificationsCell == null ? "" : lastSelectedspecificationsCell.Value == null ? "" : lastSelectedspecificationsCell.Value.ToString().Trim();
                                array = new string[] { name, _Engineering, _Systerm, "" };
                                BasicCADFunc.CLearData();
                                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                                if (selectedTexture != null && selectedSpecifications != null)
                                {
                                    BasicCADFunc.SetData(com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name, null);
                                    BasicCADFunc.SetData("name", $"{selectedTexture.name}:{selectedSpecifications.name}");
                                }
                                BasicCADFunc.SetControl(control);
                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetCount", this, true, true, true, array);
                                break;
                            }
                            break;
                        case 3://取消
                            break;
                        case 4:
                            bool isB = (int)m.LParam == 1;
                            // Text capture acts only for a combo box or rich text box; the rich
                            // text box loses its LostFocus handler, and any other control just
                            // sets IPCServer.isLeisure to true.
                            if (isB)//光替代文本
                            {
                                var control = this.ActiveControl;
                                if (control is ComboBox) { }
                                else if (control is RichTextBox)
                                {
                                    RichTextBox richTextBox = control as RichTextBox;
                                    richTextBox.LostFocus -= richTextBox_LostFocus;
                                }
                                else
                                {
                                    IPCServer.isLeisure = true;
                                    break;
                                }
                                BasicCADFunc.CLearData();
                                BasicCADFunc.SetData("SystemModel", com_St_Ele.SelectedItem as SystemModel);
                                // As in cases 1 and 2, name data is set only when both texture
                                // and specification are selected.
                                if (selectedTexture != null && selectedSpecifications != null)
                                {
                                    BasicCADFunc.SetData(com_Enam_Ele.Text.Trim(), selectedTexture.name, selectedSpecifications.name, null);
                                    BasicCADFunc.SetData("name", $"{selectedTexture.name}:{selectedSpecifications.name}");
                                }
                                BasicCADFunc.SetControl(control);
                                bool success = DBFunction.func_SendCommand(BasicCADFunc.action, "GetText", this, true, true, true,
                                    CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true, 256);
                            }
                            break;
                    }
                    break;
            }
            // 
            //  Make sure the default message handlings occur
            // 
            base.DefWndProc(ref m);
            return;
        }

        #region 消息事件响应函数

        /// <summary>
        /// Subscribes the handlers below: new systems, jumps from the big table and from the
        /// copy/delete window, and the closing of this window's file.
        /// </summary>
        private void RegisterMessage()
        {
            messenger.Register<Message<SystemModel>>(this, "AddBigSystem", OnBigSystemAdded);
            messenger.Register<Message<object>>(this, "GoToLocation", OnLocateSelectedModel);
            messenger.Register<Message<object>>(this, "GoToLocationSmallTable", OnLocateModelByID);
            messenger.Register<Message<string>>(this, "CloseFile", OnInstanceClosed);
        }

        void OnBigSystemAdded(Message<SystemModel> bigSystem)
        {
            // A system joins the list only when its systemtype is "给排水" and its ID is not already
            // there. Assigning a fresh array to DataSource rebinds the combo box, and the new
            // system is then selected.
            var models = com_St_Ele.DataSource as SystemModel[];
            var list = models.ToList();
            if (bigSystem.Content.systemtype != "给排水") return;
            if (list.Exists(predicate => predicate.ID == bigSystem.Content.ID)) return;
            list.Add(bigSystem.Content);
            com_St_Ele.DataSource = list.ToArray();
            com_St_Ele.SelectedItem = bigSystem.Content;
        }

        /// <summary>
        /// 让窗口定位到选中的水模型
        /// </summary>
        void OnLocateSelectedModel(Message<object> _model)
        {
            // A minimized window is restored before ToLocationByViewModel runs.
            if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
            SelectedModel = _model.Content as WaterModel.WaterViewModel;
            ToLocationByViewModel();
        }

        void OnLocateModelByID(Message<object> _model)
        {
            if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
            string id = string.Empty;
            // Accepts a WaterModel or its view model and uses only its ID; the view model is then
            // reloaded through Waterbll, and any other content type throws TypeAccessException
            // naming that type.
            if (_model.Content is WaterModel) id = (_model.Content as WaterModel).ID;
            else if (_model.Content is WaterModel.WaterViewModel) id = (_model.Content as WaterModel.WaterViewModel).ID;
            else throw new System.TypeAccessException($"未知类型：{_model.Content.GetType().ToString()}");
            SelectedModel = BllInstance.Waterbll.GetViewModel(id);
            ToLocationByViewModel();
        }

        void OnInstanceClosed(Message<string> path)
        {
            // Only a closed instance whose path equals instancePath closes this window; other
            // paths are ignored.
            if (instancePath != path.Content) return;
            this.Close();
        }
        #endregion
    }
}
