/*
 * Moves CAD block counts from one system's lighting table into new columns of another system, then
 * saves both. The source table is held in lampslist, and every target system's rows, columns and
 * cells are held in savelampslist. Both are flat LampsModel entries, told apart by modeltype and
 * linked by rowindex and columnIndex. The user selects or creates a target system in the tree. A
 * region pick then returns a dictionary of ResultLayer values, which BlockExtractMethod matches
 * against one source column, moving the matching handles out of source cells and into a new target
 * column. Saving writes the systems first, then both tables, and sends refresh messages for each
 * target system.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CADLocation;
using NPOI;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.SS.Util;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.Util;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class Frm_FloorToOtherSystems : Form
    {
        /// <summary>
        /// Id of the source system passed in by the caller.
        /// </summary>
        string systemid = "";
        Color selectNodeColor = Color.Gray;
        /// <summary>
        /// Node highlighted last, so the next click can restore its colours.
        /// </summary>
        TreeNode lastnode = null;
        /// <summary>
        /// Every system known to the form, including ones added here; used for name uniqueness and
        /// to find the system behind each saved group.
        /// </summary>
        List<SystemModel> allsystemlist;
        /// <summary>
        /// Systems renamed in this session, each held once; written with Update on save.
        /// </summary>
        List<SystemModel> updatesystemlist;
        /// <summary>
        /// Systems created in this session; written with Insert on save, before Update runs.
        /// </summary>
        List<SystemModel> newsystemlist;
        /// <summary>
        /// Source table entries; block extraction edits its cell values and tags in place as
        /// handles are moved out.
        /// </summary>
        List<LampsModel> lampslist;
        /// <summary>
        /// Tables built for target systems, all systems mixed and told apart by SystemID.
        /// </summary>
        List<LampsModel> savelampslist;
        /// <summary>
        /// Database path the form was opened against, compared on every reload.
        /// </summary>
        string instancePath;
        private readonly IMessenger messenger;

        private Frm_FloorToOtherSystems()
        {
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            InitializeComponent();
            instancePath = SqliteHelper.Instance.path;
            updatesystemlist = new List<SystemModel>();
            newsystemlist = new List<SystemModel>();
            savelampslist = new List<LampsModel>();
        }

        public Frm_FloorToOtherSystems(string systemid, string sysName)
            : this()
        {
            this.systemid = systemid;
            linkLabel1.Text = sysName;
            // Each AgainLoad from the helper rechecks whether the form still points at its
            // database.
            SqliteHelper.Instance.AgainLoad += Instance_AgainLoad;
        }

        void Instance_AgainLoad()
        {
            // Submitting is allowed only while the helper still uses the database the form was
            // opened with; otherwise the title explains why and the whole content panel is
            // disabled.
            bool bol = SqliteHelper.Instance.path == instancePath;

            FileInfo fileinfo = new FileInfo(instancePath);
            // Strips the extension for the title, e.g. a file named "lamps.db" gives "lamps".
            string filename = Path.GetFileNameWithoutExtension(fileinfo.Name);

            if (!bol)
                this.Text = "提取工程量-" + filename + "-当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！";
            else
            {
                this.Text = "提取工程量-" + filename;
            }

            this.splitContainer2.Enabled = bol;
        }

        private void 重命名ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_System.SelectedNode != null)
            {
                tree_System.SelectedNode.BeginEdit();
            }
        }

        private void 添加其他系统ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode tn = new TreeNode();

            SystemModel newmodel = new SystemModel() { systemtype = "灯具" };
            var newname = "新系统（重命名）";
            int index = 1;
            // Picks the first free default name: the plain one first, then suffixes (1), (2) and
            // so on until no system uses it.
            while (allsystemlist.FirstOrDefault(predicate => predicate.name == newname) != null)
            {
                newname = string.Format("新系统（重命名）({0})", index++);
            }
            newmodel.ID = Guid.NewGuid().ToString();
            newmodel.name = newname;
            // Computed before the model joins either list, e.g. 4 entries in allsystemlist, one of
            // them new, give orderID 5.
            newmodel.orderID = allsystemlist.Count + newsystemlist.Count;
            newsystemlist.Add(newmodel);
            allsystemlist.Add(newmodel);

            tn.Text = newmodel.name;
            tn.Tag = newmodel;

            tree_System.Nodes.Add(tn);
            tree_System.SelectedNode = tn;
            // Opens the label editor at once; the typed name is checked and stored by
            // tree_System_AfterLabelEdit.
            tn.BeginEdit();
        }

        private void tree_System_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            var systemmodel = e.Node.Tag as SystemModel;
            string resultname = e.Label;
            // Label is null when the edit ends without a change and empty when cleared; both
            // cancel, so the node keeps its text.
            if (string.IsNullOrEmpty(resultname))
            {
                e.CancelEdit = true;
                return;
            }
            // Names must be unique across all systems; the edited system itself is skipped in the
            // comparison.
            foreach (var model in allsystemlist)
            {
                if (model.ID == systemmodel.ID) continue;
                if (model.name == e.Label)
                {
                    NoticeBox.ShowBox(string.Format("已存在系统名称“{0}”！", e.Label), null);
                    e.CancelEdit = true;
                    return;
                }
            }
            // The tracked object is the node's own tag, so setting name also changes it in
            // allsystemlist and, for a system created here, in newsystemlist; such a system is
            // then both inserted and updated on save.
            SystemModel update = updatesystemlist.FirstOrDefault(predicate => predicate.ID == systemmodel.ID);
            if (update == null)
                update = systemmodel;

            if (!updatesystemlist.Contains(update))
            {
                updatesystemlist.Add(update);
            }

            update.name = e.Label;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // A target system must be selected, because the extraction result is written into it;
            // the work runs through func_SendCommand with BlockExtract as the callback.
            if (tree_System.SelectedNode == null)
            {
                NoticeBox.ShowBox("请选择对应的系统再提取数据", null);
                return;
            }

            Action<object> action = BlockExtract;
            DBFunction.func_SendCommand(action, "提取图块", this, true, true, true, null);
        }

        /// <summary>
        /// The picked blocks come back from the CAD side, maybe on another thread.
        /// </summary>
        void BlockExtract(object obj)
        {
            if (InvokeRequired) { Invoke(new BlockExtractDelegate(BlockExtract), obj); return; }
            Show();
            BlockExtractMethod(obj);
        }

        /// <summary>
        /// Loads the source lighting table and lists the other lighting systems as targets.
        /// </summary>
        private void Frm_FloorToOtherSystems_Load(object sender, EventArgs e)
        {
            Instance_AgainLoad();
            allsystemlist = BllInstance.Systembll.GetSet("灯具");
            lampslist = BllInstance.Lampsbll.GetSetBySystemID(systemid);
            foreach (var system in allsystemlist.Where(predicate => predicate.ID != systemid))
                tree_System.Nodes.Add(new TreeNode(system.name) { Tag = system });
            GetSysData(allsystemlist.FirstOrDefault(predicate => predicate.ID == systemid));
        }

        private void Frm_FloorToOtherSystems_FormClosing(object sender, FormClosingEventArgs e)
        {
            SqliteHelper.Instance.AgainLoad -= Instance_AgainLoad;
            if (action != null) action();
        }

        /// <summary>
        /// The source system's name shows the source table again.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GetSysData(allsystemlist.FirstOrDefault(predicate => predicate.ID == systemid));
        }

        /// <summary>
        /// Shows a system's table: the source table, or the table built for a target, which starts
        /// from what the target already holds.
        /// </summary>
        private void GetSysData(SystemModel system)
        {
            if (system == null) return;
            if (system.ID == systemid) { ShowData(lampslist); return; }
            if (!savelampslist.Exists(predicate => predicate.SystemID == system.ID) && !newsystemlist.Contains(system))
                savelampslist.AddRange(BllInstance.Lampsbll.GetSetBySystemID(system.ID));
            ShowData(savelampslist.FindAll(predicate => predicate.SystemID == system.ID));
        }

        /// <summary>
        /// Gives every extracted column of the selected target back to the source.
        /// </summary>
        private void DeleteAllColumn()
        {
            var selectsystem = tree_System.SelectedNode == null ? null : tree_System.SelectedNode.Tag as SystemModel;
            if (selectsystem == null) return;
            var columns = savelampslist.FindAll(pre => pre.modeltype == "column" && pre.SystemID == selectsystem.ID && StaticHelper.TagConvert(pre.columnTag) is InteropLayer);
            foreach (var column in columns.OrderByDescending(pre => pre.columnIndex)) BackData(selectsystem, column.columnIndex);
        }

        /// <summary>
        /// Gives the blocks of one extracted column of a target system back to the source cells
        /// they were taken from (matched by the source column's layer and the operation of each
        /// pick), then drops the column from the target.
        /// </summary>
        void BackData(SystemModel system, int columnIndex)
        {
            var column = savelampslist.Find(pre => pre.modeltype == "column" && pre.SystemID == system.ID && pre.columnIndex == columnIndex);
            var layer = column == null ? null : StaticHelper.TagConvert(column.columnTag) as InteropLayer;
            if (layer == null) return;
            var sourcecolumn = lampslist.Find(pre => pre.modeltype == "column" && StaticHelper.TagConvert(pre.columnTag) is InteropLayer
                && (StaticHelper.TagConvert(pre.columnTag) as InteropLayer).Handle == layer.Handle && (StaticHelper.TagConvert(pre.columnTag) as InteropLayer).DocGuid == layer.DocGuid);
            foreach (var cell in savelampslist.FindAll(pre => pre.modeltype == "cell" && pre.SystemID == system.ID && pre.columnIndex == columnIndex))
            {
                var cdic = cell.cellTag == null ? null : StaticHelper.TagConvert(cell.cellTag) as Dictionary<string, List<DBResult>>;
                var refcell = sourcecolumn == null ? null : lampslist.Find(pre => pre.modeltype == "cell" && pre.columnIndex == sourcecolumn.columnIndex && pre.rowindex == cell.rowindex);
                var sdic = refcell == null || refcell.cellTag == null ? null : StaticHelper.TagConvert(refcell.cellTag) as Dictionary<string, List<DBResult>>;
                if (cdic != null && cdic.ContainsKey("图块提取") && sdic != null && sdic.ContainsKey("图块识别"))
                {
                    string result = refcell.cellValue == null || refcell.cellValue == DBNull.Value ? string.Empty : refcell.cellValue.ToString();
                    foreach (var back in cdic["图块提取"])
                    {
                        var item = sdic["图块识别"].Find(pre => pre.OperaID == back.OperaID);
                        if (item == null || back.Handles == null) continue;
                        item.Handles.AddRange(back.Handles);
                        item.Result = string.Format("{0}+{1}", item.Result, back.Handles.Count);
                        result = string.Format("{0}+{1}", result, back.Handles.Count);
                    }
                    refcell.cellValue = result;
                    refcell.cellTag = StaticHelper.TagConvert(sdic);
                }
                savelampslist.Remove(cell);
            }
            savelampslist.Remove(column);
            foreach (var model in savelampslist.FindAll(pre => pre.SystemID == system.ID && pre.modeltype != "row" && pre.columnIndex > columnIndex))
                model.columnIndex--;
            GetSysData(system);
        }

        /// <summary>
        /// Locates in the drawing the blocks behind the selected cell.
        /// </summary>
        private void 反查ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count == 0) return;
            var dic = dataGridView1.SelectedCells[0].Tag as Dictionary<string, List<DBResult>>;
            if (dic == null) return;
            DBFunction.func_Location(dic.Values.SelectMany(list => list).ToList());
        }

        /// <summary>
        /// Gives the selected column of the target back to the source.
        /// </summary>
        private void 清空当前范围数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tree_System.SelectedNode == null) return;
            DeleteSelectColumn();
        }

        delegate void BlockExtractDelegate(object obj);
        void BlockExtractMethod(object obj)
        {
            // Expects the region pick's dictionary of ResultLayer values; any other input is
            // ignored.
            if (obj == null) return;
            Dictionary<string, ResultLayer> dic = obj as Dictionary<string, ResultLayer>;
            if (dic == null) return;

            InteropLayer basicLayert = null;

            // The target system is read from the tree at call time, so a node must still be
            // selected.
            SystemModel newSys = tree_System.SelectedNode.Tag as SystemModel;
            
            var prelist = savelampslist.FindAll(predicate => predicate.SystemID == newSys.ID);

            List<LampsModel> tlist = null;

            List<LampsModel> nlist = null;
            int columnindex = 0;
            // On the first extraction into a target, the source rows are copied with the same
            // rowindex and tag. Then three fixed columns are built (device name, model and
            // specification, height above floor), along with their source cells.
            if (prelist == null || prelist.Count == 0)
            {
                nlist = new List<LampsModel>();

                lampslist.Where(predicate => predicate.modeltype == "row").ToList().ForEach(predicate =>
                    {
                        LampsModel row = new LampsModel();
                        row.rowindex = predicate.rowindex;
                        row.rowtag = predicate.rowtag;
                        row.modeltype = "row";
                        row.SystemID = newSys.ID;
                        savelampslist.Add(row);
                    });

                string[] names = { "设备名称", "型号规格", "距地高度" };
                for (int i = 0; i < names.Length; i++)
                {
                    LampsModel columnmodel = new LampsModel();
                    columnmodel.columnIndex = columnindex;
                    columnmodel.columnName = names[i];
                    columnmodel.columnTag = null;
                    columnmodel.modeltype = "column";
                    columnmodel.SystemID = newSys.ID;
                    savelampslist.Add(columnmodel);

                    // Cells are copied only when the source has a column with that header;
                    // columnindex advances for every fixed column.
                    LampsModel refcolumn = lampslist.Find(pre => pre.modeltype == "column" && pre.columnName == names[i]);
                    if (refcolumn != null)
                    {
                        var cells = lampslist.FindAll(pre => pre.modeltype == "cell" && pre.columnIndex == refcolumn.columnIndex);
                        if (cells != null)
                        {
                            foreach (var cell in cells)
                            {
                                LampsModel cellmodel = new LampsModel();
                                cellmodel.rowindex = cell.rowindex;
                                cellmodel.columnIndex = columnindex;
                                cellmodel.cellValue = cell.cellValue;
                                cellmodel.cellTag = cell.cellTag;
                                cellmodel.SystemID = newSys.ID;
                                cellmodel.modeltype = "cell";
                                savelampslist.Add(cellmodel);
                            }
                        }
                    }
                    columnindex++;
                }
            }

            // Read again after seeding, so both branches see the target's current columns and
            // rows.
            tlist = savelampslist.FindAll(pre => pre.modeltype == "column" && pre.SystemID == newSys.ID);
            nlist = savelampslist.FindAll(pre => pre.modeltype == "row" && pre.SystemID == newSys.ID);

            // Only the first source column whose layer has the same document and handle as the
            // first picked ResultLayer is processed; the break at the end of the loop body stops
            // after it.
            foreach (var column in lampslist.Where(predicate => predicate.modeltype == "column"))
            {
                if (column.columnTag == null) continue;
                basicLayert = StaticHelper.TagConvert(column.columnTag) as InteropLayer;
                if (basicLayert == null) continue;
                if (dic.FirstOrDefault().Value == null) continue;
                if (dic.FirstOrDefault().Value.DocTag != basicLayert.DocGuid || dic.FirstOrDefault().Value.Handle != basicLayert.Handle) continue;

                // The new column goes after the existing ones, e.g. three seeded columns give
                // index 3.
                int tcolumnIndex = tlist.Count;
                int index = 0;
                // Counts extractions from this layer: a target column of the same layer whose
                // BasicSysId ends in "@2" makes index 3. With no such column it stays 0, and when
                // several match, the last one read wins.
                foreach (var tempcolumn in tlist)
                {
                    InteropLayer temp = StaticHelper.TagConvert(tempcolumn.columnTag) as InteropLayer;

                    if (temp != null)
                        if (temp.Handle == basicLayert.Handle && temp.DocGuid == basicLayert.DocGuid)
                        {
                            int ii = temp.BasicSysId.IndexOf("@");
                            if (ii > -1)
                            {
                                index = int.Parse(temp.BasicSysId.Substring(ii + 1, temp.BasicSysId.Length - ii - 1)) + 1;
                            }
                        }
                }

                InteropLayer newLayer = new InteropLayer(basicLayert.Name, basicLayert.Handle, basicLayert.Count, basicLayert.DocGuid, basicLayert.DocName);
                // The new column's id is the source system id plus that counter, so repeated
                // extractions from one layer get distinct ids.
                newLayer.SetSysId((column.SystemID + "@" + index), newSys.ID);

                LampsModel columnmodel = new LampsModel();
                columnmodel.columnIndex = tcolumnIndex;
                columnmodel.columnName = column.columnName;
                columnmodel.columnTag = StaticHelper.TagConvert(newLayer);
                columnmodel.modeltype = "column";
                columnmodel.SystemID = newSys.ID;
                savelampslist.Add(columnmodel);

                //插入小表新列
                List<LampsModel> plist = new List<LampsModel>();
                // Blank cells are created for every target row with rowindex 0 to nlist.Count - 1.
                // plist keeps them so results can be placed by the source row's rowindex, which
                // relies on the target rows sharing the source row numbering.
                for (int i = 0; i < nlist.Count; i++)
                {
                    LampsModel cellmodel = new LampsModel();
                    cellmodel.rowindex = i;
                    cellmodel.columnIndex = tcolumnIndex;
                    cellmodel.cellValue = null;
                    cellmodel.cellTag = null;
                    cellmodel.SystemID = newSys.ID;
                    cellmodel.modeltype = "cell";
                    plist.Add(cellmodel);
                    savelampslist.Add(cellmodel);
                }

                // Rows without a LampRowTag are skipped, and so are picked keys that the row's
                // Dics lacks.
                foreach (var row in lampslist.Where(predicate => predicate.modeltype == "row"))
                {
                    if (row.rowtag == null) continue;

                    object o = StaticHelper.TagConvert(row.rowtag);
                    if (o == null) continue;
                    LampRowTag trow = o as LampRowTag;
                    if (trow == null) continue;

                    foreach (var dickey in dic.Keys)
                    {
                        if (!trow.Dics.ContainsKey(dickey)) continue;

                        // The source cell at this column and row needs a tag that converts to a
                        // result dictionary; otherwise nothing is moved for it.
                        LampsModel refcell = lampslist.FirstOrDefault(predicate => predicate.modeltype == "cell" && predicate.columnIndex == column.columnIndex && predicate.rowindex == row.rowindex);
                        if (refcell == null || refcell.cellTag == null) continue;
                        var cdic = StaticHelper.TagConvert(refcell.cellTag) as Dictionary<string, List<DBResult>>;
                        if (cdic == null) continue;

                        //判断是否存在图块识别，并获取图块识别
                        if (!cdic.ContainsKey("图块识别")) continue;
                        var list = cdic["图块识别"];

                        // result starts from the source cell's text and gains one suffix for each
                        // item that gives up handles.
                        string result = "";
                        if (refcell.cellValue != null && refcell.cellValue != DBNull.Value)
                            result = refcell.cellValue.ToString();

                        foreach (var item in list)
                        {
                            if (item.Handles == null) continue;
                            List<string> handles = new List<string>();
                            // Handles present in both this item and the pick are removed from the
                            // item, so those blocks no longer count in the source.
                            foreach (string handle in dic[dickey].Handles)
                            {
                                var tphandle = item.Handles.Find(predicate => predicate == handle);
                                if (string.IsNullOrEmpty(tphandle)) continue;

                                item.Handles.Remove(tphandle);
                                handles.Add(tphandle);
                            }
                            if (handles.Count <= 0) continue;

                            // Records the moved count on both strings, e.g. "12" with 5 handles
                            // moved becomes "12-5".
                            result = string.Format("{0}-{1}", result, handles.Count);
                            item.Result = string.Format("{0}-{1}", item.Result, handles.Count);
                            // The source item and the new target entry share one OperaID, created
                            // here if it is missing.
                            if (string.IsNullOrEmpty(item.OperaID))
                                item.OperaID = Guid.NewGuid().ToString();

                            // The target cell's tag holds a "图块提取" list with one processed entry
                            // per item that gave up handles, each with its handles and count.
                            Dictionary<string, List<DBResult>> cadic = new Dictionary<string, List<DBResult>>();
                            cadic.Add("图块提取", new List<DBResult>());

                            List<DBResult> dbresult = cadic["图块提取"];
                            var ent = new DBResult()
                            {
                                DocTag = basicLayert.DocGuid,
                                DocumentName = basicLayert.DocName,
                                Handles = handles,
                                Result = handles.Count.ToString(),
                                state = DBResultState.已处理,
                                OperaID = item.OperaID
                            };
                            dbresult.Add(ent);

                            LampsModel refrow = plist.Find(pre => pre.rowindex == row.rowindex && pre.columnIndex == columnmodel.columnIndex);

                            // Returning leaves the whole method, so GetSysData is not reached and
                            // the entries added above stay in savelampslist.
                            if (refrow == null)
                            {
                                NoticeBox.ShowBox("赋值出错,未获取到对应的计算式单元格!", null);
                                return;
                            }

                            var prevdic = refrow.cellTag == null ? null : StaticHelper.TagConvert(refrow.cellTag) as Dictionary<string, List<DBResult>>;
                            if (prevdic != null && prevdic.ContainsKey("图块提取"))
                                dbresult.InsertRange(0, prevdic["图块提取"]);
                            refrow.cellValue = dbresult.Sum(pre => pre.Handles.Count);

                            refrow.cellTag = StaticHelper.TagConvert(cadic);
                        }
                        // The source cell is rewritten with the suffixed text and a converted tag
                        // that carries the reduced handle lists.
                        refcell.cellValue = result;
                        refcell.cellTag = StaticHelper.TagConvert(cdic);
                    }
                }
                break;
            }

            GetSysData(newSys);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Order matters here: new systems are inserted and renamed ones updated before both
            // tables are passed to Lampsbll.Fill.
            BllInstance.Systembll.Insert(newsystemlist);
            newsystemlist.Clear();
            BllInstance.Systembll.Update(updatesystemlist);

            BllInstance.Lampsbll.Fill(lampslist);
            BllInstance.Lampsbll.Fill(savelampslist);

            // Runs once per target system present in savelampslist, sending RefreshLamp with its
            // id and AddSystem with the current database path; the lookup in allsystemlist must
            // find that system.
            foreach (var groupbysystemid in savelampslist.GroupBy(predicate => predicate.SystemID))
            {
                //删除数据库
                BllInstance.Projectbll.DelProject(groupbysystemid.Key);

                var sys = allsystemlist.FirstOrDefault(predicate => predicate.ID == groupbysystemid.Key);
                messenger.Send(new Message<string>(sys.ID), "RefreshLamp");
                messenger.Send(new Message<object[]>(new object[] { SqliteHelper.Instance.path, sys }), "AddSystem");
            }

            NoticeBox.ShowBox("保存完成！", null);
        }
        private void button2_Click(object sender, EventArgs e)
        {
            DeleteAllColumn();
        }

        /// <summary>
        /// 删除选定列
        /// </summary>
        void DeleteSelectColumn()
        {
            // Only the first selected cell's column is used, even when cells in several columns
            // are selected; that index goes to BackData with the selected system.
            var selectsystem = tree_System.SelectedNode.Tag as SystemModel;
            if (selectsystem != null)
            {
                var selectcount = dataGridView1.SelectedCells.Count;
                if (selectcount < 1) return;

                var item = dataGridView1.SelectedCells[0];
                var columnIndex = item.ColumnIndex;

                BackData(selectsystem, columnIndex);
            }
        }

        public Action action;

        private void tree_System_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Colours are swapped only when a previous node exists and a different node is
            // clicked; in every case the clicked node's system is loaded and the node becomes
            // lastnode.
            if (lastnode != null)
            {
                if (lastnode != e.Node)
                {
                    e.Node.BackColor = selectNodeColor;
                    e.Node.ForeColor = Color.White;

                    lastnode.BackColor = Color.White;
                    lastnode.ForeColor = Color.Black;
                }
            }
            GetSysData(e.Node.Tag as SystemModel);
            lastnode = e.Node;
        }

        private void ShowData(List<LampsModel> lampslist)
        {
            // The grid is rebuilt from scratch on each call; a null or empty list leaves it
            // cleared.
            if (dataGridView1.ColumnCount > 0)
                dataGridView1.Columns.Clear();

            if (dataGridView1.RowCount > 0)
                dataGridView1.Rows.Clear();

            if (lampslist == null || lampslist.Count() == 0) return;

            List<Tuple<int, string>> multiplelist = new List<Tuple<int, string>>();

            bool isured = false;

            foreach (var column in lampslist.Where(predicate => predicate.modeltype == "column").OrderBy(predicate => predicate.columnIndex))
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                // Column names are fresh GUIDs because header text can repeat, e.g. after two
                // extractions from one layer.
                col.Name = Guid.NewGuid().ToString();
                col.HeaderText = column.columnName;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;

                object tag = StaticHelper.TagConvert(column.columnTag);
                col.Tag = tag == null ? null : tag;

                dataGridView1.Columns.Add(col);

                isured = true;

                if (tag != null)
                {
                    InteropLayer layer = tag as InteropLayer;
                    if (layer != null)
                        multiplelist.Add(Tuple.Create<int, string>(column.columnIndex, layer.Count));
                }
            }

            if (isured)
            {
                foreach (var tp in multiplelist)
                {
                    // Uses columnIndex as the grid position, which holds when column indices run
                    // from 0 without gaps.
                    dataGridView1.Columns[tp.Item1].ToolTipText = string.Format("{0}倍", tp.Item2);
                }

                // Rows are added in list order, and cells are then placed by rowindex and
                // columnIndex, so every cell's rowindex must be below the row count.
                foreach (var row in lampslist.Where(predicate => predicate.modeltype == "row"))
                {
                    var index = dataGridView1.Rows.Add();
                    if (row.rowtag != null)
                        dataGridView1.Rows[index].Tag = StaticHelper.TagConvert(row.rowtag);
                }

                foreach (var cell in lampslist.Where(predicate => predicate.modeltype == "cell"))
                {
                    dataGridView1.Rows[cell.rowindex].Cells[cell.columnIndex].Value = cell.cellValue;
                    if (cell.cellTag != null)
                        dataGridView1.Rows[cell.rowindex].Cells[cell.columnIndex].Tag = StaticHelper.TagConvert(cell.cellTag) as Dictionary<string, List<DBResult>>;
                }
            }
        }

        private void dataGridView1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var vDataGridView = (DataGridView)sender;
            SolidBrush vBrush = new SolidBrush(vDataGridView.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                // Draws a 1-based row number in the row header, shifted 3 pixels left per extra
                // digit: row 9 at X+10, row 10 at X+7, row 100 at X+4.
                e.Graphics.DrawString(
                    Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture),
                    (e.InheritedRowStyle.Font ?? vDataGridView.Font),
                    vBrush,
                    e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3,
                    e.RowBounds.Location.Y + 5
                    );
            }
            finally
            {
                // A brush is created for each row and disposed in finally, even if drawing throws.
                if (vBrush != null)
                    ((IDisposable)vBrush).Dispose();
            }
        }
    }
}
