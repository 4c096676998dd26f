/*
 * Backs a panel whose subsystem tree decides which grid data is loaded, and adds lookup,
 * navigation and export over those grids. Locating a project first selects the project's subsystem
 * node in the tree. It then gathers the project's source IDs and selects every row of the active
 * tab's grid whose data-source cell refers to one of them. The duct routine evaluates a quantity
 * expression and reads the duct size from the item name. It looks up the lining code in a shared
 * code table keyed by quota type and merges quantities per code into the caller's list. Export
 * loads every subsystem's tables and folds together tables with the same column count, then folds
 * in the comparison, not-summary and subsection tables the same way.
 */
using CADLocation;
using Calculator;
using Jalrelio;
using MouseKeyboardActivityMonitor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Transfer;
using static ALRELIN._0._1.WaterModel;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        /// <summary>
        /// Expects the first root of the tree to hold one child per subsystem, each tagged with a
        /// SystemModel; the project's SystemID picks which child is selected.
        /// </summary>
        void LocationByProjectID(string projectid)
        {
            ProjectModel proModel = BllInstance.Projectbll.GetModel(new string[] { projectid });

            foreach (TreeNode item in this.treeView1.Nodes[0].Nodes)
            {
                SystemModel node = item.Tag as SystemModel;

                if (node.ID == proModel.SystemID)
                {
                    // LoadNode runs only when the selection actually changes, so an already
                    // selected subsystem is not reloaded.
                    if (this.treeView1.SelectedNode != item)
                    {
                        this.treeView1.SelectedNode = item;
                        LoadNode();
                    }
                    break;
                }

            }

            // The grid is taken from whichever tab is selected after the node change, and its
            // DataSource must be a DataTable; anything else stops here with a notice.
            DataGridView dgv = GetSelectDGV();
            DataTable dt = dgv.DataSource as DataTable;
            if (dt == null)
            {
                NoticeBox.ShowBox("数据集为空！");
                return;
            }
            // IDs come from the model service that matches the project's type, and duplicates are
            // dropped. An unknown or null type leaves the list empty, so the row loop below
            // selects nothing.
            List<string> IDS = new List<string>(); //数据源全部ID
            if (proModel.systemType != null)
            {
                switch (proModel.systemType)
                {
                    // Four project types share the water lookup; only the weak current lookup also
                    // passes the SystemID.
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                    case "外墙保温":
                        List<string> waterIDs = BllInstance.Waterbll.GetIDsByProjectID(proModel.ID);
                        foreach (var item in waterIDs)
                        {
                            if (!IDS.Contains(item))
                            {
                                IDS.Add(item);
                            }
                        }
                        break;
                    case "电气":
                        List<string> elecIDs = BllInstance.Electricalbll.GetIDsByProjectID(proModel.ID);
                        foreach (var item in elecIDs)
                        {
                            if (!IDS.Contains(item))
                            {
                                IDS.Add(item);
                            }

                        }
                        break;
                    case "弱电智能化":
                        List<string> weekIDs = BllInstance.Weakcurrentbll.GetIDsByProjectID(proModel.ID, proModel.SystemID);
                        foreach (var item in weekIDs)
                        {
                            if (!IDS.Contains(item))
                            {
                                IDS.Add(item);
                            }
                        }
                        break;
                    // Lamp projects are refused before the grid's selection is cleared, so the
                    // current selection stays.
                    case "灯具":
                        NoticeBox.ShowBox("灯具数据不支持该操作！");
                        return;
                    default:
                        break;
                }
            }
            // A row's link to its sources is read from datasourceids when that column exists,
            // otherwise from model; datasourceids wins when a table has both.
            string datasourceField = string.Empty;//数据源字段集
            if (dt.Columns.Contains("datasourceids"))
            {
                datasourceField = "datasourceids";
            }
            else if (dt.Columns.Contains("model"))
            {
                datasourceField = "model";
            }
            if (string.IsNullOrEmpty(datasourceField))
            {
                NoticeBox.ShowBox("未找到数据源！");
                return;
            }
            List<int> rowIndexs = new List<int>();//需要选中的行
            foreach (DataRow row in dt.Rows)
            {
                var val = row[datasourceField];
                // Matching uses the exact runtime type: a cell holding a list is checked item by
                // item, and a single model is checked by its ID. Any other value, such as DBNull,
                // leaves the row unselected.
                if (val.GetType() == typeof(List<string>))
                {
                    List<string> srcIds = val as List<string>;
                    if (srcIds != null)
                    {
                        foreach (var item in srcIds)
                        {
                            if (!IDS.Contains(item))//不包含
                            {
                                continue;
                            }
                            else
                            {
                                // Each row index is kept once, even when several IDs of one row
                                // match.
                                if (rowIndexs.Contains(dt.Rows.IndexOf(row)))//已经存在
                                {
                                    continue;
                                }
                                else
                                {
                                    rowIndexs.Add(dt.Rows.IndexOf(row));
                                }
                            }

                        }
                    }
                }
                else if (val.GetType() == typeof(SystemModel))
                {
                    SystemModel model = val as SystemModel;
                    if (model != null)
                    {
                        if (IDS.Contains(model.ID))//如果数据源中包含
                        {
                            if (!rowIndexs.Contains(dt.Rows.IndexOf(row)))//如果不包含
                            {
                                rowIndexs.Add(dt.Rows.IndexOf(row));  //添加进rowIndexs
                            }
                        }

                    }


                }
                else if (val.GetType() == typeof(WaterViewModel))
                {
                    WaterViewModel model = val as WaterViewModel;
                    if (model != null)
                    {
                        if (IDS.Contains(model.ID))
                        {
                            if (!rowIndexs.Contains(dt.Rows.IndexOf(row)))
                            {
                                rowIndexs.Add(dt.Rows.IndexOf(row));
                            }
                        }
                    }

                }
                else if (val.GetType() == typeof(ElectricalModel))
                {
                    ElectricalModel model = val as ElectricalModel;
                    if (model != null)
                    {
                        if (IDS.Contains(model.ID))
                        {
                            if (!rowIndexs.Contains(dt.Rows.IndexOf(row)))
                            {
                                rowIndexs.Add(dt.Rows.IndexOf(row));
                            }
                        }
                    }

                }
                else if (val.GetType() == typeof(WeakCurrentModel))
                {
                    WeakCurrentModel model = val as WeakCurrentModel;
                    if (model != null)
                    {
                        if (IDS.Contains(model.ID))
                        {
                            if (!rowIndexs.Contains(dt.Rows.IndexOf(row)))
                            {
                                rowIndexs.Add(dt.Rows.IndexOf(row));
                            }
                        }
                    }

                }
                else if (val.GetType() == typeof(LampsModel))
                {
                    LampsModel model = val as LampsModel;
                    if (model != null)
                    {
                        if (IDS.Contains(model.ID))
                        {
                            if (!rowIndexs.Contains(dt.Rows.IndexOf(row)))
                            {
                                rowIndexs.Add(dt.Rows.IndexOf(row));
                            }
                        }
                    }
                }
            }
            //选中所有需要的行
            dgv.ClearSelection();
            // Scrolls so the lowest matching row sits ten rows below the top, or keeps the top at
            // 0 when that row is within the first 21. For example, a lowest index of 35 puts row
            // 25 at the top, while 15 gives 0.
            if (rowIndexs.Count > 0)
            {
                foreach (var rowIndex in rowIndexs)
                {
                    dgv.Rows[rowIndex].Selected = true;
                }
                dgv.FirstDisplayedScrollingRowIndex = rowIndexs.Min() <= 20 ? 0 : rowIndexs.Min() - 10;

            }
        }

        /// <summary>
        /// Opens a dialog seeded with the row count and the current row as a 1-based number; the
        /// dialog's rowindex is also 1-based, hence the minus one. Choosing 35 selects index 34 and
        /// scrolls index 25 to the top, and choices up to 20 keep the top at 0.
        /// </summary>
        void GotoLine(DataGridView dgv, int thisrowindex)
        {
            Frm_GotoLine frm = new Frm_GotoLine(dgv.RowCount, thisrowindex + 1);
            DialogResult dgr = frm.ShowDialog();
            if (dgr == DialogResult.OK)
            {
                dgv.ClearSelection();
                dgv.Rows[frm.rowindex - 1].Selected = true; //选中对应行
                dgv.FirstDisplayedScrollingRowIndex = frm.rowindex <= 20 ? 0 : frm.rowindex - 10;
            }
        }

        /// <summary>
        /// Adds or updates one entry in list for each lining code. The entry's name gives the shape
        /// and the larger size, and its count is expression text of quantity times scale, with
        /// repeats of a code joined by plus signs. A bad expression adds an error entry, and a name
        /// without a size adds nothing.
        /// </summary>
        public void GetwindPipeCode(string name, string calc, string scale, ref List<WindModel> list, string quotatype)
        {
            bool b = false;
            // b reports whether calc could be evaluated, and c carries the result as text that is
            // parsed as a double below.
            string c = Calculator.Calculator.GetCalc(calc, ref b);
            if (!b)
            {
                var model0 = new WindModel();
                model0.name = name;
                model0.code = "计算编码有误";
                model0.count = "计算式有误";
                list.Add(model0);
                return;
            }


            // The first size in the name is used: width by height with an asterisk, a letter X or
            // a multiplication sign, or a diameter after D, with case ignored.
            string pattern = @"(\d+)\s*\*\s*(\d+)|(\d+)\s*X\s*(\d+)|(\d+)\s*×\s*(\d+)|D\s*[0-9]{2,5}";
            // Pulls the two- to five-digit numbers out of the matched size text.
            string pattern1 = @"[0-9]{2,5}";
            string pipestr = pattern;
            Regex reg = new Regex(pipestr, RegexOptions.IgnoreCase);
            string matchStr = reg.Match(name).Value;
            if (matchStr == null || string.IsNullOrEmpty(matchStr))
            {
                return;
            }
            else
            {
                {
                    Regex reg1 = new Regex(pattern1, RegexOptions.IgnoreCase);
                    MatchCollection matches = reg1.Matches(matchStr);

                    double count = -1;
                    string material = "";
                    string pipewidth = "";
                    double compareValue = -1;

                    // One number means a round duct measured by its circumference. With c of 10
                    // and D200, compareValue is 200 and count is 10 times 200 times 3.14 over
                    // 1000, which is 6.28.
                    if (matches.Count == 1)
                    {
                        compareValue = double.Parse(matches[0].Value);
                        count = double.Parse(c) * compareValue * 3.14 / 1000;
                        pipewidth = matches[0].Value;
                        material = "圆形";
                    }
                    else if (matches.Count >= 2)
                    {
                        // Two or more numbers mean a rectangle: only the first two are used,
                        // compareValue is the perimeter and pipewidth is the larger side. With c
                        // of 10 and 500*320, compareValue is 1640, count is 16.4 and pipewidth is
                        // 500.
                        var c1d1 = double.Parse(matches[0].Value);
                        var c2d2 = double.Parse(matches[1].Value);
                        compareValue = (c1d1 + c2d2) * 2;
                        count = double.Parse(c) * compareValue / 1000;
                        pipewidth = c1d1 < c2d2 ? c2d2.ToString() : c1d1.ToString();
                        material = "矩形";
                    }
                    // Reached when the size text held no two- to five-digit number; the entry
                    // keeps the evaluated quantity but gets no usable code.
                    if (string.IsNullOrEmpty(material) || string.IsNullOrEmpty(pipewidth) || compareValue == -1)
                    {
                        var model2 = new WindModel();
                        model2.name = name;
                        model2.code = "计算编码有误";

                        model2.count = c;
                        list.Add(model2);
                        return;
                    }
                    // Columns 1 to 3 of the code table hold shape, lower bound and upper bound,
                    // with both bounds inclusive, and column 4 supplies the code. When several
                    // ranges fit, the last row wins; when none fits, nothing is added.
                    var val = StaticHelper.CommunalTabledics[quotatype].windtable.dt_Code.AsEnumerable().LastOrDefault(p => p[1].ToString().Trim() == material
                    && double.Parse(p[2].ToString().Trim()) <= compareValue && double.Parse(p[3].ToString().Trim()) >= compareValue);

                    if (val != null)
                    {
                        // Entries are merged by code, so ducts of different sizes that fall in one
                        // range share a single count expression.
                        var model = list.FirstOrDefault(p => p.code == val[4].ToString().Trim());
                        if (model != null)
                        {
                            // count grows as text, for example from 16.4*2 to 16.4*2+6.28*2.
                            model.count += string.Format("+{0}*{1}", count, scale);
                        }
                        else
                        {
                            WindModel addmodel = new WindModel();
                            addmodel.name = string.Format("风管:{0} φ{1}mm", material, pipewidth).ToString().Trim();
                            addmodel.code = val[4].ToString().Trim();
                            addmodel.count = string.Format("{0}*{1}", count, scale).ToString().Trim();
                            list.Add(addmodel);
                        }

                    }

                }

            }
        }

        public SystemModel GetSelectedNode()
        {
            var node = this.treeView1.SelectedNode;
            // Gives null when nothing is selected or when the selected node's Tag is not a
            // SystemModel.
            return node == null ? null : (node.Tag as SystemModel == null ? null : node.Tag as SystemModel);
        }

        /// <summary>
        /// Reads the children of the root node found by its key; a child whose Tag is not a
        /// SystemModel adds a null entry to the array.
        /// </summary>
        public SystemModel[] GetNodes()
        {
            List<SystemModel> list = new List<SystemModel>();
            var tnode = this.treeView1.Nodes["分部系统"];
            foreach (var item in tnode.Nodes)
            {
                TreeNode node = item as TreeNode;
                list.Add(node.Tag as SystemModel);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the first DataGridView among the selected tab's direct child controls, or null
        /// when that tab holds none.
        /// </summary>
        public DataGridView GetSelectDGV()
        {
            foreach (var item in this.tabControl1.SelectedTab.Controls)
            {
                if (item is DataGridView)
                {
                    return item as DataGridView;
                }
            }
            return null;
        }

        public DataGridView GetSumDGV()
        {
            return this.dgv_汇总表;
        }

        /// <summary>
        /// The keys name the formula, subsystem detail and summary grids; each call builds a new
        /// dictionary.
        /// </summary>
        public Dictionary<string, DataGridView> GetDGVs()
        {
            Dictionary<string, DataGridView> dic = new Dictionary<string, DataGridView>();
            dic.Add("计算式", this.dgv_计算式表);
            dic.Add("分系统明细表", this.dgv_分系统明细表);
            dic.Add("数据汇总表", this.dgv_汇总表);
            return dic;
        }

        /// <summary>
        /// Tables are matched by name. A table whose name equals one already in the result has its
        /// rows copied into that table; otherwise it joins the result. For example, the
        /// 材质分类计算式 tables of two subsystems end as one table holding both sets of rows, and
        /// their 系统分类计算式 tables as another.
        /// </summary>
        public List<DataTable> GetAllExcel()
        {
            CreateAllTable();
            // AllTable is emptied before any subsystem is loaded, so it starts empty for the loads
            // below.
            AllTable.Clear();
            List<DataTable> dts = new List<DataTable>();

            #region 全部系统


            foreach (TreeNode node in this.treeView1.Nodes[0].Nodes)
            {
                var model = node.Tag as SystemModel;
                // Nodes without a SystemModel tag are skipped, each remaining one is loaded in
                // export mode, and null tables from LoadDGV are ignored.
                if (model == null) { continue; }
                DataTable[] loaddts = LoadDGV(model, isExcel: true);

                foreach (DataTable item in loaddts)
                {
                    if (item == null) { continue; }
                    var count = dts.FirstOrDefault(p => p.TableName == item.TableName);
                    if (count == null)
                    {
                        dts.Add(item);
                    }
                    else
                    {
                        foreach (DataRow row in item.Rows)
                        {

                            // Values are copied column by column into a new row of the table of
                            // the same name.
                            object[] objs = new object[item.Columns.Count];
                            for (int i = 0; i < item.Columns.Count; i++)
                            {
                                objs[i] = row[i];
                            }
                            count.Rows.Add(objs);
                        }
                    }
                }

            }

            #endregion

            #region 对比表数据

            // These tables are merged after all subsystem tables, so their rows follow the rows of
            // any table with the same name.
            DataTable compariondt = GetComparisonExcelData();
            DataTable notsummarydt = GetNotsummaryExcelData();
            DataTable[] subsectiondts = GetSubsectionExcelData();
            List<DataTable> end = new List<DataTable>();
            end.Add(compariondt);
            end.Add(notsummarydt);
            end.AddRange(subsectiondts);

            #endregion

            #region 分部系统
            foreach (var item in end)
            {
                var table = dts.FirstOrDefault(p => p.TableName == item.TableName);
                if (table == null)
                {
                    dts.Add(item);
                    continue;
                }
                foreach (DataRow row in item.Rows)
                {

                    // ItemArray hands the row's values over in column order.
                    table.Rows.Add(row.ItemArray);
                }
            }

            #endregion
            return dts;
        }

        #region 表格控件扩展方法
        /// <summary>
        /// Hooks each text-box editing control the grid shows, so the handler below can detach
        /// itself once the editor hides.
        /// </summary>
        private void BRARAVIKGrid1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewTextBoxEditingControl editControl = e.Control as DataGridViewTextBoxEditingControl;
            if (editControl != null)
            {
                editControl.VisibleChanged += new System.EventHandler(editControl_VisibleChanged);
            }
        }

        private void editControl_VisibleChanged(object sender, EventArgs e)
        {
            DataGridViewTextBoxEditingControl editControl = sender as DataGridViewTextBoxEditingControl;
            if (editControl != null)
            {
                bool visible = editControl.Visible;
                if (!visible)
                {
                    // The handler removes one subscription of itself when the editor turns
                    // invisible, so that subscription fires on the hide only once.
                    editControl.VisibleChanged -= editControl_VisibleChanged;
                    editControl = null;
                }
            }
        }

        #endregion
    }
}
