/*
 * Shows takeoff rows per discipline in grids, narrows them with checkbox trees and lookup boxes,
 * and rewrites their quantity formulas. The shared state is conditiondics. Tree handlers on each
 * tab store the checked keys there, per system type and criterion, and the row-filter builders
 * read them back, returning early while an entry is still missing. This part builds the
 * system/project tree on load, hides id columns when a tab is shown and totals selected cells into
 * the status bar. After the formula dialog closes with OK, it writes the new formulas into the
 * bound table and recolors rows whose validity changed.
 */
using Calculator;
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class BigTableFindAndReplace : Form
    {
        //材质型号二级菜单的所有内容
        List<TextureModel> alltexturelist = new List<TextureModel>();
        //规格型号二级菜单的所有内容
        List<SpecificationsModel> allspecificationslist = new List<SpecificationsModel>();
        //查找条件分类字典（系统类型，关键字分类 ：查找条件  ）
        Dictionary<string, Dictionary<operationenum, List<string>>> conditiondics = new Dictionary<string, Dictionary<operationenum, List<string>>>();

        //接口类型变量 Jalrelio
        readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();

        /// <summary>
        /// 数据库文件路径
        /// </summary>
        string sqlitefilepath;

        /// <summary>
        /// Keys of the inner dictionary in conditiondics; each member names one kind of criterion
        /// whose selected keys are kept as a list of strings. The values are distinct powers of
        /// two, but here they only serve as dictionary keys.
        /// </summary>
        private enum operationenum
        {
            /// <summary>
            /// 未知类型
            /// </summary>
            Unknow = 0,

            /// <summary>
            /// 按项目查找
            /// </summary>
            Project = 1,

            /// <summary>
            /// 按材质查找
            /// </summary>
            Texture = 2,

            /// <summary>
            /// 按规格查找
            /// </summary>
            Specification = 4,

            /// <summary>
            /// 按部位查找
            /// </summary>
            Position = 8,
            /// <summary>
            /// 配电箱
            /// </summary>
            Power_Distribution_Box = 16,
            /// <summary>
            /// 关键字(电气)
            /// </summary>
            Keyword = 32
        }

        public BigTableFindAndReplace()
        {
            InitializeComponent();
            StaticHelper.Added(this);
            // Copies the path SqliteHelper.Instance holds at construction time; a later change to
            // that property is not seen through this field.
            sqlitefilepath = SqliteHelper.Instance.path;
        }

        private void BigTableFindAndReplace_Load(object sender, EventArgs e)
        {
            // The system/project tree is built first, then the texture and specification lists,
            // and the AgainLoad subscription is added last.
            InitSystemAndProject();
            InitTextureAandSpecification();
            SqliteHelper.Instance.AgainLoad += Instance_AgainLoad;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only DataGridViews that are direct children of the selected page and bound to a
            // DataView are touched; a grid nested inside a panel is not reached here.
            TabPage tabpage = tabControl1.SelectedTab;

            // SelectedTab is null once InitSystemAndProject has removed all pages.
            if (tabpage == null)
            {
                return;
            }

            foreach (Control control in tabpage.Controls)
            {
                if (control is DataGridView)
                {
                    DataGridView dgv = control as DataGridView;
                    DataView dv = dgv.DataSource as DataView;
                    if (dv != null)
                    {
                        DataTable dt = dv.Table;
                        foreach (var item in new string[] { "eleid", "waterid", "systemid", "projectid", "textureid", "specificationsid" })
                        {
                            // The list covers the id columns of every discipline, eleid as well as
                            // waterid; a name a grid lacks is skipped by the Contains check
                            // instead of throwing on the indexer.
                            if (dgv.Columns.Contains(item)) dgv.Columns[item].Visible = false; //屏蔽隐藏的列
                        }
                    }
                }
            }
        }

        #region 初始化项目和系统列表

        /// <summary>
        /// 初始化项目和系统列表
        /// </summary>
        private void InitSystemAndProject()
        {
            // Builds three levels: system type, then system keyed by its ID, then project keyed by
            // its ID and shown by name.
            List<SystemModel> systemlist = BllInstance.Systembll.GetSet();
            List<ProjectModel> projectlist = BllInstance.Projectbll.GetSet();

            // Sorting by systemtypeorderid before GroupBy fixes the order of type nodes, since
            // GroupBy yields groups in order of first appearance; systems within a type follow
            // orderID.
            foreach (var systemgroup in systemlist.OrderBy(predicate => predicate.systemtypeorderid).GroupBy(predicate => predicate.systemtype))
            {
                foreach (var systemmodel in systemgroup.OrderBy(predicate => predicate.orderID))
                {
                    // Nodes are created only inside this loop, so a system without projects, or a
                    // type whose systems all lack projects, gets no node.
                    foreach (var projectmodel in projectlist.Where(predicate => predicate.SystemID == systemmodel.ID))
                    {
                        // The ContainsKey guards keep type and system nodes unique while the loop
                        // revisits them once per project; a system with three projects adds its
                        // type and system node once and three leaves.
                        if (!tree_systemandproject.Nodes.ContainsKey(systemgroup.Key))
                            tree_systemandproject.Nodes.Add(systemgroup.Key, systemgroup.Key);

                        if (!tree_systemandproject.Nodes[systemgroup.Key].Nodes.ContainsKey(systemmodel.ID))
                            tree_systemandproject.Nodes[systemgroup.Key].Nodes.Add(systemmodel.ID, systemmodel.name);

                        if (!tree_systemandproject.Nodes[systemgroup.Key].Nodes[systemmodel.ID].Nodes.ContainsKey(projectmodel.ID))
                        {
                            tree_systemandproject.Nodes[systemgroup.Key].Nodes[systemmodel.ID].Nodes.Add(projectmodel.ID, projectmodel.name);
                        }
                    }
                }
            }

            tabControl1.TabPages.Clear();    //页面上的tablepage清空
        }
        #endregion

        #region 修改材质和规格的查找条件及筛选项目系统树状列表触发的事件

        /// <summary>
        /// Checking systems and projects: the checked projects of each system type become that
        /// type's Project condition, its tab is shown (with its rows loaded again) while it has
        /// checked projects and is taken away when it has none.
        /// </summary>
        private void tree_systemandproject_AfterCheck(object sender, TreeViewEventArgs e)
        {
            StaticHelper.DoWithNoEvent(e.Node, e.Node.Checked, tree_systemandproject_AfterCheck);
            StaticHelper.DoWithNoAllParentNode(e.Node, tree_systemandproject_AfterCheck);

            string systemtype = GetRootTextByTreeNodeName(e.Node.Name);
            TreeNode rootnode = tree_systemandproject.Nodes[systemtype];
            List<string> projectids = new List<string>();
            foreach (TreeNode systemnode in rootnode.Nodes)
                foreach (TreeNode projectnode in systemnode.Nodes)
                    if (projectnode.Checked) projectids.Add(projectnode.Name);

            if (!conditiondics.ContainsKey(systemtype))
            {
                conditiondics.Add(systemtype, new Dictionary<operationenum, List<string>>());
                foreach (operationenum operation in new[] { operationenum.Texture, operationenum.Specification, operationenum.Position, operationenum.Keyword })
                    conditiondics[systemtype].Add(operation, new List<string>());
            }
            conditiondics[systemtype][operationenum.Project] = projectids;

            TabPage tabpage = null;
            foreach (TabPage page in new[] { 给排水, 通风排烟, 桥架, 外墙保温, 电气, 弱电智能化, 灯具 })
                if (page.Text == systemtype) tabpage = page;
            if (tabpage == null) return;
            if (projectids.Count == 0)
            {
                tabControl1.TabPages.Remove(tabpage);
                return;
            }
            if (!tabControl1.TabPages.Contains(tabpage)) tabControl1.TabPages.Add(tabpage);
            tabControl1.SelectedTab = tabpage;
            switch (systemtype)
            {
                case "给排水":
                case "桥架":
                    InitWaterUI(systemtype);
                    break;
                case "通风排烟":
                    InitWindUI();
                    break;
                case "外墙保温":
                    InitExteriorWallUI();
                    break;
                case "电气":
                    InitElectricalUI();
                    break;
            }
            tabControl1_SelectedIndexChanged(tabControl1, EventArgs.Empty);
        }

        /// <summary>
        /// 加载所有材质和规格
        /// </summary>
        private void InitTextureAandSpecification()
        {
            alltexturelist = BllInstance.Texturebll.GetSet(null) as List<TextureModel>;
            allspecificationslist = BllInstance.Specificationsbll.GetSet() as List<SpecificationsModel>;
        }

        /// <summary>
        /// The window works on the file it was opened on; when another file is opened it is
        /// disabled until that file is the current one again.
        /// </summary>
        private void Instance_AgainLoad()
        {
            bool isthisfile = SqliteHelper.Instance.path == sqlitefilepath;
            tabControl1.Enabled = gb_SystemAndProject.Enabled = isthisfile;
            toolStripStatusLabel1.Text = isthisfile ? string.Empty : "当前选中的文件发生改变，请选择到该文件再操作！";
        }

        /// <summary>
        /// The formula total, the evaluation flag and the Chinese column names the filters use.
        /// </summary>
        private void AddTotals(DataTable dt, Dictionary<string, string> names)
        {
            dt.Columns.Add("总量");
            dt.Columns.Add("iscalc", typeof(bool));
            bool isnumeric = false;
            foreach (DataRow row in dt.Rows)
            {
                row["总量"] = Calculator.Calculator.GetCalc(row["calc"].ToString(), ref isnumeric);
                row["iscalc"] = isnumeric;
            }
            foreach (var name in names) dt.Columns[name.Key].ColumnName = name.Value;
        }

        /// <summary>
        /// Fills treeview with one checked node per distinct value of column (name and text the
        /// value) and returns the values.
        /// </summary>
        private List<string> FillValueTree(TreeView treeview, IEnumerable<string> values, TreeViewEventHandler handler)
        {
            List<string> list = values.Where(value => !string.IsNullOrEmpty(value)).Distinct().ToList();
            treeview.AfterCheck -= handler;
            treeview.Nodes.Clear();
            foreach (string value in list) treeview.Nodes.Add(value, value).Checked = true;
            treeview.AfterCheck += handler;
            return list;
        }

        #region tree比对，获得选择的key值
        /// <summary>
        /// 获得树的所有选择的key值
        /// </summary>
        /// <param name="treenode">材质或规格的tree</param>
        /// <returns></returns>
        List<string> GetAllSelectedKeys(TreeNode treenode)
        {
            // Collects TreeNode.Name, not the shown text, of every checked node, depth-first with
            // a node's own key after its descendants'. An unchecked root with checked children A
            // and B gives [A, B]; with the root checked too, [A, B, root]. Nothing checked gives
            // an empty list.
            List<string> allselectednode = new List<string>();

            foreach (TreeNode node in treenode.Nodes)
            {
                List<string> childrennode = GetAllSelectedKeys(node);
                if (childrennode != null) allselectednode.AddRange(childrennode);
            }

            if (treenode.Checked == true) allselectednode.Add(treenode.Name);

            return allselectednode;
        }

        #region 根据Treenode的key值来查找rootnode的名字
        /// <summary>
        /// 根据Treenode的key值来查找rootnode的名字
        /// </summary>
        /// <param name="treenodename">指定key名称的treenode</param>
        /// <returns></returns>
        string GetRootTextByTreeNodeName(string treenodename)
        {
            // Searches every level by key; zero or several matches throw KeyNotFoundException, so
            // the key must be unique across the whole tree.
            TreeNode[] treenodes = tree_systemandproject.Nodes.Find(treenodename, true);
            if (treenodes == null || treenodes.Length != 1) throw new KeyNotFoundException();
            TreeNode node = treenodes.FirstOrDefault();

            if (node.Parent != null)
            {
                // Climbs by the parent's key, repeating the tree-wide search at each level, so
                // every ancestor key must be unique as well; the parentless node reached is a
                // system type node and its text is returned.
                return GetRootTextByTreeNodeName(node.Parent.Name);
            }
            else
            {
                return node.Text;
            }
        }
        #endregion

        #endregion

        #endregion

        #region 窗体状态栏功能

        /// <summary>
        /// 设置统计数据
        /// </summary>
        /// <param name="datagridviewcells"></param>
        private void SetToolStripStatusLabelText(DataGridViewSelectedCellCollection datagridviewcells)
        {
            if (datagridviewcells == null || datagridviewcells.Count == 0)
            {
                toolStripStatusLabel1.Text = string.Empty;
            }
            else
            {
                float total = 0;
                int count = 0;
                foreach (DataGridViewCell datagridviewcell in datagridviewcells)
                {
                    // Cells in the 计算式 and 总量 columns never count, and neither do empty cells.
                    if (datagridviewcell.DataGridView.Columns[datagridviewcell.ColumnIndex].Name == "计算式" || datagridviewcell.DataGridView.Columns[datagridviewcell.ColumnIndex].Name == "总量") continue;
                    var value = datagridviewcell.Value;
                    if (value == null) continue;

                    bool isnumeric = false;
                    // Each remaining value is evaluated by Calculator.GetCalc; only a result
                    // flagged numeric and not equal to "true" in any letter case is parsed and
                    // counted.
                    string actionstr = Calculator.Calculator.GetCalc(value.ToString(), ref isnumeric);
                    if (isnumeric && !actionstr.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                    {
                        total += float.Parse(actionstr);
                        count++;
                    }
                }
                // The divisor falls back to 1 when nothing counted, so an all-text selection shows
                // 合计 0, 平均值 0, 有效数据 0. Example: counted results 6 and 4 give 合计 10, 平均值 5, 有效数据 2.
                toolStripStatusLabel1.Text = string.Format("合计：{0},平均值:{1},有效数据:{2}条", total, total / (count == 0 ? 1 : count), count);
            }
        }

        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            SetToolStripStatusLabelText((sender as DataGridView).SelectedCells);
        }

        #endregion

        #region 刷新修改后的数据和颜色
        /// <summary>
        /// 将修改后的计算式写回表格，重新计算总量并刷新行的颜色
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="actiondics">记录ID与新计算式</param>
        /// <param name="idname">记录ID的列名</param>
        private void RefreshDataAndColor(DataGridView dgv, Dictionary<string, string> actiondics, string idname)
        {
            // Edits the DataTable behind the grid's DataView, so rows hidden by the current
            // RowFilter are updated too.
            DataTable dt = (dgv.DataSource as DataView).Table;
            bool isnumeric = false;
            List<string> actionids = new List<string>();

            // Each entry maps a record id, matched as a string against the idname column, to its
            // new formula text.
            foreach (var actiondic in actiondics)
            {
                //获得该改动的行
                var row = dt.AsEnumerable().FirstOrDefault(predicate => predicate[idname].ToString() == actiondic.Key);

                //替换输入的函数
                row["计算式"] = actiondic.Value;
                //计算函数结果
                string value = Calculator.Calculator.GetCalc(actiondic.Value, ref isnumeric);
                row["总量"] = value;

                // Compared before iscalc is overwritten below, so only rows whose numeric state
                // flips are collected; a row that stays valid or stays invalid keeps its current
                // color.
                if ((bool)row["iscalc"] != isnumeric)
                {
                    actionids.Add(row[idname].ToString());     //修改有变化的刷出来
                }
                //保存是否为数字数据
                row["iscalc"] = isnumeric;
            }

            // Grid rows hold only rows passing the current RowFilter; collected ids among them
            // turn white when now numeric, red otherwise.
            foreach (DataGridViewRow row in dgv.Rows)  //替换规则
            {
                var id = row.Cells[idname].Value.ToString();

                if (actionids.Contains(id))    //是否被计算公式的ID包含
                {
                    row.DefaultCellStyle.BackColor = (bool)row.Cells["iscalc"].Value ? Color.White : Color.Red;    //判断是否改变状态
                }
            }
        }
        #endregion

        #region 文字转成图片
        /// <summary>
        /// 将文字绘制成图片，rect为空时按文字大小生成图片
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="rect"></param>
        /// <param name="fontcolor"></param>
        /// <param name="backColor"></param>
        /// <returns></returns>
        private Bitmap TextToBitmap(string text, Font font, Rectangle rect, Color fontcolor, Color backColor)
        {
            Graphics g;
            Bitmap bmp;
            // NoClip lets drawn text run past the layout rectangle.
            StringFormat format = new StringFormat(StringFormatFlags.NoClip);

            if (rect == Rectangle.Empty)
            {
                // With an empty rect, a throwaway 1x1 bitmap supplies a Graphics to measure the
                // text, and each side gets 1 added before truncation, so a measured 52.3 x 14.8
                // becomes a 53 x 15 bitmap.
                bmp = new Bitmap(1, 1);
                g = Graphics.FromImage(bmp);
                //计算绘制文字所需的区域大小
                SizeF sizef = g.MeasureString(text, font, PointF.Empty, format);
                int width = (int)(sizef.Width + 1);
                int height = (int)(sizef.Height + 1);
                rect = new Rectangle(0, 0, width, height);
                g.Dispose();
                bmp.Dispose();

                bmp = new Bitmap(width, height);
            }
            else
            {
                bmp = new Bitmap(rect.Width, rect.Height);
            }

            g = Graphics.FromImage(bmp);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // The background fills the whole rect before the text is drawn; the returned bitmap is
            // not disposed here, so the caller owns it.
            using (SolidBrush backbrush = new SolidBrush(backColor))
            using (SolidBrush fontbrush = new SolidBrush(fontcolor))
            {
                g.FillRectangle(backbrush, rect);
                g.DrawString(text, font, fontbrush, rect, format);
            }
            g.Dispose();
            format.Dispose();
            return bmp;
        }
        #endregion

        #region 窗体关闭

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
