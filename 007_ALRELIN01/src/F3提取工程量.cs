/*
 * Backs a form whose grid starts with one row: a read-only 名称 cell, a 距地高度 height cell, and one
 * column per drawing layer. Layer columns arrive through DBFunction.func_SendCommand callbacks,
 * which BeginInvoke back onto the form thread before the grid is touched. Each layer column's Tag
 * holds its InteropLayer, and each cell's Tag holds the DBResult handles behind its count.
 * GetBlock appends "+n" counts per layer, BlockExtractMethod strips extracted handles and appends
 * "-n", and btn_AddLayer_Click groups every row's handles by height and sends them back under
 * ChangeBlockHeight. The form also registers itself as the COM message filter, and it locks its
 * grid when SqliteHelper's current path moves away from the one it opened with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using CADLocation;
using System.Linq;
using System.Xml.Linq;

namespace ALRELIN._0._1
{
    public partial class F3提取工程量 : Form, IMessageFilter
    {
        public Action<Tuple<string, Dictionary<string, List<DBResult>>, Form>> action;

        /// <summary>
        /// Label for row 0, set in Load only when BasicCADFunc.frm is one of three calculation
        /// windows; otherwise it stays null and the 名称 cell is left empty.
        /// </summary>
        string name;

        /// <summary>
        /// Its ID is stamped on every layer column through SetSysId(ID, ID), which makes SysId
        /// equal BasicSysId so that GetBlock will fill that column.
        /// </summary>
        SystemModel systemmodel;

        readonly IMessenger messenger;
        /// <summary>
        /// The window that was current when this form loaded; FormClosed shows it again if it is
        /// hidden.
        /// </summary>
        Form baseform = null;

        /// <summary>
        /// Path captured at construction; Instance_AgainLoad compares SqliteHelper's current path
        /// against it to decide whether the grid may still be edited.
        /// </summary>
        string instancePath;

        /// <summary>
        /// Counter for AddColumn's fallback header text, so the first unnamed column becomes
        /// "column1", the next "column2", and so on.
        /// </summary>
        int index = 1;

        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView1;
        private Button btn_GetBasicBlock;
        private Button btn_AddLayer;
        private Button btn_SetAera;
        private Button btn_update;
        private ProgressBar progressBar1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 添加列ToolStripMenuItem;
        private ToolStripMenuItem 插入列ToolStripMenuItem;
        private ToolStripMenuItem 删除列ToolStripMenuItem;
        private ToolStripMenuItem 合并列ToolStripMenuItem;
        private Button btn_RemoveAera;
        private Button btn_Hide;
        private Button btn_Show;
        private CheckBox ck_fixed;
        private ToolStripSeparator toolStripMenuItem3;
        private Button btn_Location;
        private Panel panel1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Button button2;
        private Button button3;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripTextBox toolStripTextBox3;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem toolStripMenuItem19;
        private ToolStripMenuItem toolStripMenuItem20;
        private ToolStripTextBox toolStripTextBox4;
        private Button btn_RefreshCAD;
        private Button button1;
        private ToolStripMenuItem 设置倍数ToolStripMenuItem;

        public F3提取工程量()
        {
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            components = null;
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
            IMessageFilter outfilter;
            // Registers this form as the thread's COM message filter, so RetryRejectedCall below
            // answers calls the other side rejects; the previous filter comes back in outfilter
            // and is put back when the form closes.
            CoRegisterMessageFilter(this, out outfilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(outfilter, out _);
            StaticHelper.ApplyNightMode(this);
            // The title shows the database file name without its extension; for a path ending in
            // "项目.db" the extension ".db" is cut out, giving "项目". Replace removes every
            // occurrence of that extension text in the name, not just the last one.
            Text = string.Format("F3提取工程量 - {0}", new System.IO.FileInfo(SqliteHelper.Instance.path).Name.Replace(new System.IO.FileInfo(SqliteHelper.Instance.path).Extension, string.Empty));
            RegisterMessage();
            instancePath = SqliteHelper.Instance.path;
            // After this subscription Instance_AgainLoad runs on every AgainLoaded raise, which can
            // disable the grid and the button panel.
            SqliteHelper.Instance.AgainLoaded += Instance_AgainLoad;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.systemmodel = BasicCADFunc.GetData("SystemModel") as SystemModel;
        }

        private void F3提取工程量_Load(object sender, EventArgs e)
        {
            // Only these three window types supply a "name" entry; for any other caller the row
            // label stays null.
            if (BasicCADFunc.frm is 给排水计算窗口 || BasicCADFunc.frm is 通风排烟计算窗口 || BasicCADFunc.frm is 桥架和防雷接地计算窗口)
            {
                this.name = BasicCADFunc.GetData("name").ToString();
            }
            baseform = BasicCADFunc.frm;

            #region 列初始化
            // The Contains checks keep the two fixed columns from being added twice if Load runs
            // again.
            if (!dataGridView1.Columns.Contains("名称")) this.dataGridView1.Columns.Add("名称", "名称");
            if (!dataGridView1.Columns.Contains("距地高度")) this.dataGridView1.Columns.Add("距地高度", "距地高度");
            int dic = this.dataGridView1.Rows.Add();
            #endregion
            dataGridView1.Rows[0].Cells["名称"].Value = name;
            #region 默认安装位置
            //这里是电气的强电的插座、开关的默认向上的高度
            var opration = BasicCADFunc.GetData("Opration");
            // The default mounting height depends on the current operation: 1.5 for "桥架：标记配电箱",
            // 2.8 for "强电：标记", and 0 for any other value. When no operation is stored, the height
            // cell stays empty and btn_AddLayer_Click later skips that row.
            if (opration != null)
                switch (opration.ToString())
                {
                    case "桥架：标记配电箱":
                        this.dataGridView1.Rows[0].Cells["距地高度"].Value = 1.5;
                        break;
                    case "强电：标记":
                        this.dataGridView1.Rows[0].Cells["距地高度"].Value = 2.8;
                        break;
                    default:
                        this.dataGridView1.Rows[0].Cells["距地高度"].Value = 0;
                        break;
                }
            #endregion
            this.dataGridView1.Columns["名称"].ReadOnly = true;
            this.dataGridView1.Columns["名称"].DefaultCellStyle.BackColor = Color.Gray;
            if(StaticHelper.IsRelease) ck_fixed.Checked = true;
        }

        private void F3提取工程量_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears IPCServer.isLeisure's busy state and brings back the launching window if it
            // was hidden while this form was open.
            IPCServer.isLeisure = true;
            var baseformVisible = this.baseform.Visible;
            if (!baseformVisible) baseform.Show();
            //让表设计窗体关闭时让父窗口显示
        }


        private void 删除列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var list = new List<int>();
            // Several selected cells can share a column, so column indexes are collected once
            // each.
            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                if (!list.Contains(cell.ColumnIndex)) list.Add(cell.ColumnIndex);
            }

            // Columns are removed from the highest index down; removing a lower index first would
            // shift the later indexes onto the wrong columns.
            foreach (int key in list.OrderByDescending(predicate => predicate))
            {
                // The two fixed columns survive even when they are selected.
                if (dataGridView1.Columns[key].HeaderText == "名称") continue;
                if (dataGridView1.Columns[key].HeaderText == "距地高度") continue;
                dataGridView1.Columns.RemoveAt(key);
            }
        }

        private void btn_RemoveAera_Click(object sender, EventArgs e)
        {
            var removelist = new List<int>();
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                if (item.HeaderText == "名称" || item.HeaderText == "距地高度") continue;
                // A column is removed when its header contains "层" or when it carries a Tag; a
                // tagless column without "层" in its header is kept.
                if (!item.HeaderText.Contains("层") && item.Tag == null) continue;
                removelist.Add(item.Index);
            }
            // Highest index first, for the same reason as in the column delete above.
            foreach (int key in removelist.OrderByDescending(anh => anh))
            {
                dataGridView1.Columns.RemoveAt(key);
            }

        }

        private void btn_Show_Click(object sender, EventArgs e)
        {
            DBFunction.func_ShowLayer();
        }

        //线段
        private void btn_AddLayer_Click(object sender, EventArgs e)
        {
            // This local shadows the field index; here it holds the position of the 距地高度 column,
            // or -1 when that column is gone, in which case nothing is sent.
            int index = -1;
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                if (item.HeaderText.Trim() == "距地高度")
                {
                    index = item.Index;
                    break;
                }
            }
            if (index > -1)
            {
                if (DBFunction.app != null)
                {
                    Dictionary<string, List<string>> keyValues = new Dictionary<string, List<string>>();
                    var entities = new List<string>();
                    // Builds a map from each row's trimmed height text to all the block handles
                    // found in that row's cells. For example, two rows whose heights read "1.5"
                    // and " 1.5" both land under the key "1.5".
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        entities = new List<string>();
                        try
                        {
                            var heightValue = row.Cells[index].Value;
                            // Rows with no height value contribute nothing, including their
                            // handles.
                            if (heightValue != null)
                            {
                                var heightKey = heightValue.ToString().Trim();

                                if (!keyValues.ContainsKey(heightKey)) keyValues.Add(heightKey, new List<string>());
                                foreach (DataGridViewColumn column in dataGridView1.Columns)
                                {
                                    // A cell Tag can hold either a plain List<DBResult> or the
                                    // Dictionary form that GetBlock writes; both are flattened
                                    // into handle strings.
                                    if (row.Cells[column.Index].Tag != null)
                                    {
                                        if (row.Cells[column.Index].Tag is List<DBResult>)
                                        {
                                            var dis = row.Cells[column.Index].Tag as List<DBResult>;
                                            if (dis != null)
                                            {
                                                foreach (var item in dis)
                                                {
                                                    if (item != null) entities.AddRange(item.Handles);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (row.Cells[column.Index].Tag is Dictionary<string, List<DBResult>>)
                                            {
                                                var dic = row.Cells[column.Index].Tag as Dictionary<string, List<DBResult>>;
                                                if (dic != null)
                                                {
                                                    foreach (var item in dic)
                                                    {
                                                        if (item.Value != null)
                                                        {
                                                            foreach (var result in item.Value)
                                                            {
                                                                if (result != null && result.Handles != null) entities.AddRange(result.Handles);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                keyValues[heightKey].AddRange(entities);
                            }
                        }
                        catch (Exception msg)
                        {
                            // Any failure while reading a row drops only that row; the other rows
                            // are still collected.
                            msg.Data.Remove(msg.Data.Count - 1);
                            StaticHelper.LogException(msg);
                        }
                    }

                    // Nothing is sent when no row had a height, so the drawing is left unchanged.
                    if (keyValues.Count > 0)
                    {
                        // Hands the height-to-handles map to DBFunction.func_SendCommand under the
                        // command name ChangeBlockHeight, which is how the grid's heights are
                        // pushed back to the drawing.
                        DBFunction.func_SendCommand(ChangeBlockHeight, "ChangeBlockHeight", this, false, false, true, keyValues);
                    }
                }
            }
        }

        private void btn_RefreshCAD_Click(object sender, EventArgs e)
        {
            // Sends the "提取图块" command; its result comes back through BlockExtract, which then
            // reduces the counts in the matching layer column.
            DBFunction.func_SendCommand(BlockExtract, "提取图块", this, true, true, true, null);
        }

        private void btn_GetBasicBlock_Click(object sender, EventArgs e)
        {
            // Sends "提取基本图块" with the layer columns (document tag & outline handle), the selected
            // row's 距地高度 and the block marks' colour and layer; the per-layer counts come back
            // through GetBlock.
            var names = new List<string>();
            foreach (DataGridViewColumn item in dataGridView1.Columns)
                if (item.Tag is InteropLayer) names.Add((item.Tag as InteropLayer).DocGuid + "&" + (item.Tag as InteropLayer).Handle);
            var height = dataGridView1.SelectedCells.Count > 0 ? dataGridView1.Rows[dataGridView1.SelectedCells[0].RowIndex].Cells["距地高度"].Value : null;
            object[] obj = new object[] { names, DefineAttribute.colorattr.dblockColor.GetRGB(), height == null ? "" : height.ToString().Trim(), "CCZA图块识别专用图层" };
            DBFunction.func_SendCommand(GetBlock, "提取基本图块", this, true, true, true, obj);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Sends "GetSelectLayer"; the chosen layers come back through GetLayers and are added
            // as new columns.
            DBFunction.func_SendCommand(GetLayers, "GetSelectLayer", this, true, true, true, null);
        }

        private void 设置倍数ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells != null)
            {
                if (dataGridView1.SelectedCells.Count != 0)
                {
                    // Only the column of the first selected cell is used, even when several
                    // columns are selected.
                    int index = dataGridView1.SelectedCells[0].ColumnIndex;

                    switch (dataGridView1.Columns[index].HeaderText)
                    {
                        // These headers mark non-layer columns, so no multiplier dialog is opened
                        // for them.
                        case "名称":
                        case "距地高度":
                            return;
                        default:
                            {
                                var layerobj = dataGridView1.Columns[index].Tag;
                                // A column added by hand has no Tag, and any Tag that is not an
                                // InteropLayer also fails the cast below. In both cases a fresh
                                // InteropLayer is built from the header text, with "1" and new
                                // GUIDs.
                                if(layerobj == null) layerobj = new InteropLayer(this.dataGridView1.Columns[index].HeaderText, Guid.NewGuid().ToString(), "1", System.Guid.NewGuid().ToString(), "");
                                var layer = layerobj as InteropLayer;
                                if (layer == null) layer = new InteropLayer(dataGridView1.Columns[index].HeaderText, Guid.NewGuid().ToString(), "1", System.Guid.NewGuid().ToString(), "");
                                var form = new 设置倍数(dataGridView1.Columns[index].HeaderText, layer);
                                var dialogresult = form.ShowDialog();
                                // Cancelling leaves the column's Tag and tooltip untouched.
                                if (dialogresult != DialogResult.OK) return;
                                dataGridView1.Columns[index].Tag = layer;
                                // Only the tooltip shows the new count; the header text set when
                                // the column was created is left as it was.
                                dataGridView1.Columns[index].ToolTipText =String.Format("{0}倍", layer.Count);
                                // Red on btn_update flags that the grid changed, the same signal
                                // GetBlock gives after adding counts.
                                this.btn_update.BackColor = Color.Red;
                            }
                            break;
                    }
                }
            }
        }


        private void btn_Hide_Click(object sender, EventArgs e)
        {
            DBFunction.func_HideLayer();
        }

        /// <summary>
        /// Hands the counts back to the field F3 was pressed in: each counted cell as
        /// (count)*multiple of its layer column, joined with "+", with the picked blocks under
        /// "F3提取工程量".
        /// </summary>
        private void btn_update_Click(object sender, EventArgs e)
        {
            var terms = new List<string>();
            var dics = new Dictionary<string, List<DBResult>>() { { "F3提取工程量", new List<DBResult>() } };
            foreach (DataGridViewRow row in dataGridView1.Rows)
                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    var layer = column.Tag as InteropLayer;
                    var value = row.Cells[column.Index].Value;
                    if (layer == null || value == null || string.IsNullOrEmpty(value.ToString().Trim())) continue;
                    terms.Add(layer.Count == "1" ? string.Format("({0})", value) : string.Format("({0})*{1}", value, layer.Count));
                    var tag = row.Cells[column.Index].Tag as Dictionary<string, List<DBResult>>;
                    if (tag != null) foreach (var list in tag.Values) dics["F3提取工程量"].AddRange(list);
                }
            this.btn_update.BackColor = SystemColors.Control;
            if (action != null) action(Tuple.Create(string.Join("+", terms), dics, (Form)null));
            Close();
        }

        /// <summary>
        /// The CAD side has set the block heights by row (back on its thread).
        /// </summary>
        private void ChangeBlockHeight(object obj)
        {
            if (InvokeRequired) { BeginInvoke(new Action<object>(ChangeBlockHeight), obj); return; }
            SetStripStatus("已按距地高度修改图块！", null);
        }

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        private void Instance_AgainLoad()
        {
            // The grid stays usable only while SqliteHelper still points at the file this form was
            // opened for; switching files disables the panel and the grid and shows a red notice.
            bool visiable = SqliteHelper.Instance.path == this.instancePath;
            this.panel1.Enabled = this.dataGridView1.Enabled = visiable;
            if (!visiable) SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", Color.Red);
            else SetStripStatus(null, null);
        }

        /// <summary>
        /// 注册消息窗口处理
        /// </summary>
        private void RegisterMessage()
        {
        }

        /// <summary>
        /// 设置面板消息信息
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="color">颜色</param>
        private void SetStripStatus(string msg, Nullable<Color> color)
        {
            toolStripStatusLabel1.Text = msg;
            // The text is always black; a null color falls back to the control's default
            // background, which is how Instance_AgainLoad clears the red notice.
            toolStripStatusLabel1.ForeColor = Color.Black;
            toolStripStatusLabel1.BackColor = color.HasValue ? color.Value : Control.DefaultBackColor;
        }


        private DataGridViewColumn AddColumn(int columnindex, string handle, string headertext)
        {
            var column = new DataGridViewTextBoxColumn();
            // An empty handle gives the column a new GUID as its name, so names never collide even
            // when headers repeat.
            column.Name = !string.IsNullOrEmpty(handle) ? handle : Guid.NewGuid().ToString();
            column.HeaderText = !string.IsNullOrEmpty(headertext) ? headertext : "column" + (index++);
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            // With no columns yet, the column is returned without being inserted, so the caller
            // gets an object the grid does not contain.
            var has = this.dataGridView1.ColumnCount != 0;
            if (has)
            {
                this.dataGridView1.Columns.Insert(columnindex, column);
                dataGridView1.Columns[column.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            else
            {
                return column;
            }
            return column;
        }




        /// <summary>
        /// 获取当前图纸可使用的图层
        /// </summary>
        /// <param name="obj"></param>
        private delegate void UpdateLayer(object obj);
        private void GetLayers(object obj)
        {

            // A null result, for example when nothing was selected, adds no columns.
            if (obj != null)
            {
                UpdateLayer dele = SetLayerValue;
                // BeginInvoke queues SetLayerValue onto the form's own thread, so the grid is only
                // changed there, whichever thread calls back.
                this.BeginInvoke(dele, obj);
            }

        }
        /// <summary>
        /// 自己加载到表格上
        /// </summary>
        /// <param name="obj"></param>
        private void SetLayerValue(object obj)
        {
            //将页面上已选择的数据添加到list
            List<InteropLayer> PageLayers = new List<InteropLayer>();
            // Collects the layers already shown, so that a layer returned twice does not get a
            // second column.
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                if (item.Tag != null)
                    if (item.Tag is InteropLayer) PageLayers.Add(item.Tag as InteropLayer);
            }
            var layers = obj as List<InteropLayer>;
            if (layers != null)
            {
                foreach (var layer in layers)
                {
                    // A layer counts as present when both its Handle and its DocGuid match.
                    // PageLayers is not updated inside this loop, so repeats within obj itself are
                    // each added.
                    if (PageLayers.Find(pre => pre.Handle == layer.Handle && pre.DocGuid == layer.DocGuid) == null)
                    {
                        // Setting both ids to the same value is what lets GetBlock accept this
                        // column later.
                        layer.SetSysId(systemmodel.ID, systemmodel.ID);
                        // The header reads like "name[2倍]" for a Count of 2; it is also used as
                        // the column name.
                        string text = layer.Name + $"[{layer.Count}倍]";
                        var index = dataGridView1.Columns.Add(text, text);
                        dataGridView1.Columns[index].Tag = layer;
                        dataGridView1.Columns[index].ToolTipText = String.Format("{0}倍", layer.Count);
                        dataGridView1.Columns[index].HeaderCell.Style.BackColor = Color.Green;
                        dataGridView1.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
                    }
                }
            }
        }

        /// <summary>
        /// 图块识别结果加到表格上
        /// </summary>
        /// <param name="obj"></param>
        private void GetBlock(object obj)
        {
            try
            {
                var data = dataGridView1;
                // Only a non-empty List<ResultLayer> is handled, and every record is filed under
                // the block name of the first record.
                if (obj != null && obj is List<ResultLayer>)
                {
                    var records = obj as List<ResultLayer>;
                    if (records != null && records.Count > 0)
                    {
                        // Counts go into the row of the first selected cell. With no selection
                        // this indexer throws, and the catch at the end reports the error through
                        // StaticHelper.LogException.
                        var rowindex = data.SelectedCells[0].RowIndex;
                        var rowTag = data.Rows[rowindex].Tag as LampRowTag;
                        if (rowTag == null)
                        {
                            rowTag = new LampRowTag { Dics = new Dictionary<string, List<string>>() };
                        }
                        var blockname = records[0].BlockName;
                        // The row Tag keeps a LampRowTag keyed by block name; a new key gets an
                        // empty list here.
                        if (!rowTag.Dics.ContainsKey(blockname))
                        {
                            rowTag.Dics.Add(blockname, new List<string>());
                        }
                        data.Rows[rowindex].Tag = rowTag;
                        foreach (DataGridViewColumn item in data.Columns)
                        {
                            if (item.Tag != null && item.Tag is InteropLayer)
                            {
                                var layer = item.Tag as InteropLayer;
                                // Columns whose layer has a SysId different from its BasicSysId
                                // are not filled.
                                if (layer.SysId != layer.BasicSysId)
                                    continue;
                                // A record matches a column when its DocTag equals the layer's
                                // DocGuid and both handles are equal.
                                var record = records.FirstOrDefault(pre => pre.DocTag == layer.DocGuid && pre.Handle == layer.Handle);
                                if (record != null && record.Handles.Count > 0)
                                {
                                    // A new count is appended rather than summed: an existing "3"
                                    // plus a record with 2 handles becomes "3+2", and an empty
                                    // cell simply becomes "2".
                                    data.Rows[rowindex].Cells[item.Index].Value = (data.Rows[rowindex].Cells[item.Index].Value != null && !string.IsNullOrEmpty(data.Rows[rowindex].Cells[item.Index].Value.ToString())) ? data.Rows[rowindex].Cells[item.Index].Value.ToString().Trim() + "+" + record.Handles.Count.ToString() : record.Handles.Count.ToString();

                                    // The first result for a cell creates its dictionary; later
                                    // results are added to the same "图块识别" list, so the handles
                                    // line up with each "+n" term in the text.
                                    if (data.Rows[rowindex].Cells[item.Index].Tag == null)
                                    {
                                        Dictionary<string, List<DBResult>> dics = new Dictionary<string, List<DBResult>>();
                                        if (dics == null) dics = new Dictionary<string, List<DBResult>>();
                                        dics.Add("图块识别", new List<DBResult>()
                                {
                                    new DBResult()
                                    {
                                        Handles = record.Handles,
                                        Result = record.Handles.Count.ToString(),
                                        state = DBResultState.BlockIdentify,
                                        DocumentName = record.DocName,
                                        DocTag = record.DocTag
                                    }
                                });
                                        data.Rows[rowindex].Cells[item.Index].Tag = dics;
                                    }
                                    else
                                    {
                                        // If the Tag is not the expected dictionary, a new
                                        // dictionary is built, but it is not stored back on the
                                        // cell.
                                        var dic = data.Rows[rowindex].Cells[item.Index].Tag as Dictionary<string, List<DBResult>>;
                                        if (dic == null) dic = new Dictionary<string, List<DBResult>>();
                                        if (!dic.ContainsKey("图块识别")) dic.Add("图块识别", new List<DBResult>());
                                        dic["图块识别"].Add(new DBResult()
                                        {
                                            Handles = record.Handles,
                                            Result = record.Handles.Count.ToString(),
                                            state = DBResultState.BlockIdentify,
                                            DocumentName = record.DocName,
                                            DocTag = record.DocTag
                                        });
                                    }
                                    this.btn_update.BackColor = Color.Red;
                                }
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
            }
        }


        private delegate void BlockExtractDelegate(object obj);

        /// <summary>
        /// 提取图块
        /// </summary>
        /// <param name="obj"></param>
        private void BlockExtract(object obj)
        {
            BlockExtractDelegate dele = BlockExtractMethod;
            // Marshals the extraction result onto the form thread before the grid is read or
            // changed.
            this.BeginInvoke(dele, new object[] { obj });

        }
        private void BlockExtractMethod(object obj)
        {
            if (obj == null) return;
            var result = obj as Dictionary<string, ResultLayer>;
            // An empty or wrongly typed result leaves every count unchanged.
            if (result == null || result.Count == 0) return;
            //先遍历列
            foreach (DataGridViewColumn item in dataGridView1.Columns)
            {
                if (item.Tag == null || !(item.Tag is InteropLayer)) continue;
                var layer = item.Tag as InteropLayer;
                // Only the first entry of result decides which layer column is processed, and the
                // break below stops after that column.
                var records = result.FirstOrDefault().Value;
                if (!(records.DocTag == layer.DocGuid && records.Handle == layer.Handle)) continue;
                Dictionary<int, List<string>> removelist = new Dictionary<int, List<string>>();
                //遍历行
                foreach (DataGridViewRow dataGridViewRow in dataGridView1.Rows)
                {
                    //创建一个空的删除对象
                    removelist.Add(dataGridViewRow.Index, new List<string>());
                    //获取现有的值
                    if (dataGridViewRow.Cells[item.Index].Tag == null) continue;
                    // Only cells that hold GetBlock's dictionary with a "图块识别" list can have
                    // handles removed.
                    var dics = dataGridViewRow.Cells[item.Index].Tag as Dictionary<string, List<DBResult>>;
                    if (dics is null) continue;
                    if (!dics.ContainsKey("图块识别")) continue;
                    var dic = dics["图块识别"];
                    string text = string.Empty;
                    if (dataGridViewRow.Cells[item.Index].Value != null) text = dataGridViewRow.Cells[item.Index].Value.ToString().Trim();
                    // Every extracted handle found in a stored result is removed from it and
                    // counted, so the same handle cannot be subtracted twice on a later
                    // extraction.
                    foreach (var item2 in dic)
                    {

                        if (item2.Handles == null) continue;
                        foreach (var re in result)
                        {
                            int count = 0;
                            foreach (var item3 in re.Value.Handles)
                            {
                                //如果包含就
                                var text3 = item2.Handles.Find(pre => pre == item3);
                                if (!string.IsNullOrEmpty(text3))
                                {
                                    removelist[dataGridViewRow.Index].Add(text3);
                                    item2.Handles.Remove(text3);
                                    count++;
                                }
                            }
                            // Each result entry that matched handles appends one "-count" term;
                            // for example, "3+2" with 2 matches becomes "3+2-2".
                            if (count > 0) text = string.Format("{0}-{1}", text, count).Trim();
                        }
                    }
                    // The text is written back even when nothing matched, which trims it.
                    dataGridViewRow.Cells[item.Index].Value = text;
                }
                break;
            }
        }

        /// <summary>
        /// Adds each returned layer as a new column without the duplicate check and without the
        /// thread marshaling that SetLayerValue uses; the column header and tooltip have the same
        /// form.
        /// </summary>
        private void GetLayer(object obj)
        {
            var list = obj as List<InteropLayer>;
            if (list == null) return;

            InteropLayer layer;
            string value;
            int index;
            foreach (var item in list)
            {
                layer = item;
                // The same id stamping as in SetLayerValue, so GetBlock accepts these columns too.
                layer.SetSysId(systemmodel.ID, systemmodel.ID);
                value = item.Name + string.Format("[{0}倍]", item.Count);
                index = dataGridView1.Columns.Add(value, value);
                dataGridView1.Columns[index].Tag = item;
                dataGridView1.Columns[index].ToolTipText = String.Format("{0}倍", item.Count);
                dataGridView1.Columns[index].HeaderCell.Style.BackColor = Color.Green;
                dataGridView1.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        #region COM消息过滤

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// Registers an IMessageFilter with COM for the calling thread and returns the filter it
        /// replaces.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter,
                                                          out IMessageFilter lplpMessageFilter);
        /// <summary>
        /// Under the COM message-filter contract, a return value of 100 or more asks COM to retry
        /// the rejected call after that many milliseconds, so every rejected call is retried after
        /// one second and never cancelled.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            const int waitTime = 1000; //等待1秒钟。
            return waitTime;
        }

        #endregion
    }
}
