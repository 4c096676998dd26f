/*
 * Builds the rule panel's tabs and keeps its grids in step with their row models. Init reads the
 * quota version, loads the texture, specification and project lists, then loads the records for
 * `ids` according to `systemtype`. It fills `TextureDics` and `AloneSpecificationDics` and adds
 * only the rule tabs that apply. After that, grid events take over: an edited cell refreshes its
 * row model, a new selection reports sum, count and mean through OnSumChange, and a Ctrl-drag copies one
 * row onto other cells. The field `startrow` is the state shared between the mouse-down and
 * mouse-up handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        /// <summary>
        /// 系统类型：给排水、通风排烟、桥架或强电，决定 Init 建立哪些规则页
        /// </summary>
        string systemtype;
        /// <summary>
        /// 参与计算的数据ID
        /// </summary>
        string[] ids;
        /// <summary>
        /// 按 ids 读出的数据：List&lt;WaterModel&gt;，强电为 List&lt;ElectricalModel&gt;
        /// </summary>
        object obj;
        List<TextureModel> alltexturelist;
        List<SpecificationsModel> allspecificationslist;
        List<ProjectModel> allprojectlist;
        /// <summary>
        /// Ctrl 拖动复制时的源行
        /// </summary>
        DataGridViewRow startrow;
        /// <summary>
        /// 给排水材质的筛选条件（IsWaterTexture），首次使用时建立
        /// </summary>
        static Func<TextureModel, bool> waterTextureFilter;

        /// <param name="systemtype">系统类型</param>
        /// <param name="ids">所选数据的ID</param>
        public Frm_SetRule(string systemtype, string[] ids)
        {
            InitializeComponent();
            this.systemtype = systemtype;
            this.ids = ids;
        }

        private void Init()
        {
            //清空加载
            //不同版本定额自动改变自动匹配列还有类型

            //0 代表03定额，13代表13，18代表18
            var version = "13";

            var m = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (m != null)
            {
                var c = m.value.BinaryDeserialize();
                if (c != null)
                    version = c.ToString();
            }

            // Existing tabs are dropped first, so every tab present after Init comes from the
            // switch below for the current `systemtype`.
            tabControl1.TabPages.Clear();
            alltexturelist = BllInstance.Texturebll.GetSet();
            allspecificationslist = BllInstance.Specificationsbll.GetSet();
            allprojectlist = BllInstance.Projectbll.GetSet() ;

            // Each branch loads the rows for `ids` into `obj` and then adds tabs; an unknown
            // system type leaves the tab control empty.
            switch (systemtype)
            {
                case "给排水":
                    obj = BllInstance.Waterbll.GetSetByIDs(ids);
                    
                    #region 土方
                    if (!TextureDics.ContainsKey("土方"))
                        TextureDics.Add("土方", new Dictionary<string, List<string>>());
                    if(!TextureDics["土方"].ContainsKey("土方"))
                        TextureDics["土方"]["土方"] = new List<string>();
                    // The comma-separated text is split into the list of work items for this key,
                    // so this line yields two entries, 人工挖土方 and 人机配合挖土方, and it replaces whatever
                    // list was stored before.
                    TextureDics["土方"]["土方"] = "人工挖土方,人机配合挖土方".Split(',').ToList();
                    if (!TextureDics.ContainsKey("回填土方"))
                        TextureDics.Add("回填土方", new Dictionary<string, List<string>>());
                    if (!TextureDics["回填土方"].ContainsKey("土方"))
                        TextureDics["回填土方"]["土方"] = new List<string>();
                    TextureDics["回填土方"]["土方"] = "土方回填,余土外运,砂垫层,砂石垫层,现浇混凝土垫层,碎石垫层".Split(',').ToList();
                    #endregion
                    #region 管道刷油
                    if (!TextureDics.ContainsKey("管道刷油"))
                        TextureDics.Add("管道刷油", new Dictionary<string, List<string>>());
                    if (!TextureDics["管道刷油"].ContainsKey("附件"))
                        TextureDics["管道刷油"]["附件"] = new List<string>();
                    TextureDics["管道刷油"]["附件"] = "管道刷油".Split(',').ToList();
                    #endregion
                    #region 管道防腐
                    if (!TextureDics.ContainsKey("管道防腐"))
                        TextureDics.Add("管道防腐", new Dictionary<string, List<string>>());
                    if (!TextureDics["管道防腐"].ContainsKey("附件"))
                        TextureDics["管道防腐"]["附件"] = new List<string>();
                    TextureDics["管道防腐"]["附件"] = "管道刷油".Split(',').ToList();
                    // Unlike the texture entries, the anticorrosion methods are keyed first by
                    // system (给排水) and then by work item.
                    if (!AloneSpecificationDics.ContainsKey("给排水"))
                        AloneSpecificationDics.Add("给排水", new Dictionary<string, List<string>>());
                    if (!AloneSpecificationDics["给排水"].ContainsKey("管道防腐"))
                        AloneSpecificationDics["给排水"].Add("管道防腐", new List<string>());
                    AloneSpecificationDics["给排水"]["管道防腐"] = "热沥青,冷底子油一道热沥青两道,两布三油防腐".Split(',').ToList();
                    #endregion
                    #region 管道支架

                    if (!TextureDics.ContainsKey("管道支架"))
                        TextureDics.Add("管道支架", new Dictionary<string, List<string>>());
                    if (!TextureDics["管道支架"].ContainsKey("附件"))
                        TextureDics["管道支架"]["附件"] = new List<string>();
                    TextureDics["管道支架"]["附件"] = "支架".Split(',').ToList();
                    #endregion

                    // Water supply always gets these four rule tabs; the dictionaries are filled
                    // before the tabs are added.
                    AddControl_挖土方And回填土方And管道防腐();
                    AddControl_管道刷油();
                    AddControl_管道支架水平And垂直();
                    AddControl_管道保温();

                    break;
                case "通风排烟":
                    {
                        obj = BllInstance.Waterbll.GetSetByIDs(ids);
                        var textureModels = new List<string>();//所有工作内容模型
                        var waterList = (obj as List<WaterModel>);
                        // Collects each distinct `textureType` of the loaded rows, matched to the
                        // full texture list by `code`, so that each tab group below is added at
                        // most once.
                        foreach (var item in waterList)
                        {
                            var model = alltexturelist.FirstOrDefault(x => x.ID == item.TextureID);
                            if (!textureModels.Contains(model.textureType))
                                textureModels.Add(model.textureType);
                        }

                        if (textureModels.Contains("风机"))
                            AddControl_风机检查接线();
                        if (textureModels.Contains("风管"))
                        {
                            AddControl_风管保温();
                            // The air-leak test tab is left out only for the "18" quota version;
                            // any other version string includes it.
                            if (version != "18")
                                AddControl_漏光风测试();
                            AddControl_喷头();
                        }
                        if (textureModels.Contains("风口风阀"))
                        {
                            AddControl_风口风阀扣减();
                            AddControl_防火阀调试();
                        }

                    }
                    break;
                case "桥架":
                    {
                        this.obj = BllInstance.Waterbll.GetSetByIDs(ids);

                        if (!TextureDics.ContainsKey("桥架支架"))
                            TextureDics.Add("桥架支架", new Dictionary<string, List<string>>());
                        if (!TextureDics["桥架支架"].ContainsKey("桥架类型"))
                            TextureDics["桥架支架"]["桥架类型"] = new List<string>();
                        // Splitting a text with no comma gives a single key, so the loop sets just
                        // one entry, 桥架类型, to the list containing 桥架支架.
                        foreach (var frm in "桥架类型".Split(',').ToList())
                        {
                            TextureDics["桥架支架"][frm] = "桥架支架".Split(',').ToList();
                        }
                        AddControl_桥架支架();

                    }
                    break;
                case "强电":
                    {
                        // Power data comes from the electrical records looked up by data-source
                        // ids, not from the water records the other branches use.
                        this.obj = BllInstance.Electricalbll.GetSetByDatasourceids(ids);
                        AddControl_电缆松弛度();
                    }
                    break;
                default:
                    break;
            }

            // Attached after the tabs exist, so later tab switches reach the handler; each further
            // call to Init attaches it once more.
            tabControl1.SelectedIndexChanged += tabcontrol_SelectedIndexChanged;

        }

        #region 方法

        //通用的TabContrl切换时事件
        private void tabcontrol_SelectedIndexChanged(Object sender, EventArgs e)
        {
            TabControl s = sender as TabControl;

            // The grid may sit at any depth inside the tab page, so it is found by recursive
            // search.
            var dgv = GetDGV(s.SelectedTab);
            SetCss(dgv);
        }
        static bool IsWaterTexture(TextureModel predicate)
        {
            return predicate.systemName == "给排水";
        }

        /// <summary>
        /// 选中单元格的统计结果交给 SumChange 的订阅者
        /// </summary>
        private void OnSumChange(string value)
        {
            if (SumChange != null)
                SumChange(value);
        }

        /// <summary>
        /// 节点及其子节点中勾选节点的 Tag（子节点在前）；无 Tag 的分组节点不计
        /// </summary>
        List<object> GetAllSelectedKeys(TreeNode treenode)
        {
            List<object> keys = new List<object>();
            foreach (TreeNode node in treenode.Nodes)
                keys.AddRange(GetAllSelectedKeys(node));
            if (treenode.Checked && treenode.Tag != null)
                keys.Add(treenode.Tag);
            return keys;
        }

        /// <summary>
        /// 节点及其子节点的全部 Tag，不论是否勾选
        /// </summary>
        List<object> GetAllKeys(TreeNode treenode)
        {
            List<object> keys = new List<object>();
            foreach (TreeNode node in treenode.Nodes)
                keys.AddRange(GetAllKeys(node));
            if (treenode.Tag != null)
                keys.Add(treenode.Tag);
            return keys;
        }

        //获取tabControl控件DGV的递归方法
        private DataGridView GetDGV(Control control)
        {
            DataGridView dgv = null;
            // Depth-first search: the first grid found among the descendants wins, and the control
            // itself is tested only when no descendant is a grid; the result is null when there is
            // no grid at all.
            foreach (Control c in control.Controls)
            {
                dgv = GetDGV(c);
                if (dgv != null)
                    break;
            }
            if (dgv == null)
            {
                if (control is DataGridView)
                    dgv = (DataGridView)control;
            }
            return dgv;
        }
        //treeview选中事件
        private void treeview_AfterCheck(object sender, TreeViewEventArgs e)
        {
            var CurrentNode = e.Node; //当前节点
            // CurrentNode and ParentNode both hold the same node, e.Node; its checked state and
            // this handler are what get passed to CheckChildNodes.
            var ParentNode = e.Node;
            var B = CurrentNode.Checked;
            ParentNode.CheckChildNodes(B, treeview_AfterCheck);

            e.Node.CheckParentNodes(treeview_AfterCheck);//关闭树的自动选中子节点的事件
        }

        //datagridview 编辑后事件
        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the header row, which has no model behind it.
            if (e.RowIndex >= 0)
            {
                var o = sender as DataGridView;

                RuleModel model = null;

                // Each grid is bound to a list of one concrete rule type, so the exact list type
                // picks the cast; every branch reads the row at the edited index.
                if (o.DataSource.GetType() == typeof(List<RuleModel土方And回填And管道防腐>))
                {
                    model = (o.DataSource as List<RuleModel土方And回填And管道防腐>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel管道刷油>))
                {
                    model = (o.DataSource as List<RuleModel管道刷油>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel管道支架水平And垂直>))
                {
                    model = (o.DataSource as List<RuleModel管道支架水平And垂直>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel管道保温>))
                {
                    model = (o.DataSource as List<RuleModel管道保温>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel桥架支架>))
                {
                    model = (o.DataSource as List<RuleModel桥架支架>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel风口风阀扣减>))
                {
                    model = (o.DataSource as List<RuleModel风口风阀扣减>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel风机检查接线>))
                {
                    model = (o.DataSource as List<RuleModel风机检查接线>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel防火阀调试>))
                {
                    model = (o.DataSource as List<RuleModel防火阀调试>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel空调系统调试>))
                {
                    model = (o.DataSource as List<RuleModel空调系统调试>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel接地系数>))
                {
                    model = (o.DataSource as List<RuleModel接地系数>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel电缆松弛度>))
                {
                    model = (o.DataSource as List<RuleModel电缆松弛度>)[e.RowIndex];
                }
                else if (o.DataSource.GetType() == typeof(List<RuleModel风管保温>))
                {
                    // For the duct insulation grid, an edit to one of the four shared columns is
                    // copied to every row and each row is refreshed. Other columns change only the
                    // edited row.
                    var list = o.DataSource as List<RuleModel风管保温>;
                    var value = o.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    foreach (var r in list)
                    {
                        switch (o.Columns[e.ColumnIndex].Name)
                        {
                            case "风管边长超宽":
                                r.风管边长超宽 = value?.ToString();
                                break;
                            case "喷头间距":
                                r.喷头间距 = value?.ToString();
                                break;
                            case "漏光风测试系数":
                                r.漏光风测试系数 = value?.ToString();
                                break;
                            case "保温厚度":
                                r.保温厚度 = value?.ToString();
                                break;
                            default:
                                break;
                        }
                        r.Refresh();
                    }
                    model = (o.DataSource as List<RuleModel风管保温>)[e.RowIndex];
                }


                // The edited row's model is recomputed with the grid's Tag as argument, and the
                // grid is then redrawn so the derived values show.
                model.Refresh(o.Tag);

                o.Refresh();
            }
        }
        //datagridview 选中事件
        private void dgv_SelectionChanged(object sender, EventArgs e)
        {
            var dgv = (sender as DataGridView);
            if (dgv.SelectedCells == null)
                return;
            if (dgv.SelectedCells.Count == 0)
                return;

            var c = 0;
            var r = 0.0;
            var b = false;
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                // Hidden columns and empty cells are left out of both the sum and the count.
                if (!dgv.Columns[cell.ColumnIndex].Visible)//排除隐藏列
                    continue;
                if (cell.Value == null || cell.Value == DBNull.Value || string.IsNullOrEmpty(cell.Value.ToString()))
                    continue;

                // A cell counts only when GetCalc sets the flag and returns neither "true" nor
                // "false" in any letter case; its result is then parsed as a number.
                var a = Calculator.Calculator.GetCalc(cell.Value.ToString(), ref b);

                if (b && a.ToLower() != "true" && a.ToLower() != "false")
                {
                    c++;

                    r += Convert.ToDouble(a);
                }
            }
            var value = string.Empty;
            // Example: two counted cells giving 2 and 4 make r = 6 and c = 2, so the mean shown is
            // 3. With no counted cell an empty string is passed to OnSumChange.
            if (c != 0)
                value = $"计算结果：{r},有效单元格：{c}，平均值：{r / c}";
            OnSumChange(value);
        }
        //datagridview 鼠标按下事件
        private void dgv_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Control)
            {
                // Only the first Ctrl-press on a data row becomes the source row; later presses
                // keep it until mouse-up clears it. Clearing the selection lets the drag select
                // the target cells afresh.
                if (startrow == null && e.RowIndex >= 0)
                {
                    var dgv = sender as DataGridView;
                    startrow = dgv.Rows[e.RowIndex];
                    dgv.ClearSelection();
                }
            }
        }
        //datagridview 鼠标起来事件
        private void dgv_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Releasing without Ctrl cancels any pending copy.
            if (Control.ModifierKeys != Keys.Control)
                startrow = null;
            if (startrow != null)
            {
                var dgv = sender as DataGridView;
                // Each selected cell takes the source row's value from the same column. Cells on
                // the source row itself and read-only columns are skipped, and each assignment
                // raises the grid's CellValueChanged event.
                foreach (DataGridViewCell c in dgv.SelectedCells)
                {
                    if (c.RowIndex == startrow.Index)//排除行
                        continue;
                    if (dgv.Columns[c.ColumnIndex].ReadOnly)//排除只读列
                        continue;
                    c.Value = startrow.Cells[c.ColumnIndex].Value;
                }
                // Reset after copying, so the next Ctrl-press chooses a new source row.
                startrow = null;
            }
        }

        #endregion
    }
}
