/*
 * Lets users find quantity-table rows and change them: pick systems, narrow the rows with project
 * and keyword checkboxes, then replace a material or an item name, or edit formulas in a child
 * window. The type of the first chosen system decides which branch runs in the replace code, the
 * keyword lists and the formula write-back. Each display row's "obj" column holds an object[]
 * whose element 1 is the source DataRow. Replacements are written through the Waterbll and
 * Electricalbll calls and into that source row, so the grid and its backing rows stay in step. A
 * flag set by any replacement makes closing the form invoke the action callback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using UtilityLibrary.Combos;

namespace ALRELIN._0._1
{
    public partial class BigTableFind : Form, IMessageFilter
    {
        /// <summary>
        /// Rebuilt each time the system dropdown closes. Its first element's systemtype picks the
        /// branch in bt_replace_Click and GetKeyWord, so with mixed selections every row is handled
        /// as that first type.
        /// </summary>
        private System.Collections.Generic.List<SystemModel> systemModels;
        readonly IMessenger messenger;
        /// <summary>
        /// Set once a replacement has run; BigTableFind_FormClosing reads it to decide whether to
        /// invoke the action callback.
        /// </summary>
        bool isreplace;
        /// <summary>
        /// Backing tables that ReplaceAction edits. Water rows are matched by "ID", electrical rows
        /// by "projectid" plus "orderid".
        /// </summary>
        private DataTable waterTable, electricalTable;

        private System.ComponentModel.IContainer components;
        private GroupBox gb_findandreplace;
        private TextBox txt_name;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Label label1;
        private Button bt_choosereplacename;
        private TextBox txt_replace;
        private Button bt_replacetexture;
        private GroupBox gb_projectname;
        private Panel pl_projectname;
        private CheckBox ch_reverseselectbyprojectname;
        private CheckBox ch_selectallbyprojectname;
        private GroupBox gb_keyword;
        private CheckBox ch_reserve;
        private CheckBox ch_vertical;
        private CheckBox ch_horizontal;
        private Panel pl_keyword;
        private GroupBox gb_result;
        private DataGridView dgv_result;
        private Label label3;
        private Label label2;
        private Button bt_ChooseTexture;
        private CheckCombo com_systemname;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 替换计算式ToolStripMenuItem;
        private Panel panel1;
        private Panel panel2;
        private Button button1;

        public BigTableFind()
        {
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            InitializeComponent();
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
        }

        private void BigTableFind_Load(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Lists the file's systems in the system box (each a TreeNode whose Tag is its
        /// SystemModel) and remembers the file the form was opened on.
        /// </summary>
        private void Init()
        {
            instancePath = SqliteHelper.Instance.path;
            com_systemname.DataFill += (s, e) =>
            {
                foreach (var system in BllInstance.Systembll.GetSet())
                    e.BindedControl.Nodes.Add(new TreeNode(string.Format("{0}（{1}）", system.name, system.systemtype)) { Tag = system });
            };
            com_systemname.OnDataFill(new CustomCombo.EventArgsBindDropDownControl(com_systemname, this));
            toolStripStatusLabel1.Text = "请选择系统";
        }

        /// <summary>
        /// Builds the result rows of the chosen systems whose material (water-style types) or name
        /// (电气) contains the find text. Each row's obj holds {type, source row}; the source rows
        /// sit in waterTable or electricalTable. The project and keyword boxes are rebuilt for the
        /// rows, then FilterDGV applies them.
        /// </summary>
        private void GetSet()
        {
            dgv_result.DataSource = null;
            pl_projectname.Controls.Clear();
            pl_keyword.Controls.Clear();
            if (systemModels == null || systemModels.Count == 0) return;
            var ids = systemModels.Select(predicate => predicate.ID).ToList();
            string find = txt_name.Text.Trim();
            var dt = new DataTable();
            foreach (var column in "系统,项目,名称,材质,部位,计算式".Split(',')) dt.Columns.Add(column);
            dt.Columns.Add("obj", typeof(object));
            if (systemModels.First().systemtype == "电气")
            {
                electricalTable = new DataTable();
                foreach (var column in "ProjectID,OrderID,ExtName,ExtCalc,SystemID".Split(',')) electricalTable.Columns.Add(column);
                var projects = BllInstance.Projectbll.GetSet();
                foreach (var model in BllInstance.Electricalbll.GetList().Where(predicate => ids.Contains(predicate.SystemID) && (predicate.ExtName ?? string.Empty).Contains(find)))
                {
                    var row = electricalTable.Rows.Add(model.TextureID, model.OrderID, model.ExtName, model.ExtCalc, model.SystemID);
                    var project = projects.FirstOrDefault(predicate => predicate.ID == model.TextureID);
                    dt.Rows.Add(systemModels.First(predicate => predicate.ID == model.SystemID).name, project == null ? string.Empty : project.name, model.ExtName, string.Empty, string.Empty, model.ExtCalc, new object[] { typeof(ElectricalModel), row });
                }
            }
            else
            {
                waterTable = new DataTable();
                foreach (var column in "ID,name,calc,textureID,texturename,SpecificationsID,SpecificationsName,projectName,systemid".Split(',')) waterTable.Columns.Add(column);
                foreach (var model in BllInstance.Waterbll.GetSet().Where(predicate => ids.Contains(predicate.SystemID) && (predicate.TextureName ?? string.Empty).Contains(find)))
                {
                    var row = waterTable.Rows.Add(model.ID, model.name, model.calc, model.TextureID, model.TextureName, model.SpecificationsID, model.SpecificationsName, model.ProjectName, model.SystemID);
                    dt.Rows.Add(model.SystemName, model.ProjectName, string.Format("{0}:{1}", model.TextureName, model.SpecificationsName), model.TextureName, model.name, model.calc, new object[] { typeof(WaterModel), row });
                }
            }
            foreach (var projectname in dt.AsEnumerable().Select(predicate => predicate["项目"].ToString()).Distinct())
                AddCheckBox(pl_projectname, projectname, null, true);
            var dics = new Dictionary<string, List<string>>();
            GetKeyWord(dics);
            foreach (var dic in dics)
                foreach (var keyword in dic.Value) AddCheckBox(pl_keyword, keyword, dic.Key, false);
            AddCheckBox(pl_keyword, "预留", "预留", false);
            dgv_result.DataSource = dt;
            dgv_result.Columns["材质"].Visible = false;
            dgv_result.Columns["obj"].Visible = false;
            FilterDGV();
        }

        private void AddCheckBox(Panel panel, string text, string tag, bool isChecked)
        {
            var ch = new CheckBox() { Text = text, Tag = tag, Checked = isChecked, AutoSize = true, Dock = DockStyle.Top };
            ch.CheckedChanged += checkBox_CheckedChanged;
            panel.Controls.Add(ch);
            ch.BringToFront();
        }

        /// <summary>
        /// Shows the rows of the ticked projects; when keywords are ticked, only the rows whose
        /// position (electrical: formula) holds one of them. The status bar gives the count.
        /// </summary>
        private void FilterDGV()
        {
            var dt = dgv_result.DataSource as DataTable;
            if (dt == null) return;
            var projects = pl_projectname.Controls.OfType<CheckBox>().Where(ch => ch.Checked).Select(ch => string.Format("项目 = '{0}'", ch.Text.Replace("'", "''"))).ToList();
            projects.Add(string.Format("项目 = '{0}'", Guid.NewGuid()));
            string filter = string.Format("({0})", string.Join(" or ", projects));
            string column = systemModels.First().systemtype == "电气" ? "计算式" : "部位";
            var keywords = pl_keyword.Controls.OfType<CheckBox>().Where(ch => ch.Checked).Select(ch => string.Format("{0} like '%{1}%'", column, ch.Text.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]"))).ToList();
            if (keywords.Count > 0) filter += string.Format(" and ({0})", string.Join(" or ", keywords));
            dt.DefaultView.RowFilter = filter;
            toolStripStatusLabel1.Text = string.Format("共{0}条", dt.DefaultView.Count);
        }

        /// <summary>
        /// Picks the material that replaces the found one, among the chosen systems' materials.
        /// </summary>
        private void bt_choosereplacename_Click(object sender, EventArgs e)
        {
            if (systemModels == null) { NoticeBox.ShowBox("请选择系统！", null); return; }
            BigTableFindDialog dlg = new BigTableFindDialog(systemModels);
            dlg.ShowDialog();
            if (dlg.textureModel != null)
            {
                txt_replace.Text = dlg.textureModel.name;
                txt_replace.Tag = dlg.textureModel;
            }
        }
        /// <summary>
        /// Invoked on close with a prompt text, and only when a replacement happened during this
        /// session.
        /// </summary>
        public Action<string> action;
        string instancePath;
        private void BigTableFind_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If no replacement ran, closing stays silent and the callback is never called.
            if (isreplace)
            {
                if (action != null)
                {
                    string filePath = "此文件已被修改，你想重新加载它吗？";
                    action(filePath);
                }
            }
        }

        private void bt_replace_Click(object sender, EventArgs e)
        {
            var dgv_DataSource = dgv_result.DataSource as DataTable;
            // The grid must be bound to a DataTable, since rows are read through its DefaultView,
            // which holds only the currently filtered rows.
            if (dgv_DataSource == null) { NoticeBox.ShowBox("结果集中没有数据，不能替换！", null); return; }
            if (string.IsNullOrEmpty(txt_replace.Text.Trim()))
            {
                string dt = "替换的值不能为空！";
                Dictionary<DialogResult, string> id = null;
                DialogResult result = NoticeBox.ShowBox(dt, id);
                return;
            }
            // With no systems selected, no branch runs, but the grid is still auto-sized and the
            // replaced flag is still set.
            var ele = systemModels.FirstOrDefault();
            if (ele != null)
            {
                switch (ele.systemtype)
                {
                    case "给排水":
                    case "通风排烟":
                    case "桥架":
                        if (txt_replace.Tag == null) { NoticeBox.ShowBox("提示", "请选择要替换的材质！", null); return; }
                        // The grid is unbound while the rows are edited and rebound afterwards.
                        // Rebinding recreates its columns, so "材质" and "obj" have to be hidden
                        // again.
                        dgv_result.DataSource = null;
                        for (int i = 0; i < dgv_DataSource.DefaultView.Count; i++)
                        {
                            var item = dgv_DataSource.DefaultView[i];
                            var textureModel = txt_replace.Tag as TextureModel;
                            // Element 1 of the obj array is the source DataRow. Its ID columns
                            // feed the update call, and its texture fields are overwritten so the
                            // in-memory data matches what was written.
                            var obj = item["obj"] as object[];
                            var obj_row = obj[1] as DataRow;

                            BllInstance.Waterbll.UpdateTexture(textureModel.ID, obj_row["textureID"].ToString(), obj_row["SpecificationsID"].ToString(), obj_row["projectName"].ToString(), obj_row["systemid"].ToString());
                            obj_row["textureID"] = textureModel.ID;
                            obj_row["texturename"] = textureModel.name;
                            // The display name is rebuilt as material and specification joined by
                            // a colon. For example, material "PPR" with specification "DN25" gives
                            // "PPR:DN25".
                            item["名称"] = string.Format("{0}:{1}", textureModel.name, obj_row["SpecificationsName"]);
                        }
                        dgv_result.DataSource = dgv_DataSource;
                        var col = dgv_result.Columns["材质"];
                        col.Visible = false;
                        dgv_result.Columns["obj"].Visible = false;
                        break;
                    // For electrical rows, the replace text becomes the new name. The formula is
                    // read and written back unchanged, so only the name changes.
                    case "电气":
                        dgv_result.DataSource = null;
                        for (int i = 0; i < dgv_DataSource.DefaultView.Count; i++)
                        {
                            var item = dgv_DataSource.DefaultView[i];
                            var obj = item["obj"] as object[];
                            var obj_row = obj[1] as DataRow;
                            var projectID = obj_row["ProjectID"].ToString();
                            var orderid = obj_row["OrderID"].ToString();
                            var name = obj_row["ExtName"].ToString();
                            var calc = obj_row["ExtCalc"].ToString();
                            name = txt_replace.Text;
                            BllInstance.Electricalbll.UpdateNameOrCalcByIDAndOrderID(projectID, orderid, name, true);
                            obj_row["ExtName"] = name;
                            obj_row["ExtCalc"] = calc;
                            item["名称"] = name;
                            item["计算式"] = calc;
                        }
                        dgv_result.DataSource = dgv_DataSource;
                        dgv_result.Columns["obj"].Visible = false;

                        break;
                    default:
                        break;
                }

            }
            // Auto-sizing runs after rebinding because the rebound columns no longer carry their
            // earlier size mode.
            for (int i = 0; i < dgv_result.ColumnCount; i++) dgv_result.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            isreplace = true;
        }

        private void bt_ChooseTexture_Click(object sender, EventArgs e)
        {
            if (systemModels == null) { NoticeBox.ShowBox("请选择系统！", null); return; }
            BigTableFindDialog dlg = new BigTableFindDialog(systemModels, true);
            dlg.ShowDialog();
            var textureModel = dlg.textureModel;
            if (textureModel != null)
            {
                txt_name.Text = dlg.textureModel.name;
                txt_name.Tag = dlg.textureModel;
            }
        }

        /// <summary>
        /// Each item's handler is detached while its Checked value is set, so FilterDGV runs once
        /// after the loop rather than once per checkbox.
        /// </summary>
        private void ch_selectallbyprojectname_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var control in pl_projectname.Controls)
            {
                var ch = control as CheckBox;
                if (ch == null) continue;
                ch.CheckedChanged -= checkBox_CheckedChanged;
                ch.Checked = ch_selectallbyprojectname.Checked;
                ch.CheckedChanged += checkBox_CheckedChanged;
            }
            FilterDGV();
        }

        /// <summary>
        /// This box unchecks itself with its own handler detached, so it acts like a button: each
        /// click inverts every project checkbox. If the handler stayed attached, setting Checked to
        /// false would run this method again and invert everything a second time.
        /// </summary>
        private void ch_reverseselectbyprojectname_CheckedChanged(object sender, EventArgs e)
        {
            ch_reverseselectbyprojectname.CheckedChanged -= ch_reverseselectbyprojectname_CheckedChanged;
            ch_reverseselectbyprojectname.Checked = false;
            ch_reverseselectbyprojectname.CheckedChanged += ch_reverseselectbyprojectname_CheckedChanged;

            foreach (var control in pl_projectname.Controls)
            {
                var ch = control as CheckBox;
                if (ch == null) continue;
                ch.CheckedChanged -= checkBox_CheckedChanged;
                ch.Checked = !ch.Checked;
                ch.CheckedChanged += checkBox_CheckedChanged;
            }
            FilterDGV();
        }

        /// <summary>
        /// This handler and the two below toggle only keyword checkboxes whose Tag matches their
        /// group ("horizontal", "vertical" or "预留"). Untagged controls are skipped.
        /// </summary>
        private void ch_horizontal_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var controls in pl_keyword.Controls)
            {
                var ch = controls as CheckBox;
                if (ch == null) continue;
                if (ch.Tag == null) continue;
                if (ch.Tag.ToString() == "horizontal")
                {
                    ch.CheckedChanged -= checkBox_CheckedChanged;
                    ch.Checked = ch_horizontal.Checked;
                    ch.CheckedChanged += checkBox_CheckedChanged;
                }

            }
            FilterDGV();
        }
        private void ch_vertical_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var controls in pl_keyword.Controls)
            {
                var ch = controls as CheckBox;
                if (ch == null) continue;
                if (ch.Tag == null) continue;
                if (ch.Tag.ToString() == "vertical")
                {
                    ch.CheckedChanged -= checkBox_CheckedChanged;
                    ch.Checked = ch_vertical.Checked;
                    ch.CheckedChanged += checkBox_CheckedChanged;
                }
            }
            FilterDGV();
        }
        private void ch_reserve_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var controls in pl_keyword.Controls)
            {
                var ch = controls as CheckBox;
                if (ch == null) continue;
                if (ch.Tag == null) continue;
                if (ch.Tag.ToString() == "预留")
                {
                    ch.CheckedChanged -= checkBox_CheckedChanged;
                    ch.Checked = ch_reserve.Checked;
                    ch.CheckedChanged += checkBox_CheckedChanged;
                }
            }
            FilterDGV();
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            FilterDGV();
        }

        /// <summary>
        /// Sums the "计算式" formulas of every row touched by the selection. Several selected cells in
        /// one row count that row once. For example, three cells in row 2 and one in row 5 give
        /// rows {2, 5}.
        /// </summary>
        private void dgv_result_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            var cells = dgv_result.SelectedCells;
            if (cells == null || cells.Count == 0) { toolStripStatusLabel1.Text = "选择单元格计算结果！"; return; }
            var lists = new List<int>();
            foreach (DataGridViewCell item in cells)
            {
                if (lists.Contains(item.RowIndex)) continue;
                lists.Add(item.RowIndex);
            }
            double d = 0.0;
            foreach (var item in lists)
            {
                var value = dgv_result.Rows[item].Cells["计算式"].Value;
                // Empty formulas, and formulas the calculator reports as not evaluable, are
                // skipped rather than stopping the sum.
                if (value == null || string.IsNullOrEmpty(value.ToString().Trim())) continue;
                bool isok = false;
                string fs = Calculator.Calculator.GetCalc(value.ToString(), ref isok);
                if (!isok) continue;
                d += double.Parse(fs);
            }
            toolStripStatusLabel1.Text = "计算结果：" + d;
        }

        /// <summary>
        /// Fills the horizontal and vertical keyword lists for the first selected system type. Both
        /// keys are added with Add, so the dictionary must not already contain them. systemModels
        /// must be non-null. An unknown type, or no systems at all, leaves both lists empty.
        /// </summary>
        void GetKeyWord(Dictionary<string, List<string>> dics)
        {
            dics.Add("horizontal", new List<string>());
            dics.Add("vertical", new List<string>());

            var ele = systemModels.FirstOrDefault();
            if (ele != null)
            {
                switch (ele.systemtype)
                {
                    case "给排水":
                        var horizontal = dics["horizontal"];
                        horizontal.AddRange("出外墙,埋地水平,楼层水平管,压槽水平管,支管水平,梁底下敷设,屋面层水平".Split(','));
                        var vertical = dics["vertical"];
                        vertical.AddRange("自正负零起,垂直向上,垂直向下,垂直立管,接水表,垂直管,支管垂直,屋面层垂直".Split(','));
                        break;
                    case "通风排烟":
                    case "桥架":
                        // Split on a string with no commas yields a one-element array, so each
                        // list gets a single keyword here.
                        dics["horizontal"].AddRange("水平".Split(','));
                        dics["vertical"].AddRange("垂直".Split(','));
                        break;
                    case "电气":
                        dics["horizontal"].AddRange("电缆沟水平,桥架水平,配管水平".Split(','));
                        dics["vertical"].AddRange("引上,引下,垂直".Split(','));
                        break;
                    default:
                        break;
                }
            }
        }

        private void txt_name_TextChanged(object sender, EventArgs e)
        {
            GetSet();
        }

        private void com_systemname_DropDownHided(object sender, EventArgs e)
        {
            // The list is replaced, not appended to. Each checked item is a TreeNode whose Tag
            // carries its SystemModel.
            systemModels = new List<SystemModel>();
            foreach (var item in com_systemname.CheckedItems)
            {
                SystemModel systemModel = (item as TreeNode).Tag as SystemModel;
                systemModels.Add(systemModel);
            }
            var systemtypeGroupBy = systemModels.GroupBy(p => p.systemtype);
            // Shows a warning when electrical is mixed with another type. Branches elsewhere
            // follow only the first model's type, so rows of the other type go through the wrong
            // handling.
            if (systemtypeGroupBy.Count() > 1 && systemModels.FirstOrDefault(predicate => predicate.systemtype == "电气") != null)
            {
                NoticeBox.ShowBox("警告", "如果同时选择电气系统和其他系统，电气的数据可能不能正常显示！", NoticeBox.StyleColor.Red, MessageBoxButtons.OK, null);
            }

            // Runs GetSet, the same call used when txt_name's text changes.
            GetSet();
        }

        private void 替换计算式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // If a Frm_Replace window this form owns is already open, it gets the focus and no
            // second window is created.
            var forms = OwnedForms;
            for (int i = 0; i < forms.Length; i++)
            {
                var form = forms[i];
                if (form.Name == "Frm_Replace")
                {
                    form.Focus();
                    return;
                }
            }
            var dt = dgv_result.DataSource as DataTable;
            if (dt != null)
            {
                var dataView = dt.DefaultView;
                if (dataView != null && dataView.Count > 0)
                {
                    // The table's schema is copied and then filled only with rows visible in the
                    // DefaultView, in view order. The replace window therefore sees just the
                    // filtered rows, in a table separate from the grid's.
                    var dt_copy = dt.Copy();
                    dt_copy.Rows.Clear();
                    foreach (DataRowView row in dataView)
                    {
                        dt_copy.Rows.Add(row.Row.ItemArray);
                    }
                    var frm_replace = new Frm_Replace(dt_copy.DefaultView);
                    frm_replace.Owner = this;
                    frm_replace.action = ReplaceAction;
                    frm_replace.Show();
                }
            }
        }

        /// <summary>
        /// Each entry starts with a Type, compared by reference. A WaterModel entry is [type, ID,
        /// formula]; an ElectricalModel entry is [type, projectid, orderid, formula]. Each entry
        /// updates three places: the backing table row, the source row inside the display row's
        /// obj, and the displayed "计算式" cell. A matching row must exist in both tables, or the
        /// FirstOrDefault result is null and the write throws.
        /// </summary>
        void ReplaceAction(List<List<object>> list)
        {
            var dataTable = dgv_result.DataSource as DataTable;
            foreach (var item in list)
            {
                if (item[0] == (object)typeof(WaterModel))
                {
                    var id = item[1].ToString();
                    var calc = item[2].ToString();
                    var row = waterTable.AsEnumerable().FirstOrDefault(predicate => predicate["ID"].ToString() == id);
                    row["calc"] = calc;
                    var row_disply = dataTable.AsEnumerable().FirstOrDefault(predicate => ((predicate["obj"] as object[])[1] as DataRow)["ID"].ToString() == id);
                    ((row_disply["obj"] as object[])[1] as DataRow)["calc"] = calc;
                    row_disply["计算式"] = calc;
                }
                else if (item[0] == (object)typeof(ElectricalModel))
                {
                    var projectid = item[1].ToString();
                    var orderid = item[2].ToString();
                    var calc = item[3].ToString();
                    // The lower-case column names still resolve, because DataRow lookup by name
                    // falls back to a case-insensitive match when it is unambiguous.
                    var row = electricalTable.AsEnumerable().FirstOrDefault(predicate => predicate["projectid"].ToString() == projectid && predicate["orderid"].ToString() == orderid);
                    row["extcalc"] = calc;
                    var row_disply = dataTable.AsEnumerable().FirstOrDefault(predicate => ((predicate["obj"] as object[])[1] as DataRow)["projectid"].ToString() == projectid && ((predicate["obj"] as object[])[1] as DataRow)["orderid"].ToString() == orderid);
                    ((row_disply["obj"] as object[])[1] as DataRow)["ExtCalc"] = calc;
                    row_disply["计算式"] = calc;
                }
                else
                {
                    // Entries earlier in the list have already been applied when this throws; the
                    // remaining entries are not processed.
                    throw new TypeAccessException("未知类型");
                }
            }
        }

        private void dgv_result_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F:
                    // The while body breaks after one pass, so it works as an if: Ctrl+F opens the
                    // formula-replace window once.
                    while (e.Control)
                    {
                        替换计算式ToolStripMenuItem.PerformClick();
                        break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// COM message-filter callback that returns a fixed result whatever its arguments.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// Also returns a fixed value regardless of which task is pending or how long it has
        /// waited.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }

        /// <summary>
        /// 注册COM消息过滤器
        /// </summary>
        /// <param name="lpMessageFilter">继承IMessageFilter的接口</param>
        /// <param name="lplpMessageFilter">IMessageFilter的指针</param>
        [DllImport("ole32.dll")]
        static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Same action as the context-menu entry and the Ctrl+F shortcut.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            替换计算式ToolStripMenuItem.PerformClick();
        }
    }
}
