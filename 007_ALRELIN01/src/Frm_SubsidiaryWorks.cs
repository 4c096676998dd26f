/*
 * Loads building-services items into check-box trees and turns the ticked nodes into lists of item
 * IDs for quantity calculation. Each tree's AfterCheck handler spreads the check state through the
 * tree, collects the Name keys of checked nodes with GetAllSelectedKeys, and matches them against
 * one of the in-memory item lists. The handler then stores the section title and the matched IDs
 * in the Tag of that section's load button. bt_LoadData reads that Tag and hosts a Frm_SetRule in
 * the split container's second panel. The grids' double-click handlers send the selected rows'
 * systemid and waterid values through the messenger, and SetToolStripStatusLabelText sums computed
 * cells for the status bar.
 */
using Calculator;
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SubsidiaryWorks : Form
    {
        string sqlitefilepath;
        GroupBox gb_SystemAndProject;
        TreeView tree_systemandproject;
        TabControl tabControl1;
        TabPage 给排水;
        GroupBox groupBox1;
        TabPage 通风排烟;
        TabPage 桥架;
        TabPage 外墙保温;
        TabPage 电气;
        TabPage 弱电智能化;
        TabPage 灯具;
        TreeView tree_watertextureandspecification;
        GroupBox groupBox4;
        TreeView tree_windtextureandspecification;
        GroupBox groupBox8;
        TreeView tree_bridgetextureandspecification;
        GroupBox groupBox11;
        TreeView tree_ExteriorWalltexture;
        GroupBox groupBox9;
        TreeView tree_ElectricalKeyword;
        StatusStrip statusStrip1;
        ToolStripStatusLabel toolStripStatusLabel1;
        PictureBox pictureBox1;
        PictureBox pictureBox2;
        GroupBox groupBox3;
        TreeView tree_waterposition;
        Panel panel6;
        Button bt_Refresh;
        Panel pl_Water;
        SplitContainer splitContainer_LoadData_Water;
        Button bt_LoadData_Water;
        SplitContainer splitContainer_LoadData_Wind;
        Button bt_LoadData_Wind;
        Panel pl_Wind;
        SplitContainer splitContainer_LoadData_Bridge;
        Button bt_LoadData_Bridge;
        Panel pl_Bridge;
        SplitContainer splitContainer_LoadData_Electrical;
        Button bt_LoadData_Electrical;
        Panel pl_Electrical;
        /// <summary>
        /// Lookup list for texture records. InitBridgeUI and InitWindUI use it to turn an item's
        /// TextureID into a texture name, a group key (textureType) and a sort order (typeorderid).
        /// </summary>
        List<TextureModel> alltexturelist = new List<TextureModel>();
        /// <summary>
        /// Lookup list for specification records. It is matched by ID in InitBridgeUI and by
        /// TextureID plus name in InitWindUI.
        /// </summary>
        List<SpecificationsModel> allspecificationslist = new List<SpecificationsModel>();
        /// <summary>
        /// 消息传递对象
        /// </summary>
        private readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();
        #region 给排水
        /// <summary>
        /// Items that tree_watertexturespecification_AfterCheck and tree_waterposition_AfterCheck
        /// match by SpecificationsID. Their name text also builds the position tree.
        /// </summary>
        List<WaterModel> allwaterlist = new List<WaterModel>();
        #endregion
        #region 通风
        /// <summary>
        /// Items that the wind AfterCheck handler matches by exact SpecificationsID.
        /// </summary>
        List<WaterModel> allwindlist = new List<WaterModel>();
        #endregion
        #region 桥架
        /// <summary>
        /// Items that both build the bridge tree in InitBridgeUI and are matched by the bridge
        /// AfterCheck handler.
        /// </summary>
        List<WaterModel> allbridgelist = new List<WaterModel>();

        /// <summary>
        /// 桥架
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_bridgetexturespecification_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // The checked node's new state is pushed down to its descendants, and its ancestors
            // are then updated, before any keys are read. The collected keys therefore already
            // include every node the click affected.
            StaticHelper.AllChildNodesCheckedState(e.Node, e.Node.Checked, tree_bridgetexturespecification_AfterCheck);
            StaticHelper.AllParentNodesCheckedState(e.Node, tree_bridgetexturespecification_AfterCheck);

            // allselectednodekeys holds every checked key in the tree: type, texture and
            // specification nodes alike. specificationids receives the IDs of the matched items.
            List<string> specificationids = new List<string>(),
                allselectednodekeys = new List<string>();
            foreach (TreeNode node in tree_bridgetextureandspecification.Nodes)
                foreach (var item in GetAllSelectedKeys(node)) allselectednodekeys.Add(item);

            // Each checked key selects the items whose SpecificationsID equals it. Type and
            // texture keys equal no SpecificationsID, so only checked specification nodes yield
            // items. An item's ID is added once for each time its specification key appears among
            // the checked keys.
            foreach (TreeNode node in tree_bridgetextureandspecification.Nodes)
                foreach (var specificationid in GetAllSelectedKeys(node))
                    foreach (var allwatermodel in allbridgelist.Where(predicate => predicate.SpecificationsID == specificationid))
                        if (allselectednodekeys.Exists(predicate => allwatermodel.SpecificationsID.Contains(predicate))) specificationids.Add(allwatermodel.ID);

            // The first panel holds the load button. Opening it lets the user send the new
            // selection, and the Tag below is what bt_LoadData reads.
            splitContainer_LoadData_Bridge.Panel1Collapsed = false;
            bt_LoadData_Bridge.Tag = Tuple.Create(splitContainer_LoadData_Bridge, "桥架", specificationids.ToArray());
        }

        /// <summary>
        /// Builds a three-level tree: textureType group, then texture, then specification. It uses
        /// only textures and specifications that some bridge item refers to. Node Name and Tag are
        /// record IDs (the group key for top nodes), which is what GetAllSelectedKeys returns to
        /// the bridge AfterCheck handler.
        /// </summary>
        void InitBridgeUI()
        {
            List<TextureModel> list_textures = new List<TextureModel>();
            List<SpecificationsModel> list_specifications = new List<SpecificationsModel>();
            // One texture and one specification entry is gathered per item, so repeats are common.
            // The ContainsKey checks below drop them when the nodes are added.
            foreach (var allbridgemodel in allbridgelist)
            {
                TextureModel texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == allbridgemodel.TextureID);
                list_textures.Add(texturemodel);
                SpecificationsModel specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.ID == allbridgemodel.SpecificationsID);
                list_specifications.Add(specificationsmodel);
            }

            tree_bridgetextureandspecification.Nodes.Clear();
            // Sorting by typeorderid before grouping fixes the order of the groups. GroupBy keeps
            // groups in the order their first element appears.
            var group = list_textures.OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType);
            foreach (var item in group)
            {
                TreeNode fathernode = new TreeNode();
                fathernode.Name = fathernode.Text = item.Key;
                fathernode.Tag = item.Key;
                tree_bridgetextureandspecification.Nodes.Add(fathernode);

                foreach (var texturemodel in item)
                {
                    // Texture nodes are keyed by ID. A texture used by several items therefore
                    // gets one node.
                    if (fathernode.Nodes.ContainsKey(texturemodel.ID)) continue;
                    TreeNode treenode = new TreeNode();
                    treenode.Name = texturemodel.ID;
                    treenode.Text = texturemodel.name;
                    treenode.Tag = texturemodel.ID;
                    fathernode.Nodes.Add(treenode);

                    // Attaches every gathered specification whose TextureID is this texture.
                    // Specification IDs that repeat are skipped by the key check.
                    foreach (SpecificationsModel specificationsmodel in list_specifications.Where(predicate => predicate.TextureID == texturemodel.ID))
                    {
                        if (treenode.Nodes.ContainsKey(specificationsmodel.ID)) continue;
                        TreeNode treenode_specification = new TreeNode();
                        treenode_specification.Name = specificationsmodel.ID;
                        treenode_specification.Text = specificationsmodel.name;
                        treenode_specification.Tag = specificationsmodel.ID;
                        treenode.Nodes.Add(treenode_specification);
                    }
                }
            }
            tree_bridgetextureandspecification.ExpandAll();
        }
        #endregion
        #region 强电
        /// <summary>
        /// Values are single bits. SelectMutexNode compares a node's integer Tag with Project (1)
        /// and Texture (2).
        /// </summary>
        private enum oprationenum
        {
            Unknow = 0,
            Project = 1,
            Texture = 2,
            Specification = 4,
            Position = 8,
            Power_Distribution_Box = 16,
            Keyword = 32,
        }
        /// <summary>
        /// Items matched by ExtName in tree_ElectricalKeyword_AfterCheck.
        /// </summary>
        List<ElectricalModel> allelectricallist = new List<ElectricalModel>();
        #endregion
        #region 通用
        IContainer components = null;
        public Frm_SubsidiaryWorks()
        {
            InitializeComponent();
            // The database path is read once at construction. Later changes to
            // SqliteHelper.Instance.path do not reach this field.
            sqlitefilepath = SqliteHelper.Instance.path;
            StaticHelper.Translationaction(this);
        }
        private void Frm_SubsidiaryWorks_Load(object sender, EventArgs e)
        {
            // The system/project tree is filled and its root nodes expanded before the AgainLoad
            // subscription is made. bt_Refresh_Click repeats the first two steps but not the
            // subscription, so the form subscribes only once.
            InitSystemAndProject();
            foreach (var node in tree_systemandproject.Nodes) (node as TreeNode).Expand();
            SqliteHelper.Instance.AgainLoad += Instance_AgainLoad;
        }
        /// <summary>
        /// 初始化项目和系统列表
        /// </summary>
        private void InitSystemAndProject()
        {
            // Three levels keyed by ID: system type, system, project. The texture and
            // specification lists are read again, so a refresh also picks up library changes.
            alltexturelist = BllInstance.Texturebll.GetSet();
            allspecificationslist = BllInstance.Specificationsbll.GetSet();
            List<SystemModel> systemlist = BllInstance.Systembll.GetSet();
            List<ProjectModel> projectlist = BllInstance.Projectbll.GetSet();
            tree_systemandproject.Nodes.Clear();
            foreach (var systemgroup in systemlist.OrderBy(predicate => predicate.systemtypeorderid).GroupBy(predicate => predicate.systemtype))
                foreach (var systemmodel in systemgroup.OrderBy(predicate => predicate.orderID))
                    foreach (var projectmodel in projectlist.Where(predicate => predicate.SystemID == systemmodel.ID))
                    {
                        if (!tree_systemandproject.Nodes.ContainsKey(systemgroup.Key)) tree_systemandproject.Nodes.Add(systemgroup.Key, systemgroup.Key);
                        TreeNode typenode = tree_systemandproject.Nodes[systemgroup.Key];
                        if (!typenode.Nodes.ContainsKey(systemmodel.ID)) typenode.Nodes.Add(systemmodel.ID, systemmodel.name);
                        typenode.Nodes[systemmodel.ID].Nodes.Add(projectmodel.ID, projectmodel.name);
                    }
        }
        /// <summary>
        /// 系统与项目勾选后，按系统类型读取所选项目的数据并重建各选项卡的树
        /// </summary>
        private void tree_systemandproject_AfterCheck(object sender, TreeViewEventArgs e)
        {
            StaticHelper.AllChildNodesCheckedState(e.Node, e.Node.Checked, tree_systemandproject_AfterCheck);
            StaticHelper.AllParentNodesCheckedState(e.Node, tree_systemandproject_AfterCheck);

            // Project nodes sit on the third level; their keys are grouped by the root's text,
            // which is the system type.
            Dictionary<string, List<string>> projectids = new Dictionary<string, List<string>>();
            foreach (TreeNode typenode in tree_systemandproject.Nodes)
            {
                projectids[typenode.Text] = new List<string>();
                foreach (TreeNode systemnode in typenode.Nodes)
                    foreach (TreeNode projectnode in systemnode.Nodes)
                        if (projectnode.Checked) projectids[typenode.Text].Add(projectnode.Name);
            }
            allwaterlist = GetWaterList(projectids, "给排水");
            allwindlist = GetWaterList(projectids, "通风排烟");
            allbridgelist = GetWaterList(projectids, "桥架");
            allelectricallist = projectids.ContainsKey("电气") && projectids["电气"].Count > 0 ? BllInstance.Electricalbll.GetSetByProjectIDs(projectids["电气"].ToArray()) : new List<ElectricalModel>();

            InitWaterUI();
            InitWindUI();
            InitBridgeUI();
            InitElectricalUI();
        }
        /// <summary>
        /// 读取指定系统类型中所选项目的数据
        /// </summary>
        List<WaterModel> GetWaterList(Dictionary<string, List<string>> projectids, string systemtype)
        {
            List<string> ids = new List<string>();
            if (projectids.ContainsKey(systemtype))
                foreach (var projectid in projectids[systemtype]) ids.AddRange(BllInstance.Waterbll.GetIDsByProjectID(projectid));
            return ids.Count == 0 ? new List<WaterModel>() : BllInstance.Waterbll.GetSetByIDs(ids.ToArray());
        }
        /// <summary>
        /// 给排水的材质与规格树：材质类型、材质、规格三级，节点键为记录ID
        /// </summary>
        void InitWaterUI()
        {
            tree_watertextureandspecification.AfterCheck -= tree_watertexturespecification_AfterCheck;
            tree_watertextureandspecification.Nodes.Clear();
            tree_waterposition.Nodes.Clear();
            foreach (var group in allwaterlist.Select(predicate => alltexturelist.FirstOrDefault(texture => texture.ID == predicate.TextureID)).Where(predicate => predicate != null).OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                TreeNode fathernode = tree_watertextureandspecification.Nodes.Add(group.Key, group.Key);
                foreach (var texturemodel in group)
                {
                    if (fathernode.Nodes.ContainsKey(texturemodel.ID)) continue;
                    TreeNode texturenode = fathernode.Nodes.Add(texturemodel.ID, texturemodel.name);
                    foreach (var watermodel in allwaterlist.Where(predicate => predicate.TextureID == texturemodel.ID))
                        if (!texturenode.Nodes.ContainsKey(watermodel.SpecificationsID))
                            texturenode.Nodes.Add(watermodel.SpecificationsID, watermodel.SpecificationsName);
                }
            }
            tree_watertextureandspecification.ExpandAll();
            tree_watertextureandspecification.AfterCheck += tree_watertexturespecification_AfterCheck;
        }
        /// <summary>
        /// 强电关键字树：类型下列出名称（ExtName），节点键为名称
        /// </summary>
        void InitElectricalUI()
        {
            tree_ElectricalKeyword.AfterCheck -= tree_ElectricalKeyword_AfterCheck;
            tree_ElectricalKeyword.Nodes.Clear();
            foreach (var group in allelectricallist.Where(predicate => !string.IsNullOrEmpty(predicate.ExtName)).GroupBy(predicate => predicate.type ?? string.Empty))
            {
                TreeNode fathernode = tree_ElectricalKeyword.Nodes.Add(group.Key, group.Key);
                foreach (var extname in group.Select(predicate => predicate.ExtName).Distinct())
                    fathernode.Nodes.Add(extname, extname);
            }
            tree_ElectricalKeyword.ExpandAll();
            tree_ElectricalKeyword.AfterCheck += tree_ElectricalKeyword_AfterCheck;
        }
        /// <summary>
        /// 打开的文件改变后，本窗体的数据属于原文件，禁止继续操作
        /// </summary>
        private void Instance_AgainLoad()
        {
            bool same = SqliteHelper.Instance.path == sqlitefilepath;
            gb_SystemAndProject.Enabled = tabControl1.Enabled = same;
            toolStripStatusLabel1.Text = same ? string.Empty : "当前选中的文件发生改变，请关闭窗体后重新打开！";
        }
        /// <summary>
        /// 规则表选中单元格的统计结果显示在状态栏
        /// </summary>
        private void frm_rule_SumChange(string sumstr)
        {
            toolStripStatusLabel1.Text = sumstr;
        }
        /// <summary>
        /// 切换选项卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage tab = tabControl1.SelectedTab;
            if (tab == null) return;
            //解决因为之前选择的节点是材质所以对应的数据明细界面会隐藏eleid，waterid，systemid，projectid，textureid，specificationsid等字段信息，
            foreach (Control control in tab.Controls)
                if (control is DataGridView)
                {
                    DataGridView dgv = control as DataGridView;
                    DataView dataview = dgv.DataSource as DataView; if (dataview == null)
                        continue;
                    DataTable table = dataview.Table;
                    // A column in this list is hidden only if the grid has it. A missing name is
                    // ignored rather than throwing.
                    string[] names = new string[] { "eleid", "waterid", "systemid", "projectid", "textureid", "specificationsid" };
                    for (int i = 0; i < names.Length; i++)
                    {
                        string item = names[i];
                        if (dgv.Columns.Contains(item))
                            dgv.Columns[item].Visible = false;
                    }
                }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_Refresh_Click(object sender, EventArgs e)
        {
            InitSystemAndProject();
            foreach (var node in tree_systemandproject.Nodes)
            {
                (node as TreeNode).Expand();
            }
        }
        /// <summary>
        /// 点击添加至体积计算按钮触发的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_LoadData(object sender, EventArgs e)
        {
            // The button's Tag must already hold the tuple set by that section's AfterCheck
            // handler. The tuple carries the split container, the title passed to Frm_SetRule, and
            // the item IDs.
            Button btn = sender as Button;
            Tuple<SplitContainer, string, string[]> tuple = btn.Tag as Tuple<SplitContainer, string, string[]>;
            SplitContainer splitcontainer = tuple.Item1;
            string title = tuple.Item2;
            string[] datas = tuple.Item3;
            // The first control in Panel2 must be a Panel. Its contents are replaced, so each
            // click discards the previous rule view and builds a new one from the current
            // selection.
            Panel pl = splitcontainer.Panel2.Controls[0] as Panel;
            foreach (Control oldcontrol in pl.Controls.Cast<Control>().ToArray()) oldcontrol.Dispose();
            pl.Controls.Clear();
            Frm_SetRule frm_rule = new Frm_SetRule(title, datas);
            frm_rule.SumChange += frm_rule_SumChange;
            pl.Controls.Add(frm_rule);
            frm_rule.Dock = DockStyle.Fill;
            // Collapsing Panel1 hides the load button until the next AfterCheck in the same tree
            // opens it again.
            splitcontainer.Panel1Collapsed = true;
        }
        /// <summary>
        /// 获取选中的所有节点的键值
        /// </summary>
        /// <param name="treenode"></param>
        /// <returns></returns>
        List<string> GetAllSelectedKeys(TreeNode treenode)
        {
            // Post-order walk: descendants' keys come before the node's own. For example, an
            // unchecked group holding a checked texture A with a checked specification S returns
            // [S, A]. The result is never null, and an unchecked leaf yields an empty list.
            List<string> keys = new List<string>();
            foreach (TreeNode item in treenode.Nodes)
            {
                List<string> lis = GetAllSelectedKeys(item);
                if (lis != null) keys.AddRange(lis);
            }
            if (treenode.Checked) keys.Add(treenode.Name);
            return keys;
        }
        /// <summary>
        /// 根据节点键获取节点名称
        /// </summary>
        /// <param name="treenodename"></param>
        /// <returns></returns>
        string GetRootTextByTreeNodeName(string treenodename)
        {
            TreeView treeview = tree_systemandproject;
            // Searches the whole tree by node Name. Exactly one match is required; zero or several
            // matches throw KeyNotFoundException.
            TreeNode[] treenodes = treeview.Nodes.Find(treenodename, true);
            if (treenodes == null || treenodes.Length != 1) throw new KeyNotFoundException();
            TreeNode treenode = treenodes.FirstOrDefault();
            TreeNode ParantNode = treenode.Parent;
            // Recursion climbs one parent per call until it reaches a root node, then returns that
            // root's Text.
            if (ParantNode == null) return treenode.Text;
            else return GetRootTextByTreeNodeName(ParantNode.Name);
        }
        /// <summary>
        /// 更改ToolStripStatusLabel显示的文本
        /// </summary>
        /// <param name="datagridviewcells"></param>
        void SetToolStripStatusLabelText(DataGridViewSelectedCellCollection datagridviewcells)
        {
            // An empty or null selection clears the label instead of showing zeros.
            if (datagridviewcells == null || datagridviewcells.Count == 0)
            {
                toolStripStatusLabel1.Text = string.Empty; return;
            }
            float sum = 0;
            int number = 0;
            foreach (var item in datagridviewcells)
            {
                DataGridViewCell cell = item as DataGridViewCell;
                // Only cells in the "计算式" and "总量" columns take part. All other selected cells are
                // ignored.
                if (cell.DataGridView.Columns[cell.ColumnIndex].Name != "计算式" && cell.DataGridView.Columns[cell.ColumnIndex].Name != "总量")
                    continue;
                object cellv = cell.Value;
                if (cellv == null) continue;
                bool dataerror = false;
                string calcstr2 = Calculator.Calculator.GetCalc(cellv.ToString(), ref dataerror);
                // A cell counts only when GetCalc sets the flag and its result text is not "true".
                // For example, two counted results 3 and 5 give a sum of 8, an average of 4 and a
                // count of 2.
                if (!dataerror || calcstr2.Equals("true", StringComparison.CurrentCultureIgnoreCase)) continue;
                sum += float.Parse(calcstr2);
                number++;
            }
            // When no cell counts, the divisor becomes 1, so the label shows 0 for both the sum
            // and the average instead of NaN.
            toolStripStatusLabel1.Text = string.Format("合计：{0},平均值:{1},有效数据:{2}条", sum, sum / (number == 0 ? 1 : number), number);
        }
        /// <summary>
        /// 更新数据模型，并刷新数据的前景色
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="actiondics"></param>
        /// <param name="idname"></param>
        void RefreshDataAndColor(DataGridView dgv, Dictionary<string, string> actiondics, string idname)
        {
            // The grid must be bound to a DataView. Rows are edited in its underlying DataTable,
            // so the grid shows the new values through the binding.
            DataTable datatable = (dgv.DataSource as DataView).Table;
            bool datacalcerror = false;
            List<string> onIds = new List<string>();
            foreach (var actiondic in actiondics)
            {
                // Each dictionary key is an ID looked up in the idname column. The value is the
                // new formula, which is written to "计算式" and evaluated into "总量".
                DataRow row = datatable.AsEnumerable().FirstOrDefault(predicate => predicate[idname].ToString() == actiondic.Key);
                row["计算式"] = actiondic.Value;
                string totalcalc = Calculator.Calculator.GetCalc(actiondic.Value, ref datacalcerror);
                row["总量"] = totalcalc;
                // Only rows whose iscalc flag flips are remembered. Rows whose flag stays the same
                // keep their current background colour.
                bool unchanged = (bool)row["iscalc"] == datacalcerror;
                if (!unchanged) onIds.Add(row[idname].ToString());
                row["iscalc"] = datacalcerror;
            }
            foreach (DataGridViewRow dataGridViewRow in dgv.Rows)
            {
                string treetexturespecificationid = dataGridViewRow.Cells[idname].Value.ToString();
                bool have = onIds.Contains(treetexturespecificationid);
                // Rows whose flag flipped turn white when iscalc is now true and red when it is
                // false.
                if (have) dataGridViewRow.DefaultCellStyle.BackColor = ((bool)dataGridViewRow.Cells["iscalc"].Value) ? Color.White : Color.Red;
            }
        }
        /// <summary>
        /// 将文本转化为图片
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="rect"></param>
        /// <param name="fontcolor"></param>
        /// <param name="backColor"></param>
        /// <returns></returns>
        Bitmap TextToBitmap(String text, Font font, Rectangle rect, Color fontcolor, Color backColor)
        {
            StringFormat format = new StringFormat(StringFormatFlags.NoClip);
            Bitmap bmp;
            Graphics g;
            // With an empty rectangle, the text is measured on a 1×1 scratch bitmap and the canvas
            // is sized to fit. For example, a measured 52.3×14.6 becomes a 53×15 bitmap after
            // adding 1 and truncating.
            if (rect == Rectangle.Empty)
            {
                bmp = new Bitmap(1, 1);
                g = Graphics.FromImage(bmp);
                var size = g.MeasureString(text, font, PointF.Empty, format);
                int width = (int)(size.Width + 1f);
                int height = (int)(size.Height + 1f);
                rect = new Rectangle(0, 0, width, height);
                bmp.Dispose();
                bmp = new Bitmap(width, height);
            }
            else
            {
                bmp = new Bitmap(rect.Width, rect.Height);
            }
            // The returned bitmap belongs to the caller. Text is always drawn in black on the
            // given background.
            g = Graphics.FromImage(bmp);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.FillRectangle(new SolidBrush(backColor), rect);
            g.DrawString(text, font, Brushes.Black, rect, format);
            return bmp;
        }
        /// <summary>
        /// 根据选择的节点操作树信息，给排水中选择的树节点与 给排水中选择的树节点下方对应的相关主体定位材质的树节点互斥，只能选取一个
        /// </summary>
        /// <param name="treeNode"></param>
        void SelectMutexNode(TreeNode treeNode)
        {
            List<string> keys = new List<string>();
            // Node Tags must be boxed ints, or the casts throw. For a project node, the kept keys
            // are the children of its first child node.
            if ((int)treeNode.Tag == (int)oprationenum.Project)
            {
                foreach (TreeNode item in treeNode.Nodes[0].Nodes) keys.Add(item.Name);//加入子元素节点
            }
            else if ((int)treeNode.Tag == (int)oprationenum.Texture)
            {
                keys.Add(treeNode.Name);
                foreach (TreeNode item in treeNode.Nodes) keys.Add(item.Name);//加入子元素节点
            }
            else if ((int)treeNode.Tag == 3)
            {
                keys.Add(treeNode.Parent.Name);
                foreach (TreeNode item in treeNode.Parent.Nodes) keys.Add(item.Name);//加入子元素节点
            }

            // Walks every third-level node. Each node whose Name is not a kept key is unchecked,
            // together with its parent and root. So any unkept node also clears the checks on its
            // ancestors, even when kept siblings are still checked.
            foreach (TreeNode col_rootnode in tree_systemandproject.Nodes)
                foreach (TreeNode row_rootnode in col_rootnode.Nodes)
                    foreach (TreeNode treenode in row_rootnode.Nodes)
                        if (!keys.Contains(treenode.Name)) { col_rootnode.Checked = false; row_rootnode.Checked = false; treenode.Checked = false; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void tree_ElectricalKeyword_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Check state is spread through the keyword tree first, so the key lists below reflect
            // the whole click.
            StaticHelper.AllChildNodesCheckedState(e.Node, e.Node.Checked, tree_ElectricalKeyword_AfterCheck);
            StaticHelper.AllParentNodesCheckedState(e.Node, tree_ElectricalKeyword_AfterCheck);

            List<string> keys = new List<string>();
            List<string> keys2 = new List<string>();
            foreach (TreeNode item in tree_ElectricalKeyword.Nodes)
                foreach (var name in GetAllSelectedKeys(item)) keys2.Add(name);
            foreach (TreeNode item in tree_ElectricalKeyword.Nodes)
            {
                // Items are picked by ExtName equal to a checked node's Name. Unlike the other
                // sections, group and keyword nodes both match, whichever Name an item's ExtName
                // carries.
                foreach (string name in GetAllSelectedKeys(item))
                    foreach (ElectricalModel allelectricalmodel in allelectricallist.Where(predicate => predicate.ExtName == name))
                        if (keys2.Exists(predicate => allelectricalmodel.ExtName.Contains(predicate))) keys.Add(allelectricalmodel.ID);
            }
            splitContainer_LoadData_Electrical.Panel1Collapsed = false;
            bt_LoadData_Electrical.Tag = Tuple.Create(splitContainer_LoadData_Electrical, "强电", keys.ToArray());
        }
        private void dgv_ExteriorWall_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row or column index of -1 means a header was double-clicked, and the handler
            // returns without sending anything.
            int rowindex = e.RowIndex, columnindex = e.ColumnIndex;
            const int no = -1;
            if (rowindex == no) return;
            if (columnindex == no) return;
            DataGridView dgv = sender as DataGridView;
            if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0) return;
            List<string> ids = new List<string>();
            // Several selected cells in one row add that row's IDs only once. systemid and waterid
            // values share one list, so the same text from either column appears once.
            foreach (var celldata in dgv.SelectedCells)
            {
                DataGridViewCell cell = celldata as DataGridViewCell;
                object systemidobj = dgv.Rows[cell.RowIndex].Cells["systemid"].Value;
                if (systemidobj != null && !ids.Contains(systemidobj.ToString())) ids.Add(systemidobj.ToString());
                object waterobj = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;
                if (waterobj != null && !ids.Contains(waterobj.ToString())) ids.Add(waterobj.ToString());
            }
            // The IDs go out under the "SumToLocation" token. Only subscribers to that token with
            // a matching message type receive them.
            messenger.Send(new Message<List<string>>(ids), "SumToLocation");
        }
        #region 给排水管道

        /// <summary>
        /// 给排水
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_watertexturespecification_AfterCheck(object sender, TreeViewEventArgs e)
        {
            StaticHelper.AllChildNodesCheckedState(e.Node, e.Node.Checked, tree_watertexturespecification_AfterCheck);
            StaticHelper.AllParentNodesCheckedState(e.Node, tree_watertexturespecification_AfterCheck);

            List<string> specificationids = new List<string>();
            // Every checked key is kept, group and texture nodes included. Only keys equal to an
            // item's SpecificationsID have any effect below.
            foreach (TreeNode node in tree_watertextureandspecification.Nodes) specificationids.AddRange(GetAllSelectedKeys(node));

            //通过包含的规格搜索并添加位置信息
            tree_waterposition.Nodes.Clear();
            tree_waterposition.Nodes.Add("全选", "全选");
            foreach (var allwatermodel in allwaterlist)
            {
                if (specificationids.Contains(allwatermodel.SpecificationsID))
                {
                    // Takes the first run of CJK Unified Ideographs in the item name. For example,
                    // "1立管2" gives "立管". Names with no such characters give an empty string and
                    // add no node.
                    Regex rgx = new Regex(@"[\u4e00-\u9fa5]+");
                    var name = rgx.Match(allwatermodel.name).Value;
                    if (!string.IsNullOrEmpty(name))
                    {
                        TreeNode treenode = new TreeNode();
                        treenode.Name = treenode.Text = name;
                        treenode.Tag = name;
                        // A position whose text contains "立管" goes under "垂直"; every other
                        // position goes under "水平". A position that already exists in its group is
                        // not added again.
                        if (name.Contains("立管"))
                        {
                            if (!tree_waterposition.Nodes[0].Nodes.ContainsKey("垂直")) tree_waterposition.Nodes[0].Nodes.Add("垂直", "垂直");
                            if (!tree_waterposition.Nodes[0].Nodes["垂直"].Nodes.ContainsKey(name)) tree_waterposition.Nodes[0].Nodes["垂直"].Nodes.Add(treenode);
                        }
                        else
                        {
                            if (!tree_waterposition.Nodes[0].Nodes.ContainsKey("水平")) tree_waterposition.Nodes[0].Nodes.Add("水平", "水平");
                            if (!tree_waterposition.Nodes[0].Nodes["水平"].Nodes.ContainsKey(name)) tree_waterposition.Nodes[0].Nodes["水平"].Nodes.Add(treenode);
                        }
                    }
                }
            }
            tree_waterposition.ExpandAll();
        }
        /// <summary>
        /// 给排水-位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_waterposition_AfterCheck(object sender, TreeViewEventArgs e)
        {
            StaticHelper.AllChildNodesCheckedState(e.Node, e.Node.Checked, tree_waterposition_AfterCheck);
            StaticHelper.AllParentNodesCheckedState(e.Node, tree_waterposition_AfterCheck);

            // allselectednodekeys gathers every checked position key, group names included.
            // specificationids receives the IDs of the matched items.
            List<string> specificationids = new List<string>(),
                allselectednodekeys = new List<string>();

            foreach (TreeNode node in tree_waterposition.Nodes)
                foreach (var item in GetAllSelectedKeys(node))
                    allselectednodekeys.Add(item);

            foreach (TreeNode node in tree_watertextureandspecification.Nodes)
                foreach (var specificationid in GetAllSelectedKeys(node))
                    foreach (var allwatermodel in allwaterlist.Where(predicate => predicate.SpecificationsID == specificationid))
                        if (allselectednodekeys.Exists(predicate => allwatermodel.name.Contains(predicate))) specificationids.Add(allwatermodel.ID);

            splitContainer_LoadData_Water.Panel1Collapsed = false;
            bt_LoadData_Water.Tag = Tuple.Create(splitContainer_LoadData_Water, "给排水", specificationids.ToArray());
        }

        private void dgv_water_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks, where an index is -1, are ignored. Otherwise this works like
            // dgv_ExteriorWall_CellDoubleClick and sends the distinct systemid and waterid values
            // of the selected rows.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv.SelectedCells != null && !(dgv.SelectedCells == null || dgv.SelectedCells.Count == 0))
                {
                    List<string> ids = new List<string>();
                    foreach (var celldata in dgv.SelectedCells)
                    {
                        DataGridViewCell cell = celldata as DataGridViewCell;
                        object systemidobj = dgv.Rows[cell.RowIndex].Cells["systemid"].Value;
                        if (systemidobj != null && !ids.Contains(systemidobj.ToString())) ids.Add(systemidobj.ToString());
                        object waterobj = dgv.Rows[cell.RowIndex].Cells["waterid"].Value;
                        if (waterobj != null && !ids.Contains(waterobj.ToString())) ids.Add(waterobj.ToString());
                    }
                    messenger.Send(new Message<List<string>>(ids), "SumToLocation");
                }
            }
        }

        private void tree_windtextureandspecification_AfterCheck(object sender, TreeViewEventArgs e)
        {
            StaticHelper.AllChildNodesCheckedState(e.Node, e.Node.Checked, tree_windtextureandspecification_AfterCheck);
            StaticHelper.AllParentNodesCheckedState(e.Node, tree_windtextureandspecification_AfterCheck);

            List<string> specificationids = new List<string>(),
                allselectednodekeys = new List<string>();
            foreach (TreeNode node in tree_windtextureandspecification.Nodes)
                foreach (var item in GetAllSelectedKeys(node)) allselectednodekeys.Add(item);

            foreach (TreeNode node in tree_windtextureandspecification.Nodes)
                foreach (var specificationid in GetAllSelectedKeys(node))
                    foreach (var allwindmodel in allwindlist.Where(predicate => predicate.SpecificationsID == specificationid))
                        if (allselectednodekeys.Exists(predicate => predicate == allwindmodel.SpecificationsID)) specificationids.Add(allwindmodel.ID);

            splitContainer_LoadData_Wind.Panel1Collapsed = false;
            bt_LoadData_Wind.Tag = Tuple.Create(splitContainer_LoadData_Wind, "通风排烟", specificationids.ToArray());
        }
        /// <summary>
        /// Builds the ventilation tree from the database rows of the projects checked in the
        /// system/project tree. Textures are kept only when their systemName equals the title and
        /// their ID appears in the rows' textureid column.
        /// </summary>
        void InitWindUI()
        {
            string title = "通风排烟";
            List<string> selectkeys = new List<string>();
            foreach (TreeNode node in tree_windtextureandspecification.Nodes)
            {
                List<string> lis = GetAllSelectedKeys(node);
                if (lis != null) selectkeys.AddRange(lis);
            }

            tree_windtextureandspecification.Nodes.Clear();
            List<string> projlist = new List<string>();
            // The project list is every checked key in the system/project tree, at any depth, and
            // it is passed unchanged to GetTableByProjectIDs.
            foreach (TreeNode item in tree_systemandproject.Nodes)
            {
                List<string> lis = GetAllSelectedKeys(item);
                if (lis != null) projlist.AddRange(lis);
            }
            DataTable datatable = BllInstance.Waterbll.GetTableByProjectIDs(projlist.ToArray());
            // The added "总量" column holds the evaluated formula. Rows whose calc value is null are
            // left without a total.
            datatable.Columns.Add("总量");
            bool datacalcerror = false;
            foreach (DataRow row in datatable.Rows)
            {
                object calcobj = row["calc"];
                if (!(calcobj == null))
                {
                    string totalcalc = Calculator.Calculator.GetCalc(calcobj.ToString(), ref datacalcerror);
                    row["总量"] = totalcalc;
                }
            }
            //列名优化
            datatable.Columns["systemname"].ColumnName = "系统名称";
            datatable.Columns["projectname"].ColumnName = "项目名称";
            datatable.Columns["texturename"].ColumnName = "材质";
            datatable.Columns["specificationname"].ColumnName = "规格";
            datatable.Columns["positionname"].ColumnName = "部位";
            datatable.Columns["calc"].ColumnName = "计算式";
            DataView dataview = datatable.DefaultView;

            // The handler is detached while nodes are cleared and added, so rebuilding the tree
            // cannot start a selection recalculation. It is attached again at the end.
            tree_windtextureandspecification.AfterCheck -= tree_windtextureandspecification_AfterCheck;
            tree_windtextureandspecification.Nodes.Clear();
            var datatablesepcefiationids = datatable.AsEnumerable().Select(row => row["textureid"]);
            // Groups follow typeorderid order. A group node is created only when at least one of
            // its textures passes both filters, so empty groups never appear.
            foreach (IGrouping<string, TextureModel> item in alltexturelist.OrderBy(predicate => predicate.typeorderid).GroupBy(predicate => predicate.textureType))
            {
                foreach (TextureModel texturemodel in item)
                {
                    if (texturemodel.systemName != title) continue;
                    if (!datatablesepcefiationids.Contains(texturemodel.ID)) continue;
                    if (!tree_windtextureandspecification.Nodes.ContainsKey(item.Key)) tree_windtextureandspecification.Nodes.Add(item.Key, item.Key);
                    if (!tree_windtextureandspecification.Nodes[item.Key].Nodes.ContainsKey(texturemodel.name))
                    {
                        TreeNode treenode_texture = new TreeNode();
                        treenode_texture.Name = texturemodel.ID;
                        treenode_texture.Text = texturemodel.name;
                        tree_windtextureandspecification.Nodes[item.Key].Nodes.Add(treenode_texture);
                        var waterspecificationrows = datatable.AsEnumerable().Where(row => row["textureid"].ToString() == texturemodel.ID);
                        foreach (DataRow waterspecificationrow in waterspecificationrows)
                        {
                            // A row's specification is found by this texture's ID together with
                            // the row's "规格" text. Rows whose text matches no specification are
                            // skipped.
                            SpecificationsModel specificationsmodel = allspecificationslist.FirstOrDefault(predicate => predicate.TextureID == texturemodel.ID && predicate.name == waterspecificationrow["规格"].ToString());
                            if (specificationsmodel == null) continue;
                            TreeNode treenode_controlcode = new TreeNode();
                            treenode_controlcode.Name = specificationsmodel.ID;
                            treenode_controlcode.Text = specificationsmodel.name;
                            // Find with searchAllChildren false looks only at this texture's
                            // direct children, so each specification ID is added once per texture.
                            TreeNode[] results = treenode_texture.Nodes.Find(treenode_controlcode.Name, false);
                            if (results == null || results.Length == 0)
                                treenode_texture.Nodes.Add(treenode_controlcode);
                        }
                    }
                }
            }
            // Re-attaching the handler here means the next user check recalculates the ventilation
            // selection from the rebuilt tree.
            tree_windtextureandspecification.AfterCheck += tree_windtextureandspecification_AfterCheck;
        }
        #endregion
    }
}
