/*
 * The members of the second version of the power window that its other parts call or its
 * designer wires and that no file of it held: the constructor that builds the controls and
 * registers the message handlers, tree loading and clicking, the pop-up editor, cable-head
 * matching, marks, menus built from the quota type's ElectricalMenuDics and the CAD callbacks.
 * They follow 强电计算窗口, the first version, which holds most of them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CADLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        /// <summary>
        /// Private, so every instance comes from a public constructor, which chains here through
        /// this() and gets the controls, the timer and the message handlers first.
        /// </summary>
        private 强电计算窗口AddRows()
        {
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
            StaticHelper.ApplyNightMode(this);
            IMessageFilter o;
            CoRegisterMessageFilter(this, out o);
            FormClosed += (s, e) => CoRegisterMessageFilter(o, out _);
            System.IO.FileInfo f = new System.IO.FileInfo(SqliteHelper.Instance.path);
            this.Text = string.Format("电气计算窗口 - {0}", System.IO.Path.GetFileNameWithoutExtension(f.Name));
            // timer_Tick runs every ten minutes until FormClosing detaches it.
            timer = new Timer();
            timer.Interval = 600000;
            timer.Tick += timer_Tick;
            timer.Start();
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            tree_EleBox.HideSelection = true;
            tx_Height.LostFocus += valueChange;
            tx_PreData.LostFocus += valueChange;
            dgv_data.LostFocus += dgv_data_LostFocus;
            dgv_data.GotFocus += dgv_data_GotFocus;
            com_System.GotFocus += com_System_GotFocus;
            // FormClosing unregisters these again.
            messenger.Register<Message<SystemModel>>(this, "AddBigSystem", OnBigSystemAdded);
            messenger.Register<Message<object>>(this, "GoToLocation", OnGoToLocation);
            messenger.Register<Message<object>>(this, "GoToLocationSmallTable", OnGoToLocationSmallTable);
            messenger.Register<Message<string>>(this, "CloseFile", OnCloseFile);
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A rejected call is retried after 1000 ms.
            return 1000;
        }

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

        private void Instance_AgainLoad()
        {
            // The submit panel stays usable only while the open database is the one this window
            // was loaded from.
            bool b = this.instancePath == SqliteHelper.Instance.path;
            this.panel8.Enabled = b;
            if(!b)SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", Color.Red);
            else SetStripStatus(null);
        }

        /// <summary>
        /// Copies the editor's text and pick dictionary back to txt_Multiple, saves them through
        /// StaticHelper.AddManualInputMarkers, and removes the editor. It only acts while the form is visible, so the hidden
        /// state during a pick commits nothing.
        /// </summary>
        public void txt_BigMultiple_LostFocus(object sender, EventArgs e)
        {
            if (tree_EleBox.SelectedNode == null)
            {
                NoticeBox.ShowBox("当前没有选择配电箱，不能设置倍数！");
                return;
            }
            if (this.Visible)
            {
                txt_Multiple.Text = (sender as TextBox).Text;
                txt_Multiple.Tag = (sender as TextBox).Tag;
                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", com_System.Text, tree_EleBox.SelectedNode.Text, "倍数", step: step);
                this.splitContainer1.Panel2.Controls.Remove((sender as TextBox));
            }
        }

        /// <summary>
        /// 根据水暖项的ID加载配电箱。
        /// </summary>
        private void LoadTreeView()
        {
            try
            {
                if (this.com_System.SelectedItem == null ||this.com_System.SelectedItem as SystemModel==null) return;
                List<ElectricalBasicModel> basic = BllInstance.Electricalbasicbll.GetSetBySystemID((this.com_System.SelectedItem as SystemModel).ID);
                List<ElectricalModel> items = new List<ElectricalModel>();
                // items is used only to choose the icons; it stays empty when the system has no
                // boxes.
                if (basic.Count > 0)
                    items = BllInstance.Electricalbll.GetSetByProjectIDs(basic.Select(basemodel => basemodel.ID).ToArray());
                // One entry holds the grouping of all systems: the outer key is the system ID, the
                // inner key is a section name, and the value is that section's box list.
                DictionaryModel model = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> dic = null;
                string parentidagin=(this.com_System.SelectedItem as SystemModel).ID;
                // First use: creates the entry with one section "系统图分部1" holding the boxes sorted
                // by orderID, and saves it.
                if (model == null)
                {//如果不存在这个值,就添加一个默认的值。
                    model = new DictionaryModel();
                    model.type = "强电";
                    model.key = "系统图分部";
                    dic = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
                    dic.Add(parentidagin, new Dictionary<string, List<ElectricalBasicModel>>());
                    dic[parentidagin].Add("系统图分部1", new List<ElectricalBasicModel>());
                    foreach (ElectricalBasicModel electricalBasicmodel in basic.OrderBy(predicate => predicate.orderID))
                        dic[parentidagin]["系统图分部1"].Add(electricalBasicmodel);
                    model.value = StaticHelper.BinarySerialize(dic);
                    model.remark = "配电箱树的分部结构。";
                    BllInstance.Dictionarybll.Save(model);
                }
                else
                {
                    dic = StaticHelper.BinaryDeserialize(model.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                    if (dic == null) dic = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
                    //之前的结构进行下兼容。//如果之前没有数据//有数据然后就寻找指定数据。
                    if(!dic.ContainsKey(parentidagin))
                    {//如果之前都没有对这个项分添加过。
                        dic.Add(parentidagin, new Dictionary<string, List<ElectricalBasicModel>>());
                        dic[parentidagin].Add("系统图分部1", new List<ElectricalBasicModel>());
                        foreach (ElectricalBasicModel model1 in basic)
                            dic[parentidagin]["系统图分部1"].Add(model1);
                        model.value = StaticHelper.BinarySerialize(dic);
                        model.remark = "配电箱树的分部结构。";
                        BllInstance.Dictionarybll.Save(model);
                    }
                    else
                    {//过滤部分的配电箱。
                        // Any box whose ID is not found in any section goes into the last section.
                        // For sections A and B, a new box lands in B. This change is not saved
                        // here, and known boxes keep their stored copies instead of the ones just
                        // fetched.
                        foreach (ElectricalBasicModel item in basic)
                        {
                            bool isexist = false;
                            foreach (KeyValuePair<string, List<ElectricalBasicModel>> section in dic[parentidagin])
                                if (section.Value.Exists(box => box.ID == item.ID))
                                {
                                    isexist = true;
                                    break;
                                }
                            if (!isexist) dic[parentidagin].LastOrDefault().Value.Add(item);
                        }
                    }

                }
                this.tree_EleBox.Nodes.Clear();
                #region 开关柜表结构操作。
                foreach (KeyValuePair<string, List<ElectricalBasicModel>> parimary in dic[parentidagin])
                {
                    // Section nodes get a random name and a string Tag, while box nodes carry an
                    // ElectricalBasicModel, so code that reads Tag can tell the two kinds apart.
                    TreeNode eleBoxNode = new TreeNode();
                    eleBoxNode.Name = System.Guid.NewGuid().ToString();
                    eleBoxNode.Text = parimary.Key;
                    eleBoxNode.Tag = "系统图分部";
                    this.tree_EleBox.Nodes.Add(eleBoxNode);
                    eleBoxNode.ContextMenuStrip = this.contextMenuStrip_系统图分部;
                    eleBoxNode.ImageKey = "dir1.png";
                    foreach (ElectricalBasicModel electricalBasicmodel in parimary.Value)
                    {
                        TreeNode childNode = new TreeNode();
                        // The name "node_{ID}" lets a box node be found by its key.
                        childNode.Name = string.Format("node_{0}", electricalBasicmodel.ID);
                        childNode.Text = electricalBasicmodel.name;
                        childNode.Tag = electricalBasicmodel;
                        eleBoxNode.Nodes.Add(childNode);
                        childNode.ContextMenuStrip = contextMenuStrip_配电箱;
                        // Icons: file3 for boxes marked 此项不计, file2 for boxes that already have
                        // ElectricalModel rows, file1 for all others.
                        if (electricalBasicmodel.sign == Sign.此项不计)
                        {
                            childNode.ImageKey = "file3.png";
                            continue;
                        }
                        if (items.Exists(eleModel => eleModel.basicId == electricalBasicmodel.ID))
                            childNode.ImageKey = "file2.png";
                        else childNode.ImageKey = "file1.png";
                    }
                #endregion
                }
                if (this.tree_EleBox.Nodes.Count > 0)
                {
                    // thisnode points to the first section, or is null when the tree is empty.
                    this.thisnode = this.tree_EleBox.Nodes[0];
                }
                else this.thisnode = null;
                this.tree_EleBox.ExpandAll();
            }
            catch (Exception error)
            {
                error.Data.Remove(error.Data.Count - 1);
                StaticHelper.DebugPrint("Line.408:【rootNode.Nodes.Clear(); 】" + error.Message);
            }
        }

        /// <summary>
        /// 点击节点：记下节点供右键菜单使用；左键选中并载入该节点。
        /// </summary>
        private void tree_EleBox_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node == null) return;
            foreach (ToolStripItem item in contextMenuStrip_系统图分部.Items) item.Tag = e.Node;
            foreach (ToolStripItem item in contextMenuStrip_配电箱.Items) item.Tag = e.Node;
            tree_EleBox.SelectedNode = e.Node;
            if (e.Button != MouseButtons.Left) return;
            thisnode = e.Node;
            tree_EleBox_KeyDown(tree_EleBox, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// 复制电气炕布局
        /// </summary>
        /// <param name="type">系统图或平面图</param>
        /// <param name="systemmodel">配电系统</param>
        private void CopyAction(string type, SystemModel systemmodel)
        {
            SystemModel[] smds = this.com_System.DataSource as SystemModel[];
            List<SystemModel> smddList = smds.ToList();
            // The existing entry is found by comparing each item's ID with the incoming model's
            // SYSTEMID.
            SystemModel thisSystemModel = smddList.FirstOrDefault(s => s.ID == systemmodel.SYSTEMID);
            string oldText = com_System.SelectedText;
            var oldIndex = com_System.SelectedIndex;
            if (thisSystemModel == null)
            {
                // The handler is detached while the data source is rebuilt, so rebinding does not
                // trigger a reload for each change of selection.
                com_System.SelectedIndexChanged -= com_System_SelectedIndexChanged;
                // Clearing DataSource first makes the combo rebind to the new array, which has the
                // new system appended at the end.
                com_System.DataSource = null;

                thisSystemModel = systemmodel;
                smddList.Add(thisSystemModel);
                com_System.DataSource = smddList.ToArray();
                com_System.DisplayMember = "name";
                com_System.ValueMember = "ID";
                this.com_System.SelectedText = oldText;
                com_System.SelectedIndexChanged += com_System_SelectedIndexChanged;
                // Other parts of the program hear about the new system only when it was not
                // already in the list.
                this.messenger.Send(new Message<object[]>(new object[2] { instancePath, thisSystemModel  }), "AddSystem");
            }
            // Calling the handler directly reloads the selected system even when the index does
            // not change; the saved index is then restored.
            com_System_SelectedIndexChanged(null, null);
            if (com_System.Items.Count > 0)
                com_System.SelectedIndex = oldIndex;
            // Clearing the cached tables makes the next load read the data again instead of using
            // stale rows.
            tables.Clear();//清除数据等待重新载入
        }

        #region 右键菜单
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
            foreach (ToolStripItem item in toolStripMenuItem.DropDownItems)
            {
                if (item is ToolStripMenuItem) toolStripItemAddClick(item as ToolStripMenuItem);
            }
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
        #endregion

        #region 表格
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
        /// 同步位置
        /// </summary>
        /// <param name="row"></param>
        /// <param name="index"></param>
        /// <param name="iscalcloopname">是否计算回路编号</param>
        private void MatchCableHead(DataRow row, int index = -1, bool iscalcloopname = false)
        {
            //找css样式
            string cssreg = "(" + CableType.PipeCodes + ")" + @"\s?[0-9]{2,4}";
            // Both patterns need a code from CableType followed by an optional space and 2 to 4
            // digits; r finds the pipe spec and rr the loop code.
            string cssregcss = "(" + CableType.LoopCodes + ")" + @"\s?[0-9]{2,4}";
            Regex r = new Regex(cssreg, RegexOptions.IgnoreCase);
            Regex rr = new Regex(cssregcss, RegexOptions.IgnoreCase);
            // Columns are read by position: 0 is the loop name, 1 the wiring code and 2 the pipe
            // spec with laying method. With no wiring code the method returns before touching the
            // model.
            object wireStyle = row[1];
            var strcss = string.Empty;
            if (wireStyle != null && !string.IsNullOrEmpty(wireStyle.ToString()))
            {
                //取样式作为回路名称
                if (iscalcloopname && index != -1)
                {
                    // Only an empty loop name is filled: with the loop-code match when there is
                    // one, otherwise "W" plus index, e.g. index 3 gives "W3".
                    if (row[0] == null || string.IsNullOrEmpty(row[0].ToString().Trim()))
                        row[0] = string.IsNullOrEmpty(rr.Match(wireStyle.ToString()).Value) ? "W" + index : rr.Match(wireStyle.ToString()).Value;
                }

                // An existing pipe spec in column 2 is kept; only an empty one is derived from the
                // wiring code.
                if (row[2] == null || string.IsNullOrEmpty(row[2].ToString().Trim()))
                {
                    List<object[]> templist = new List<object[]>();

                    //得到匹配的cssstyle
                    strcss = r.Match(wireStyle.ToString()).Value;
                    //得到敷设方式匹配模板
                    Dictionary<string, string> templates = new Dictionary<string, string>()
                     {
                         {"明配","("+CableType.Pipe_Bright+")" },
                         {"吊顶内敷设","("+CableType.Pipe_Layingceiling+")" },
                         {"埋地敷设","("+CableType.Pipe_Burying+")" },
                         {"钢结构配管","("+CableType.Pipe_Steelstructurepiping+")" },
                         {"暗配","("+CableType.Pipe_Dark+")" }
                     };
                    //匹配每个敷设方式
                    foreach (var v in templates)
                    {
                        //匹配成功之后
                        var tempr = new Regex(v.Value, RegexOptions.IgnoreCase);
                        // Each template entry stores {laying-method key, matched text, position of
                        // that text in the wiring code}.
                        var result1 = tempr.Match(wireStyle.ToString()).Value;
                        if (!string.IsNullOrEmpty(result1))
                        {
                            templist.Add(new object[] { v.Key, result1, wireStyle.ToString().IndexOf(result1) });
                        }
                    }
                    if (templist != null)
                    {//如果得到结果,根据位置选取
                        // The key of the first template whose matched text equals the pipe match
                        // exactly is appended, e.g. "<match> 明配"; with no such template " 暗配" is
                        // appended. With no pipe match column 2 becomes an empty string.
                        if (!string.IsNullOrEmpty(strcss.Trim()))
                        {
                            var first = templist.FirstOrDefault(c => c[1].ToString() == strcss);
                            if (first != null)
                            {
                                // FirstOrDefault on the object[] returns element 0, the
                                // laying-method key.
                                strcss = strcss + " " + first.FirstOrDefault();
                            }
                            else
                                strcss = strcss + " 暗配";
                        }
                    }

                    row[2] = strcss;
                }
            }
            else
                return;
            //同步设置Model中的数据
            if (row["model"] == DBNull.Value)
            {
                var tempmodel = new ElectricalModel();
                // A new model takes its TextureID from the selected tree node, so tree_EleBox must
                // have a selected node holding an ElectricalBasicModel when the row has no model
                // yet.
                tempmodel.TextureID = (tree_EleBox.SelectedNode.Tag as ElectricalBasicModel).ID;
                row["model"] = tempmodel;
            }
            //设置row中的模型
            var model = row["model"] as ElectricalModel;

            // An empty multiple defaults to 1 in both the row and the model; an existing value is
            // not copied into the model here.
            var tempData2 = row["倍数"];
            if (tempData2 == DBNull.Value)
            {
                row["倍数"] = 1;
                model.Multiple = "1";
            }

            // An empty 标注 gets the GetSign default; otherwise the stored Sign is used. Both the model
            // and the row receive the result so they agree.
            var tempSign = row["标注"];
            var emnSign = StaticHelper.GetSign(Sign.Default, Sign.半开槽);
            if (tempSign != DBNull.Value)
                emnSign = (Sign)tempSign;
            model.sign = emnSign;
            row["标注"] = model.sign;
        }

        /// <summary>
        /// 按表格行对应的数据行同步位置。
        /// </summary>
        private void MatchCableHead(DataGridViewRow row, int index = -1, bool iscalcloopname = false)
        {
            MatchCableHead((row.DataBoundItem as DataRowView).Row, index, iscalcloopname);
        }

        /// <summary>
        /// Builds the pop-up editor for the selected cell (selectRowIndex, selectCellIndex); a
        /// second call does nothing while the field textBox is still set, so only one editor exists
        /// at a time.
        /// </summary>
        void AddTextBox()
        {

            if (textBox == null)
            {
                textBox = new TextBox();
                textBox.Name = "TempTextbox";
                SetControl(null);
                // Every edited row must carry an ElectricalModel in its hidden "model" cell, so
                // one is created and stored when the cell is empty.
                var model = dgv_data.Rows[selectRowIndex].Cells["model"].Value as ElectricalModel;
                if (model == null)
                {
                    model = new ElectricalModel();
                    dgv_data.Rows[selectRowIndex].Cells["model"].Value = model;
                }
                if (edit != null)
                    model.location = StaticHelper.BinarySerialize(edit.Tag as object[]);

                // Tag layout relied on by Add_BlockToCenter: element 0 is {row, column} of the
                // current cell, element 1 is a three-slot object[] (empty when the model has no
                // location), whose slot 2 later holds the dictionary of placed blocks.
                textBox.Tag = new object[] { new int[] { dgv_data.CurrentCell.RowIndex, dgv_data.CurrentCell.ColumnIndex }, model.location == null ? new object[3] : StaticHelper.BinaryDeserialize(model.location) };
                textBox.Multiline = true;//按回车换行
                textBox.Font = new Font("宋体", 12.5f);
                textBox.BorderStyle = BorderStyle.FixedSingle;
                textBox.ScrollBars = ScrollBars.Vertical;
                //如果该单元格是标注
                textBox.ReadOnly = dgv_data.Columns[selectCellIndex].HeaderText == "标注" ? true : false;

                //获取宽度
                var width = 0;
                // The box is widened by the 导管规格 and 末端负荷 column widths when those columns exist,
                // and it is made five rows tall, so long formulas stay readable.
                if (dgv_data.Columns.Contains("导管规格"))
                {
                    width += dgv_data.Columns["导管规格"].Width;
                }
                if (dgv_data.Columns.Contains("末端负荷"))
                    width += dgv_data.Columns["末端负荷"].Width;
                textBox.Size = new Size(dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).Width + width,
                                        dgv_data.Rows[selectRowIndex].Height * 5);

                var thisplace = this.Width;

                // X is shifted left by the same extra width so the widened box grows leftward from
                // the cell; Y adds the grid and panel7 offsets because the box is a child of the
                // form, not of the grid.
                textBox.Location = new Point(splitContainer1.Panel1.Width + dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).X - width,
                    (dgv_data.Location.Y + dgv_data.GetCellDisplayRectangle(selectCellIndex, selectRowIndex, false).Y)
                   + panel7.Location.Y);
                // If the box would run past the form's right or bottom edge it is pulled back by
                // the form size minus the box size.
                if (textBox.Location.X + textBox.Width > this.Location.X + this.Width)
                    textBox.Location = new Point(textBox.Location.X - (this.Width - textBox.Width), textBox.Location.Y);

                if (textBox.Location.Y + textBox.Height > this.Location.Y + this.Height)
                    textBox.Location = new Point(textBox.Location.X, textBox.Location.Y - (this.Height - textBox.Height));
                //设置点击外面可以退出
                textBox.LostFocus += new EventHandler(textBox_LostFocus);
                textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
                textBox.MouseCaptureChanged += new EventHandler(textBox_MouseCaptureChanged);
                textBox.KeyUp += textBox_KeyUp;
                // The box must be added to the form and brought to the front, or it would sit
                // behind the grid and never show.
                this.Controls.Add(textBox);
                textBox.BringToFront();

                //添加edit中的值
                if (edit != null)
                    textBox.Text = edit.Text;
                else
                {
                    // DBNull.Value is not null, so an empty 标注 cell still enters this branch and
                    // is shown as the GetSign default; any other 标注 value is parsed by name into Sign
                    // and shown as that name.
                    var v1 = dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value;
                    if (v1 != null)
                    {
                        if (dgv_data.Columns[selectCellIndex].HeaderText == "标注")
                        {
                            if (dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value == DBNull.Value)
                            {
                                textBox.Text = StaticHelper.GetSign(Sign.Default, Sign.Default).ToString();
                            }
                            else
                                textBox.Text = ((Sign)Enum.Parse(typeof(Sign), dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value.ToString())).ToString();
                        }
                        else
                            textBox.Text = dgv_data.Rows[selectRowIndex].Cells[selectCellIndex].Value.ToString();
                    }
                }

                //设置距离尾部的距离
                if (textBox.Text.Length != 0)
                    textBox.SelectionStart = textBox.Text.Length + 1;
                // Focus comes before the check so that CheckBracket can leave the first unmatched
                // bracket selected in the visible box.
                textBox.Focus();
                CheckBracket(textBox, toolStripStatusLabel1);
            }
        }

        /// <summary>
        /// Picks the control that receives drawing results. The order is the given control, then the
        /// temporary textBox, then edit, and finally the grid.
        /// </summary>
        private void SetControl(Control con)
        {
            BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
            if (con != null)
            {
                BasicCADFunc.SetControl(con);
            }
            else if (this.textBox != null)
            {
                BasicCADFunc.SetControl(this.textBox);
            }
            else
            {
                if (this.edit != null)
                    BasicCADFunc.SetControl(this.edit);
                else
                    BasicCADFunc.SetControl(this.dgv_data);
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // A read-only box can only be dismissed: Return or Escape removes it and drops the
            // reference, and no other key is processed.
            if ((sender as TextBox).ReadOnly)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                    case Keys.Escape:
                        if (textBox == null) break;
                        Controls.Remove(textBox);
                        textBox = null;
                        break;
                }
                return;
            }
            // Top-row digits are recorded only without Shift; e.g. key code 53 adds "5". Numpad
            // codes 96 to 105 map the same way by subtracting 96.
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift) keydownlist.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)//右边小键盘
            {
                keydownlist.Add((e.KeyValue - 96).ToString());
            }
            else if (e.KeyValue == 110 || e.KeyValue == 190)
            {
                keydownlist.Add(".");
            }
            else if (e.KeyValue == 8)
            {
                if (keydownlist != null && keydownlist.Count > 0)
                {
                    keydownlist.RemoveAt(keydownlist.Count - 1);
                }
            }
            else if (e.KeyValue == 13)
            {
                // Enter is marked handled and the box is removed here; the Return case below then
                // clears the field.
                e.Handled = true;
                Controls.Remove(textBox);
            }
            else
            {
                // Every other key, including the function keys handled below, goes through
                // Add_BlockToCenter first.
                Add_BlockToCenter(sender as TextBox);
            }
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (textBox == null) break;
                    Controls.Remove(textBox);
                    textBox = null;
                    break;
                case Keys.F1:
                    // The focus-loss handler is detached while the window is hidden for the pick,
                    // and reattached once the window is shown and focused again.
                    textBox.LostFocus -= textBox_LostFocus;
                    Hide();
                    var stextbox1 = textBox.Text;
                    var txbox1 = textBox.SelectionStart;
                    var stxbox1 = textBox.SelectedText;
                    var dbresult = DBFunction.func_MesureLength(this, thisnode.Text, dgv_data.Rows[selectRowIndex].Cells["名称"].Value);
                    if (dbresult.state == DBResultState.SUCCESS)
                    {
                        stextbox1 = stextbox1.Remove(txbox1, stxbox1.Length);
                        // c is the length reported by func_InsertResult, used to place the caret
                        // just past the inserted text.
                        var c = PBFunc.func_InsertResult(dbresult.Result, txbox1, ref stextbox1);
                        object[] obj = new object[3];
                        // Tag is an object[3]. Slot 2 holds a dictionary keyed "[手动量取]", created
                        // on first use, and each successful measurement is appended to it.
                        if (textBox.Tag != null) obj = textBox.Tag as object[];
                        if (obj[2] == null) obj[2] = new Dictionary<string, List<DBResult>>();
                        var savemesuretag = obj[2] as Dictionary<string, List<DBResult>>;
                        if (!savemesuretag.ContainsKey("[手动量取]")) savemesuretag.Add("[手动量取]",new List<DBResult>());
                        savemesuretag["[手动量取]"].Add(dbresult);
                        obj[2] = savemesuretag;
                        textBox.Tag = obj;
                        textBox.Text = stextbox1;
                        textBox.SelectionStart = txbox1 + c;
                    }
                    Show();
                    Focus();
                    SetForegroundWindow(Handle);
                    textBox.LostFocus += textBox_LostFocus;
                    break;
                case Keys.F2:
                    textBox.LostFocus -= textBox_LostFocus;
                    Hide();
                    var stextbox = textBox.Text;
                    var txbox = textBox.SelectionStart;
                    var stxbox = textBox.SelectedText;
                    // Unlike F1, this pick takes the tree's selected node rather than thisnode.
                    var dbresult1 = DBFunction.func_Click(this, tree_EleBox.SelectedNode.Text,
                        dgv_data.Rows[selectRowIndex].Cells["名称"].Value);
                    if (dbresult1.state == DBResultState.SUCCESS)
                    {
                        stextbox = stextbox.Remove(txbox, stxbox.Length);
                        var insertstr = PBFunc.func_InsertResult(dbresult1.Result, txbox, ref stextbox);
                        // Point-count picks sit one level deeper: slot 1 of Tag holds its own
                        // object[3], whose slot 2 is the dictionary keyed "[点个数]".
                        object[] obj = new object[3];
                        if (textBox.Tag != null) obj = textBox.Tag as object[];
                        if (obj[1] == null) obj[1] = new object[3];
                        var savemesuretag = obj[1] as object[];
                        if (savemesuretag[2] == null) savemesuretag[2] = new Dictionary<string, List<DBResult>>();
                        var savemesuretag2 = savemesuretag[2] as Dictionary<string, List<DBResult>>;
                        if (!savemesuretag2.ContainsKey("[点个数]")) savemesuretag2.Add("[点个数]", new List<DBResult>());
                        savemesuretag2["[点个数]"].Add(dbresult1);
                        savemesuretag[2] = savemesuretag2;
                        obj[1] = savemesuretag;
                        textBox.Tag = obj;
                        textBox.Text = stextbox;
                        textBox.SelectionStart = txbox + insertstr;
                    }
                    Show();
                    Focus();
                    SetForegroundWindow(Handle);
                    textBox.LostFocus += textBox_LostFocus;
                    break;
                case Keys.F4:
                    textBox.LostFocus -= textBox_LostFocus;
                    // The handler is not reattached here, and there is no splice; the text arrives
                    // through the GetText_Txt callback.
                    DBFunction.func_SendCommand(new Action<object>(GetText_Txt), "GetText", this, true, true, true, new object[] { DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
                    break;
                default: break;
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
        /// BeginInvoke queues SetValueMethod on the form's UI thread and returns without waiting,
        /// so this can be called from a worker thread.
        /// </summary>
        public void SetValue(object obj)
        {
            SetValueDelegate setValueDelegate = new SetValueDelegate(SetValueMethod);
            object[] parameters = new object[1];
            // Wrapping obj in an object array makes BeginInvoke pass it as the delegate's single
            // argument.
            parameters[0] = obj;
            this.BeginInvoke(setValueDelegate, parameters);
        }

        public void SetValueMethod(object obj)
        {
            // Anything other than a FinalResult is ignored. At least one grid cell must be
            // selected, because the result is written to the row of the first selected cell.
            if(obj is FinalResult result)
            {
                SetDetectedResult.SetCalc(result, "ElectricalModel",
                    dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex],
                    false, result.Docname);
                // After the write, the selection moves down one row so that the next result fills
                // the next row; on the last row the selection is only cleared.
                int rowIndex = dgv_data.SelectedCells[0].RowIndex;
                dgv_data.ClearSelection();
                if (rowIndex + 1 < dgv_data.Rows.Count)
                {
                    dgv_data.Rows[rowIndex + 1].Selected = true;
                }
            }
        }
        #endregion
    }
}
