/*
 * The members of the low-voltage calculation window that its designer part and its other parts
 * call: the material tree (LoadTexture, node clicks, drag and keys), the quantity grid of the
 * selected material (one DataTable per basic model, kept in tables until bt_Save_Click writes
 * them), the grid's edit and key handlers, and the CAD round trips (start point, loop names,
 * text search). Wire-stock materials (报警, 弱电) show 回路/名称/导管规格/末端负荷 columns, other
 * materials 楼层/规格/步骤; both end with 计算式, 标注 and the hidden model column. Lamp materials
 * are shown in a 弱电的灯具部分 panel in place of the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AutoCAD;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : Form, IMessageFilter
    {
        #region 材质树

        /// <summary>
        /// 加载材质树
        /// </summary>
        private void LoadTexture()
        {
            // One root node per texture type, named after it so tree_Texture.Nodes[textureType]
            // finds it. A texture gets a child node when it is a common texture (config
            // "CommonTextureWeakCurrent", all textures when that is empty) or already has a basic
            // model in the selected system. Before a system is selected no basic model is loaded.
            tree_Texture.Nodes.Clear();
            var systemmodel = com_System.SelectedItem as SystemModel;
            weakCurrentBasicList = systemmodel == null ? new List<WeakCurrentBasicModel>() : BllInstance.Weakcurrentbasicbll.GetSet(systemmodel.ID) ?? new List<WeakCurrentBasicModel>();
            var weakcurrentlist = systemmodel == null ? new List<WeakCurrentModel>() : BllInstance.Weakcurrentbll.GetWeakCurrentSetBySystemID(systemmodel.ID);
            var commontexts = (BllInstance.Configbll.GetValue("CommonTextureWeakCurrent") ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var group in BllInstance.Texturebll.GetSet("弱电智能化").OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                TreeNode parentnode = new TreeNode(group.Key);
                parentnode.Name = group.Key;
                parentnode.ImageKey = "dir1.png";
                // The root's menu adds a texture of its own type: 添加ToolStripMenuItem_Click takes
                // a non-texture Tag as the type text.
                MenuItem add = new MenuItem("添加、查询材质", 添加ToolStripMenuItem_Click);
                add.Tag = group.Key;
                parentnode.ContextMenu = new ContextMenu(new MenuItem[] { add, new MenuItem("展开所有节点", ExpandAllMenuItemClick), new MenuItem("折叠所有节点", CollapseAllMenuItemClick) });
                tree_Texture.Nodes.Add(parentnode);
                foreach (var texturemodel in group.OrderBy(predicate => predicate.orderID))
                {
                    if (commontexts.Length > 0 && !commontexts.Contains(texturemodel.ID) && !weakCurrentBasicList.Exists(predicate => predicate.TextureID == texturemodel.ID)) continue;
                    if (SetContextMenu(parentnode, texturemodel, new TreeNode(), weakcurrentlist)) parentnode.ImageKey = "dir2.png";
                }
            }
        }

        private void ExpandAllMenuItemClick(object sender, EventArgs e)
        {
            tree_Texture.ExpandAll();
        }

        private void 重命名ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag holds the node; tree_Texture_AfterLabelEdit does the renaming.
            TreeNode node = (sender as MenuItem).Tag as TreeNode;
            node.BeginEdit();
        }

        private void 转到大表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sends the selected system's ID followed by the IDs of the texture's rows, so the
            // big table selects them.
            TextureModel texturemodel = (sender as MenuItem).Tag as TextureModel;
            var basic = weakCurrentBasicList.FirstOrDefault(predicate => predicate.TextureID == texturemodel.ID);
            if (basic == null || com_System.SelectedItem == null) return;
            List<string> ids = new List<string>() { (com_System.SelectedItem as SystemModel).ID };
            ids.AddRange(BllInstance.Weakcurrentbll.GetWeakCurrentSetBybasicID(basic.ID).Select(predicate => predicate.ID));
            messenger.Send(new Jalrelio.Windows.Messaging.Message<List<string>>(ids), "TextureToLocation");
        }

        /// <summary>
        /// 选择材质
        /// </summary>
        private void tree_Texture_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            tree_Texture.SelectedNode = e.Node;
            // A root node only opens or closes, leaving one type open at a time.
            if (e.Node.Parent == null)
            {
                bool isOpen = e.Node.IsExpanded;
                tree_Texture.CollapseAll();
                if (!isOpen) e.Node.Expand();
                return;
            }
            // The grid of the node being left is kept in tables before another is shown.
            dgv_data_LostFocus(dgv_data, EventArgs.Empty);
            if (lastNode != null) lastNode.BackColor = Color_Default;
            thisnode = e.Node;
            lastNode = e.Node;
            thisnode.BackColor = Color_Selected;
            var basic = thisnode.Tag as WeakCurrentBasicModel;
            tx_Height.Text = string.IsNullOrEmpty(basic.layerHeight) ? height : basic.layerHeight;
            tx_PreData.Text = basic.Retain;
            btn_SetStartEnt.BackColor = basic.startpoint == null ? Color_Default : Color_Exitst;
            foreach (var kv in lampfrms) kv.Value.Visible = false;
            if (StaticHelper.WeakCurrentLampTextures.Contains(thisnode.Parent.Text))
            {
                // Lamp textures are edited in their own panel, one per system and texture, made on
                // first use and kept in lampfrms.
                var systemid = (com_System.SelectedItem as SystemModel).ID;
                string key = string.Format("{0}.{1}", systemid, basic.TextureID);
                if (!lampfrms.ContainsKey(key))
                {
                    var lamp = new 弱电的灯具部分(systemid, basic.TextureID, SelectedModel as LampsModel);
                    lamp.Dock = DockStyle.Fill;
                    lamp.SumChange += lamp_SumChange;
                    panel7.Controls.Add(lamp);
                    lampfrms.Add(key, lamp);
                }
                // The grid is unbound, so no table is kept under a lamp texture.
                dgv_data.DataSource = null;
                dgv_data.Visible = false;
                lampfrms[key].Visible = true;
                lampfrms[key].BringToFront();
                return;
            }
            dgv_data.Visible = true;
            var pair = tables.FirstOrDefault(predicate => predicate.Key.ID == basic.ID);
            dgv_data.DataSource = pair.Key != null ? pair.Value : GetTable(basic);
            dgv_data.Columns["model"].Visible = false;
            foreach (DataGridViewColumn column in dgv_data.Columns) column.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Formulas the calculator rejects are shown in red.
            for (int i = 0; i < dgv_data.Rows.Count; i++)
            {
                var calc = dgv_data.Rows[i].Cells["计算式"].Value;
                if (calc != null && calc != DBNull.Value) CheckedCalc(calc.ToString(), i);
            }
        }

        /// <summary>
        /// 材质的工程量表
        /// </summary>
        /// <param name="basic">The basic model whose stored rows fill the table; ten empty rows follow them.</param>
        private DataTable GetTable(WeakCurrentBasicModel basic)
        {
            bool iswire = StaticHelper.WeakCurrentWireStockTextures.Contains(basic.textureType);
            DataTable dt = new DataTable();
            foreach (var column in iswire ? new string[] { "回路", "名称", "导管规格", "末端负荷" } : new string[] { "楼层", "规格", "步骤" }) dt.Columns.Add(column);
            dt.Columns.Add("计算式");
            dt.Columns.Add("标注", typeof(Sign));
            dt.Columns.Add("model", typeof(object));
            foreach (var model in BllInstance.Weakcurrentbll.GetWeakCurrentSetBybasicID(basic.ID))
            {
                DataRow row = dt.NewRow();
                row[0] = model.loop;
                if (iswire)
                {
                    row["名称"] = model.ExtName;
                    row["导管规格"] = model.specifications;
                    row["末端负荷"] = model.endload;
                }
                else
                {
                    row["规格"] = model.specifications;
                    // 步骤 shows the step number in brackets, as a Ctrl-drag writes it.
                    if (!string.IsNullOrEmpty(model.endload)) row["步骤"] = string.Format("({0})", model.endload.Trim('(', ')'));
                }
                row["计算式"] = model.ExtCalc;
                row["标注"] = model.sign;
                row["model"] = model;
                dt.Rows.Add(row);
            }
            for (int i = 0; i < 10; i++) dt.Rows.Add(dt.NewRow());
            return dt;
        }

        private void tree_Texture_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only texture nodes are dragged; roots stay in place.
            var node = e.Item as TreeNode;
            if (e.Button == MouseButtons.Left && node != null && node.Parent != null) DoDragDrop(node, DragDropEffects.Move);
        }

        private void tree_Texture_DragDrop(object sender, DragEventArgs e)
        {
            // A texture node dropped on a sibling moves in front of it; drops under another type
            // are refused.
            var node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
            var target = tree_Texture.GetNodeAt(tree_Texture.PointToClient(new Point(e.X, e.Y)));
            if (node == null || target == null || target == node || target.Parent != node.Parent) return;
            var parent = node.Parent;
            parent.Nodes.Remove(node);
            parent.Nodes.Insert(target.Index, node);
            tree_Texture.SelectedNode = node;
        }

        private void tree_Texture_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is handled by tree_Texture_KeyDown; swallowing its character avoids the beep.
            if (e.KeyChar == (char)Keys.Enter) e.Handled = true;
        }

        private void tree_Texture_KeyUp(object sender, KeyEventArgs e)
        {
            // Moving through the tree with the arrow keys shows the node like a click.
            if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && tree_Texture.SelectedNode != null && tree_Texture.SelectedNode.Parent != null)
                tree_Texture_NodeMouseClick(tree_Texture, new TreeNodeMouseClickEventArgs(tree_Texture.SelectedNode, MouseButtons.Left, 1, 0, 0));
        }
        #endregion

        #region 系统与保存

        private void com_System_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid, the kept tables and the lamp panels belong to the previous system.
            dgv_data.DataSource = null;
            tables.Clear();
            foreach (var kv in lampfrms) panel7.Controls.Remove(kv.Value);
            lampfrms.Clear();
            thisnode = null;
            lastNode = null;
            dgv_data.Visible = true;
            LoadTexture();
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            // Restarts the ten-minute reminder. Every kept table is written: its basic model, the
            // project record sharing its ID (unit 倍, type 弱电智能化), then its rows numbered
            // 1.0, 2.0, … through WeakCurrentBll.ElectricBulk.
            if (timer.Enabled) timer.Stop();
            timer.Start();
            dgv_data_LostFocus(dgv_data, EventArgs.Empty);
            var projs = BllInstance.Projectbll.GetSet();
            foreach (var pair in tables)
            {
                var basic = pair.Key;
                bool iswire = pair.Value.Columns.Contains("回路");
                BllInstance.Weakcurrentbasicbll.Save(basic);
                var proj = projs.FirstOrDefault(predicate => predicate.ID == basic.ID);
                if (proj == null)
                    proj = new ProjectModel() { ID = basic.ID, name = basic.name, orderID = basic.orderID, SystemID = basic.systemid, Unit = "倍", systemType = "弱电智能化" };
                proj.Multiple = basic.Multiple;
                proj.Multiplelocation = basic.Multiplelocation;
                BllInstance.Projectbll.Save(proj, true);
                int index = 1;
                foreach (DataRow dr in pair.Value.Rows)
                {
                    var model = dr["model"] as WeakCurrentModel;
                    if (model == null) model = new WeakCurrentModel();
                    model.basicid = basic.ID;
                    model.TextureID = basic.TextureID;
                    model.SystemID = basic.systemid;
                    model.loop = dr[0].ToString();
                    if (iswire)
                    {
                        model.ExtName = dr["名称"].ToString();
                        model.specifications = dr["导管规格"].ToString();
                        model.endload = dr["末端负荷"].ToString();
                    }
                    else
                    {
                        model.specifications = dr["规格"].ToString();
                        model.endload = dr["步骤"].ToString().Trim('(', ')');
                    }
                    model.ExtCalc = dr["计算式"].ToString().Trim();
                    model.sign = dr["标注"] == DBNull.Value ? Sign.分标段1 : (Sign)dr["标注"];
                    model.oprationType = OprationType.AutoMatic.ToString();
                    model.OrderID = string.Format("{0}.0", index++);
                    dr["model"] = model;
                }
                BllInstance.Weakcurrentbll.ElectricBulk(basic.ID, pair.Value);
            }
            bt_Save.BackColor = Color_Default;
            isSave = true;
            tables.Clear();
            action();
        }

        private void 弱电智能化计算窗口_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unsaved tables are offered for saving, as long as the project file is still the one
            // the window was opened on; Cancel keeps the window open.
            if (bt_Save.BackColor == Color.Red)
            {
                if (instancePath == SqliteHelper.Instance.path)
                {
                    switch (NoticeBox.ShowBox("关闭提醒", "您有数据没有保存，是否保存后关闭?", MessageBoxButtons.YesNoCancel, null))
                    {
                        case DialogResult.Yes:
                            bt_Save.PerformClick();
                            break;
                        case DialogResult.No:
                            break;
                        default:
                            e.Cancel = true;
                            return;
                    }
                }
                else if (NoticeBox.ShowBox("关闭提醒", "检测到该文件的数据没有保存，关闭可能丢失数据，是否继续退出？", MessageBoxButtons.YesNo, null) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }
            timer.Tick -= timer_Tick;
            SqliteHelper.Instance.AgainLoaded -= Instance_AgainLoad;
            messenger.Unregister(this);
        }

        private void switchboardAction()
        {
            // The switch window has written its rows into this system: the tree and the kept
            // tables are reloaded and this window, hidden while it was open, comes back.
            tables.Clear();
            dgv_data.DataSource = null;
            LoadTexture();
            Show();
        }

        private void ck_TopMost_CheckedChanged(object sender, EventArgs e)
        {
            TopMost = ck_TopMost.Checked;
        }

        private void tx_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 层高 and 预留 take numbers only: digits, one point and Backspace.
            if (char.IsDigit(e.KeyChar) || e.KeyChar == '\b') return;
            if (e.KeyChar == '.' && !(sender as TextBox).Text.Contains(".")) return;
            e.Handled = true;
        }
        #endregion

        #region 表格

        private void dgv_data_LostFocus(object sender, EventArgs e)
        {
            // The shown table is kept under its basic model until bt_Save_Click writes it.
            if (thisnode == null || !(thisnode.Tag is WeakCurrentBasicModel) || !(dgv_data.DataSource is DataTable)) return;
            var basic = thisnode.Tag as WeakCurrentBasicModel;
            var pair = tables.FirstOrDefault(predicate => predicate.Key.ID == basic.ID);
            if (pair.Key != null) tables.Remove(pair.Key);
            tables.Add(basic, dgv_data.DataSource as DataTable);
        }

        private void dgv_data_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Any edit marks the window unsaved. The typed text has full-width brackets and
            // diameter signs normalised, and one pair of brackets around the whole text dropped,
            // so "(3+2)" becomes "3+2".
            isSave = false;
            bt_Save.BackColor = Color.Red;
            var obj = dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (dgv_data.Columns[e.ColumnIndex].Name != "标注" && obj != null && !string.IsNullOrEmpty(obj.ToString()))
            {
                string calculateExpression = obj.ToString().Replace("【", "[").Replace("】", "]").Replace("（", "(").Replace("）", ")").Replace("∅", "D").Replace("Φ", "D").Replace("φ", "D").Replace("ф", "D");
                if (calculateExpression.IndexOf('(') == 0 && calculateExpression.LastIndexOf(')') == calculateExpression.Length - 1)
                    calculateExpression = calculateExpression.Substring(1, calculateExpression.Length - 2);
                dgv_data.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = calculateExpression;
            }
            var dt = dgv_data.DataSource as DataTable;
            if (dt == null) return;
            // At least ten rows are kept from the edited row downward.
            for (int i = dt.Rows.Count - e.RowIndex; i < 10; i++) dt.Rows.Add(dt.NewRow());
            MatchCableHead(dt.Rows[e.RowIndex], e.RowIndex + 1);
            var calc = dgv_data.Rows[e.RowIndex].Cells["计算式"].Value;
            bool hascalc = calc != null && calc != DBNull.Value && !string.IsNullOrEmpty(calc.ToString().Trim());
            CheckedCalc(hascalc ? calc.ToString() : null, e.RowIndex);
            // A row with a formula is marked 分标段1 unless it has a mark; a row without one
            // carries none.
            if (!hascalc) dgv_data.Rows[e.RowIndex].Cells["标注"].Value = DBNull.Value;
            else if (dgv_data.Rows[e.RowIndex].Cells["标注"].Value == DBNull.Value) dgv_data.Rows[e.RowIndex].Cells["标注"].Value = Sign.分标段1;
        }

        /// <summary>
        /// 匹配导管规格
        /// </summary>
        /// <param name="row">A row of a wire-stock table; other tables have no 导管规格 and are left alone.</param>
        /// <param name="index">One-based row number, or -1.</param>
        private void MatchCableHead(DataRow row, int index = -1)
        {
            // As in the power window: an empty 导管规格 is taken from the pipe code in 名称 plus
            // its laying method ("SC20 暗配" when none is named), and the row gets a model tied to
            // the selected texture and the default mark.
            if (!row.Table.Columns.Contains("导管规格")) return;
            object wireStyle = row["名称"];
            if (wireStyle == DBNull.Value || string.IsNullOrEmpty(wireStyle.ToString())) return;
            if (row["导管规格"] == DBNull.Value || string.IsNullOrEmpty(row["导管规格"].ToString().Trim()))
            {
                string strcss = new Regex("(" + CableType.PipeCodes + ")" + @"\s?[0-9]{2,4}", RegexOptions.IgnoreCase).Match(wireStyle.ToString()).Value;
                if (!string.IsNullOrEmpty(strcss.Trim()))
                {
                    Dictionary<string, string> templates = new Dictionary<string, string>()
                    {
                        {"明配","("+CableType.Pipe_Bright+")" },
                        {"吊顶内敷设","("+CableType.Pipe_Layingceiling+")" },
                        {"埋地敷设","("+CableType.Pipe_Burying+")" },
                        {"钢结构配管","("+CableType.Pipe_Steelstructurepiping+")" },
                        {"暗配","("+CableType.Pipe_Dark+")" }
                    };
                    var first = templates.FirstOrDefault(v => new Regex(v.Value, RegexOptions.IgnoreCase).Match(wireStyle.ToString()).Value == strcss);
                    strcss = strcss + " " + (first.Key ?? "暗配");
                }
                row["导管规格"] = strcss;
            }
            if (row["model"] == DBNull.Value) row["model"] = new WeakCurrentModel() { ID = Guid.NewGuid().ToString(), TextureID = (thisnode.Tag as WeakCurrentBasicModel).TextureID };
            if (row["标注"] == DBNull.Value) row["标注"] = StaticHelper.GetSign(Sign.Default, Sign.半开槽);
            (row["model"] as WeakCurrentModel).sign = (Sign)row["标注"];
        }

        private void dgv_data_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl starts a Ctrl-drag fill (see dgv_data_CellMouseUp). F1 measures a length and
            // F2 counts blocks in the drawing into the 计算式 cell, kept in the row's location
            // under "[量取长度]" or "[点个数]"; F6 opens the toolbox; Delete and Backspace clear
            // the selected cells; Ctrl+V pastes tab-separated text from the selected cell on.
            isControlDown = e.Control;
            if (dgv_data.SelectedCells.Count == 0) return;
            var cell = dgv_data.SelectedCells[0];
            switch (e.KeyCode)
            {
                case Keys.F1:
                case Keys.F2:
                    SetCADCommandkey(e.KeyCode == Keys.F1 ? enum_CADCommandKey.F1 : enum_CADCommandKey.F2);
                    if (dgv_data.Columns[cell.ColumnIndex].HeaderText != "计算式") return;
                    try
                    {
                        Hide();
                        string strRes = cell.Value == null ? string.Empty : cell.Value.ToString().Trim();
                        object name = dgv_data.Rows[cell.RowIndex].Cells[dgv_data.Columns.Contains("名称") ? "名称" : "规格"].Value;
                        DBResult dbResult = e.KeyCode == Keys.F1 ? DBFunction.func_MesureLength(this, thisnode.Text, name, null) : DBFunction.func_Click(this, thisnode.Text, name, null, 1);
                        if (dbResult.state == DBResultState.Success)
                        {
                            PBFunc.func_InsertResult(dbResult.Result, strRes.Length, ref strRes);
                            var celmodel = dgv_data.Rows[cell.RowIndex].Cells["model"].Value as WeakCurrentModel;
                            if (celmodel == null)
                            {
                                celmodel = new WeakCurrentModel() { ID = Guid.NewGuid().ToString(), TextureID = (thisnode.Tag as WeakCurrentBasicModel).TextureID };
                                dgv_data.Rows[cell.RowIndex].Cells["model"].Value = celmodel;
                            }
                            object[] locmodel = celmodel.location == null ? new object[3] : StaticHelper.BinaryDeserialize(celmodel.location) as object[];
                            var dic = locmodel[2] as Dictionary<string, List<DBResult>> ?? new Dictionary<string, List<DBResult>>();
                            string key = e.KeyCode == Keys.F1 ? "[量取长度]" : "[点个数]";
                            if (!dic.ContainsKey(key)) dic.Add(key, new List<DBResult>());
                            dic[key].Add(dbResult);
                            locmodel[2] = dic;
                            cell.Value = strRes;
                            celmodel.location = StaticHelper.BinarySerialize(locmodel);
                            dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(cell.ColumnIndex, cell.RowIndex));
                        }
                    }
                    finally
                    {
                        Show();
                        SetForegroundWindow(Handle);
                        BringToFront();
                    }
                    break;
                case Keys.F6:
                    bt_tools.PerformClick();
                    break;
                case Keys.Delete:
                case Keys.Back:
                    if (edit != null) return;
                    foreach (DataGridViewCell item in dgv_data.SelectedCells)
                    {
                        if (dgv_data.Columns[item.ColumnIndex].Name == "model") continue;
                        item.Value = DBNull.Value;
                        item.Style.BackColor = Color_Default;
                        dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(item.ColumnIndex, item.RowIndex));
                    }
                    break;
                case Keys.V:
                    if (!e.Control || edit != null || !Clipboard.ContainsText()) return;
                    var dt = dgv_data.DataSource as DataTable;
                    var lines = Clipboard.GetText().TrimEnd('\r', '\n').Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        while (cell.RowIndex + i >= dt.Rows.Count) dt.Rows.Add(dt.NewRow());
                        var values = lines[i].Split('\t');
                        for (int j = 0; j < values.Length && cell.ColumnIndex + j < dt.Columns.Count; j++)
                        {
                            string columnname = dt.Columns[cell.ColumnIndex + j].ColumnName;
                            if (columnname == "model" || columnname == "标注") continue;
                            dt.Rows[cell.RowIndex + i][cell.ColumnIndex + j] = values[j];
                            dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(cell.ColumnIndex + j, cell.RowIndex + i));
                        }
                    }
                    e.Handled = true;
                    break;
            }
        }

        private void dgv_data_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed characters do not start the grid's own editing (double-click opens the
            // editor); only Ctrl+C passes, and everything passes while a cell editor is open.
            if (e.KeyChar != '\x03' && edit == null) e.Handled = true;
        }

        private void dgv_data_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Ctrl ends a Ctrl-drag that has not been dropped.
            if (!e.Control) isControlDown = false;
        }

        /// <summary>
        /// Inserts count empty rows above the row of the first selected cell.
        /// </summary>
        private void InsertRows(int count)
        {
            var dt = dgv_data.DataSource as DataTable;
            if (dt == null || dgv_data.SelectedCells.Count == 0) return;
            int index = dgv_data.SelectedCells[0].RowIndex;
            for (int i = 0; i < count; i++) dt.Rows.InsertAt(dt.NewRow(), index);
            bt_Save.BackColor = Color.Red;
        }

        private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // A count typed into the 插入复制行 menu is inserted on Enter, as the 10/20/50 items do.
            int count;
            if (e.KeyCode != Keys.Enter || !int.TryParse(toolStripTextBox1.Text.Trim(), out count) || count <= 0) return;
            contextMenuStrip2.Close();
            InsertCopyLines(count);
        }

        /// <summary>
        /// The texture ID of the selected material node, which drawing results tie new rows to;
        /// null while no material is selected.
        /// </summary>
        public string GetEleBoxID()
        {
            var basic = thisnode == null ? null : thisnode.Tag as WeakCurrentBasicModel;
            return basic == null ? null : basic.TextureID;
        }

        /// <summary>
        /// Picks the control that receives drawing results: the given control, then the floating
        /// text box, then the cell editor, and finally the grid.
        /// </summary>
        private void SetControl(Control con)
        {
            BasicCADFunc.SetData("SystemModel", com_System.SelectedItem as SystemModel);
            if (con != null) BasicCADFunc.SetControl(con);
            else if (textBox != null) BasicCADFunc.SetControl(textBox);
            else if (edit != null) BasicCADFunc.SetControl(edit);
            else BasicCADFunc.SetControl(dgv_data);
        }
        #endregion

        #region 替换

        private void 替换模板ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected rows with a formula go to Frm_ReplaceTemplate keyed by row index, each
            // as {template index from the location, formula, null}. After OK each row takes the
            // returned formula, and its location slot 0 the returned template index.
            Dictionary<int, object[]> rowlineandindexvalues = new Dictionary<int, object[]>();
            foreach (DataGridViewCell item in dgv_data.SelectedCells)
            {
                if (rowlineandindexvalues.ContainsKey(item.RowIndex)) continue;
                var rowobj = dgv_data.Rows[item.RowIndex].Cells["计算式"].Value;
                var em = dgv_data.Rows[item.RowIndex].Cells["model"].Value as WeakCurrentModel;
                if (rowobj == null || string.IsNullOrEmpty(rowobj.ToString().Trim()) || em == null) continue;
                object[] v = StaticHelper.BinaryDeserialize(em.location) as object[];
                rowlineandindexvalues.Add(item.RowIndex, new object[3] { v == null ? null : v[0], rowobj.ToString(), null });
            }
            Frm_ReplaceTemplate frm_ReplaceTemplate = new Frm_ReplaceTemplate(tx_Height.Text.Trim(), tx_PreData.Text.Trim(), this.electmodes, rowlineandindexvalues);
            if (frm_ReplaceTemplate.ShowDialog() != DialogResult.OK) return;
            foreach (var item in frm_ReplaceTemplate.rowlineandindexvalues)
            {
                var rowCell = dgv_data.Rows[item.Key];
                rowCell.Cells["计算式"].Value = item.Value[1];
                var em = rowCell.Cells["model"].Value as WeakCurrentModel;
                if (em == null) continue;
                object[] objs = StaticHelper.BinaryDeserialize(em.location) as object[] ?? new object[3];
                objs[0] = item.Value[0];
                em.location = StaticHelper.BinarySerialize(objs);
                em.ExtCalc = item.Value[1] == null ? null : item.Value[1].ToString();
                if (item.Value[2] != null) em.type = item.Value[2].ToString();
            }
            bt_Save.BackColor = Color.Red;
        }

        private void 替换计算式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unsaved data is offered for saving first. The selected rows go to Frm_Replace with
            // their basic model ID, order ID and model; ReplaceAction writes the results back.
            foreach (Form f in OwnedForms)
            {
                if (f.Name == "Frm_Replace")
                {
                    f.Focus();
                    return;
                }
            }
            if (bt_Save.BackColor == Color.Red)
            {
                switch (NoticeBox.ShowBox("关闭提醒", "您有数据没有保存，是否保存后关闭?", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Yes:
                        bt_Save.PerformClick();
                        break;
                    case DialogResult.Cancel:
                        return;
                }
            }
            DataTable result = dgv_data.DataSource as DataTable;
            if (result == null) return;
            DataTable nResult = result.Clone();
            foreach (var index in dgv_data.SelectedCells.Cast<DataGridViewCell>().Select(predicate => predicate.RowIndex).Distinct())
                nResult.Rows.Add(result.Rows[index].ItemArray);
            nResult.Columns.Add("ProjectID");
            nResult.Columns.Add("OrderID");
            nResult.Columns.Add("obj", typeof(object[]));
            foreach (DataRow row in nResult.Rows)
            {
                var model = row["model"] as WeakCurrentModel;
                if (model == null)
                {
                    NoticeBox.ShowBox("该行没有数据！");
                    return;
                }
                row["ProjectID"] = (thisnode.Tag as WeakCurrentBasicModel).ID;
                row["OrderID"] = model.OrderID;
                row["obj"] = new object[] { typeof(WeakCurrentModel), model };
            }
            Frm_Replace replace = new Frm_Replace(nResult.DefaultView);
            replace.Owner = this;
            replace.action = ReplaceAction;
            replace.Show();
        }
        #endregion

        #region CAD

        private void button5_Click(object sender, EventArgs e)
        {
            // 视口: shows or hides the drawing's viewport, as F5 does.
            DBFunction.func_SendCommand("DD", true, true);
        }

        private ToolTip tx_SearchToolTip;
        private void tx_Search_MouseHover(object sender, EventArgs e)
        {
            // A search text wider than the box (about 5 pixels a character) is shown as a tooltip.
            if (tx_Search.Text.Trim().Length > 0 && tx_Search.Text.Length * 5 > tx_Search.Width)
            {
                if (tx_SearchToolTip == null) tx_SearchToolTip = new ToolTip();
                var tip = tx_SearchToolTip;
                tip.AutoPopDelay = 5000;
                tip.InitialDelay = 1000;
                tip.ReshowDelay = 500;
                tip.ShowAlways = true;
                tip.SetToolTip(tx_Search, tx_Search.Text);
            }
        }

        /// <summary>
        /// 全图查询
        /// </summary>
        /// <param name="text">The text looked for, in like mode, in the drawing's texts.</param>
        private void Search(string text)
        {
            // Each text or multiline text found becomes a row (text, "X,Y", entity) of dgv_Result
            // and is selected in the drawing; nothing found gives one "查询结果为空" row.
            List<AcadEntity> _result = DBFunction.func_FindText(text.Trim(), DBMatchMode.ModeLike);
            DataTable temp_table = new DataTable();
            temp_table.Columns.Add("查找结果");
            temp_table.Columns.Add("位置");
            temp_table.Columns.Add("DBResult", typeof(object));
            List<string> handles = new List<string>();
            foreach (var entity in _result ?? new List<AcadEntity>())
            {
                double[] point;
                DataRow row = temp_table.NewRow();
                if (entity is AcadText)
                {
                    point = (entity as AcadText).InsertionPoint as double[];
                    row[0] = (entity as AcadText).TextString;
                }
                else if (entity is AcadMText)
                {
                    point = (entity as AcadMText).InsertionPoint as double[];
                    row[0] = (entity as AcadMText).TextString;
                }
                else continue;
                row[1] = string.Format("{0},{1}", point[0].ToString("0.00"), point[1].ToString("0.00"));
                row[2] = entity;
                temp_table.Rows.Add(row);
                handles.Add(entity.Handle);
            }
            if (handles.Count > 0)
            {
                DBFunction.func_Location(handles);
                temp_table.Columns[0].ColumnName = string.Format("查找结果({0})", handles.Count);
            }
            else
            {
                DataRow row = temp_table.NewRow();
                row[0] = "查询结果为空";
                temp_table.Rows.Add(row);
            }
            dgv_Result.DataSource = temp_table;
            dgv_Result.Columns["DBResult"].Visible = false;
            SetForegroundWindow(Handle);
        }

        private void GetStartPoint(object obj)
        {
            // Called from the CAD command thread; the picked start point is stored on the selected
            // basic model on the UI thread.
            BeginInvoke(new Action<object>(GetStartPointMethod), obj);
        }

        private void GetStartPointMethod(object obj)
        {
            var searchobject = obj as SearchObject;
            var basic = thisnode == null ? null : thisnode.Tag as WeakCurrentBasicModel;
            if (searchobject == null || basic == null) return;
            btn_SetStartEnt.BackColor = Color_Exitst;
            basic.startpoint = StaticHelper.BinarySerialize(searchobject);
            thisnode.ImageKey = "file2.png";
            bt_Save.BackColor = Color.Red;
            dgv_data.ClearSelection();
            if (dgv_data.Rows.Count > 0 && dgv_data.ColumnCount > 1) dgv_data.Rows[0].Cells[1].Selected = true;
            dgv_data.Focus();
        }

        private void GetLoopName(object obj)
        {
            BeginInvoke(new GetLoopNameDelegate(GetLoopNameMethod), obj);
        }

        private void GetLoopNameMethod(object obj)
        {
            // The texts read from the drawing are written one a row from the selected row down; in
            // the 名称 column each gets a new row. The cable sums that GetSum makes of them follow
            // in the rows after, name in 名称 and length in 计算式.
            List<string> mess = obj as List<string>;
            var tbl = dgv_data.DataSource as DataTable;
            if (mess == null || mess.Count == 0 || tbl == null || dgv_data.SelectedCells.Count == 0) return;
            int rowindex = dgv_data.SelectedCells[0].RowIndex;
            int columnindex = dgv_data.SelectedCells[0].ColumnIndex;
            var basic = thisnode.Tag as WeakCurrentBasicModel;
            int indexs = rowindex - 1;
            for (int i = 0; i < mess.Count; i++)
            {
                indexs = rowindex + i;
                DataRow row;
                if (columnindex == 1)
                {
                    row = tbl.NewRow();
                    tbl.Rows.InsertAt(row, indexs);
                }
                else
                {
                    while (indexs >= tbl.Rows.Count) tbl.Rows.Add(tbl.NewRow());
                    row = tbl.Rows[indexs];
                }
                row[columnindex] = mess[i];
                if (row["model"] == DBNull.Value) row["model"] = new WeakCurrentModel() { ID = Guid.NewGuid().ToString(), TextureID = basic.TextureID, basicid = basic.ID };
                if (columnindex == 1) MatchCableHead(row, indexs + 1);
            }
            foreach (var sigle in GetSum(mess.ToArray(), new Regex(@"\d+(\.\d+)?")).OrderBy(predicate => predicate[0]))
            {
                indexs++;
                if (indexs >= tbl.Rows.Count) tbl.Rows.Add(tbl.NewRow());
                DataRow row = tbl.Rows[indexs];
                row["名称"] = sigle[0];
                row["计算式"] = sigle[1];
                if (row["model"] == DBNull.Value) row["model"] = new WeakCurrentModel() { ID = Guid.NewGuid().ToString(), TextureID = basic.TextureID, basicid = basic.ID };
            }
            bt_Save.BackColor = Color.Red;
        }

        /// <summary>
        /// 定位到选中的数据
        /// </summary>
        public void ToLocationByViewModel()
        {
            // Without a model to show, the grid gets the focus. A WeakCurrentModel selects its
            // system and basic model's node and then its row; a LampsModel ("systemID.textureID")
            // selects its system and texture node and is located in the lamp panel.
            if (SelectedModel == null)
            {
                dgv_data.Focus();
                return;
            }
            string systemid, textureid = null, basicid = null;
            if (SelectedModel is WeakCurrentModel)
            {
                systemid = (SelectedModel as WeakCurrentModel).SystemID;
                basicid = (SelectedModel as WeakCurrentModel).basicid;
            }
            else
            {
                var ids = ((SelectedModel as LampsModel).SystemID ?? string.Empty).Split('.');
                systemid = ids[0];
                if (ids.Length > 1) textureid = ids[1];
            }
            ToLocationBySystemID(systemid);
            foreach (TreeNode parent in tree_Texture.Nodes)
            {
                foreach (TreeNode node in parent.Nodes)
                {
                    var basic = node.Tag as WeakCurrentBasicModel;
                    if (basic == null || (basic.ID != basicid && basic.TextureID != textureid)) continue;
                    tree_Texture.CollapseAll();
                    parent.Expand();
                    tree_Texture_NodeMouseClick(tree_Texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                    if (SelectedModel is LampsModel)
                    {
                        foreach (var kv in lampfrms) if (kv.Value.Visible) kv.Value.GoToLocation(SelectedModel as LampsModel);
                        return;
                    }
                    foreach (DataGridViewRow row in dgv_data.Rows)
                    {
                        var model = row.Cells["model"].Value as WeakCurrentModel;
                        if (model == null || model.ID != (SelectedModel as WeakCurrentModel).ID) continue;
                        dgv_data.ClearSelection();
                        dgv_data.FirstDisplayedScrollingRowIndex = row.Index < 10 ? 0 : row.Index - 5;
                        row.Selected = true;
                        return;
                    }
                    return;
                }
            }
        }
        #endregion
    }
}
