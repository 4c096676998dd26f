/*
 * Drives the program's windows in process to check what the big table's menus, the toolbar tools,
 * the replacement windows and the rule tables do to saved data. Each body runs through
 * ProgramFixture.Run, mostly after OpenNew has opened a fresh project file in the main window.
 * Rows are seeded through the BLLs, and the window rereads them with AddNodes and RefreshSum.
 * Private controls and handlers are reached by reflection through Field, Call and Static. A dialog
 * that a click will show is answered by an Answer callback registered before the click, and
 * message boxes by AnswerNotices. Results are asserted outside Run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using Xunit;
using static Enterprise.Tests.ALRELIN01.Members;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>
    /// The table tools of the big table and the menus, each opened as the program opens it, on a project file of
    /// its own opened in the main window.
    /// </summary>
    [Collection("Program")]
    public class TableToolsTests
    {
        /// <summary>
        /// Finds a static method of the program's assembly by type name, method name and argument
        /// count, and calls it. The first method with that name and count is taken, so overloads
        /// that differ only in parameter types cannot be told apart. An unknown type name makes
        /// GetType return null, and the call then throws NullReferenceException.
        /// </summary>
        internal static object Static(string type, string name, params object[] args) =>
            typeof(FormParent).Assembly.GetType("ALRELIN._0._1." + type).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(null, args);

        /// <summary>A new project file opened in the main window, with a project in each named system; its big table.</summary>
        internal static DefineForm OpenNew(params string[] systems)
        {
            string file = ProgramFixture.NewProjectFile();
            // Notices raised while the file opens are answered No.
            using (ProgramFixture.AnswerNotices(DialogResult.No))
                Call(ProgramFixture.Main, "Open", new FileInfo(file));
            // The big table is taken as the first control of the main window's selected tab once
            // Open has run.
            var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
            // The projects are saved after the file is open, so they go into it; AddNodes then
            // rereads the tree so it shows them.
            foreach (var name in systems) Project(name);
            define.AddNodes();
            return define;
        }

        /// <summary>
        /// Saves a project named after its system with 项目 appended, the name Water gives its row,
        /// and returns the system's ID.
        /// </summary>
        static string Project(string system, string multiple = "1")
        {
            var systemid = BllInstance.Systembll.GetSet().First(s => s.name == system).ID;
            BllInstance.Projectbll.Save(new ProjectModel { ID = Guid.NewGuid().ToString(), name = system + "项目", SystemID = systemid, Unit = "m", Multiple = multiple }, false);
            return systemid;
        }

        /// <summary>A water row of the shipped 镀锌钢管(螺纹) in the named system's project (of the given multiple), its size added and the row saved as the water window does.</summary>
        static string Water(string system, string spec, string calc, string multiple = "1")
        {
            // Each call saves a further project in the system and then puts the row in it.
            var systemid = Project(system, multiple);
            var texture = BllInstance.Texturebll.GetModel("给排水", "供水", "镀锌钢管(螺纹)").ID;
            // SaveSpecificationsID returns the ID of the size the row refers to.
            var specification = BllInstance.Specificationsbll.SaveSpecificationsID(new SpecificationsModel { name = spec, TextureID = texture });
            var water = new WaterModel(system + "项目", systemid, texture, specification) { name = "埋地水平", calc = calc };
            BllInstance.Waterbll.Save(water);
            return water.ID;
        }

        internal static void RefreshSum(DefineForm define)
        {
            // RefreshSum is private. The overload without parameters is picked through
            // Type.EmptyTypes, and the notices it raises get AnswerNotices' default answer.
            using (ProgramFixture.AnswerNotices())
                typeof(DefineForm).GetMethod("RefreshSum", Any, null, Type.EmptyTypes, null).Invoke(define, null);
        }

        /// <summary>
        /// The summary grid's bound list. In these tests index 0 is the heading row carrying the
        /// system name, and the item rows follow it.
        /// </summary>
        internal static BindingList<SummaryModel> Summary(DefineForm define) => (BindingList<SummaryModel>)Field<DataGridView>(define, "dgv_汇总表").DataSource;

        static void Select(DataGridView grid, params int[] rows)
        {
            // Clearing the selection first makes the menu act on exactly the given rows. Each row
            // is marked through its first cell.
            grid.ClearSelection();
            foreach (int row in rows) grid.Rows[row].Cells[0].Selected = true;
        }

        /// <summary>Opens a calculation window from its toolbar button; returns it.</summary>
        static Form Toolbar<T>(MenuEnum menu) where T : Form
        {
            // The toolbar buttons sit in panel1 and are told apart by their MenuEnum Tag. OnClick
            // is protected and Control has no PerformClick, so it is invoked by reflection.
            var button = Field<Control>(ProgramFixture.Main, "panel1").Controls.Cast<Control>().First(c => c.Tag is MenuEnum m && m == menu);
            typeof(Control).GetMethod("OnClick", Any).Invoke(button, new object[] { EventArgs.Empty });
            // Single requires exactly one window of that type to be open after the click.
            return Application.OpenForms.OfType<T>().Single();
        }

        static string[] Tree(DefineForm define) => define.GetNodes().Select(s => s.name).ToArray();

        [Fact]
        public void Order_systems_moves_a_system_up_and_the_tree_takes_the_saved_order()
        {
            // Three systems get a project each, so all three are in the tree. The last one is
            // moved up once and the order saved.
            var (before, after, saved) = ProgramFixture.Run(() =>
            {
                var define = OpenNew("给水系统", "排水系统", "通风系统");
                string[] tree = Tree(define);
                using (ProgramFixture.Answer<Frm_OrderSystem>(f =>
                {
                    var list = Field<ListBox>(f, "listBox1");
                    // Selecting the last entry, 通风系统, before MoveUp puts it above 排水系统.
                    list.SelectedIndex = list.Items.Count - 1;
                    Field<Button>(f, "bt_MoveUp").PerformClick();
                    Field<Button>(f, "bt_Save").PerformClick();
                    return f.DialogResult;
                }))
                    Field<ToolStripMenuItem>(define, "调整系统顺序ToolStripMenuItem").PerformClick();
                // The order is stored under 系统树/系统树顺序 as a serialized list of system IDs, which is
                // mapped back to names to compare with the tree.
                var order = (List<string>)Static("StaticHelper", "BinaryDeserialize", BllInstance.Dictionarybll.GetModel("系统树", "系统树顺序").value);
                return (tree, Tree(define), order.Select(id => BllInstance.Systembll.GetModel(id).name).ToArray());
            });
            Assert.Equal(new[] { "给水系统", "排水系统", "通风系统" }, before);
            Assert.Equal(new[] { "给水系统", "通风系统", "排水系统" }, after);
            Assert.Equal(after, saved);
        }

        [Fact]
        public void System_merge_settings_merge_two_systems_under_one_name_and_split_them_again()
        {
            // The merge dialog is used twice on the same big table: first to merge two systems
            // under a new name, then to split them again.
            var (merged, split) = ProgramFixture.Run(() =>
            {
                var define = OpenNew("给水系统");
                string Edit(bool merge)
                {
                    using (ProgramFixture.Answer<Frm_SystemMergeSettings>(f =>
                    {
                        // The grid of the dialog's selected tab; its first two rows are selected
                        // together before merging or splitting.
                        var grid = (DataGridView)Field<TabControl>(f, "tabControl1").SelectedTab.Controls[0];
                        grid.ClearSelection();
                        grid.Rows[0].Cells[0].Selected = grid.Rows[1].Cells[0].Selected = true;
                        Field<Button>(f, merge ? "bt_merge" : "bt_split").PerformClick();
                        // After a merge, row 0 holds the merged entry, and its name cell is edited
                        // before saving.
                        if (merge) grid.Rows[0].Cells["name"].Value = "给排水合并";
                        Field<Button>(f, "bt_Save").PerformClick();
                        return f.DialogResult;
                    }))
                        Field<ToolStripMenuItem>(define, "合并大系统汇总ToolStripMenuItem").PerformClick();
                    // Merges are stored under 汇总/大系统合并 as a dictionary of lists of string pairs: a
                    // name, then comma-separated system IDs. The IDs of the 给排水 entries are turned
                    // back into names.
                    var merges = (Dictionary<string, List<string[]>>)Static("StaticHelper", "BinaryDeserialize", BllInstance.Dictionarybll.GetModel("汇总", "大系统合并").value);
                    return string.Join(";", merges["给排水"].Select(m => m[0] + "=" + string.Join(",", m[1].Split(',').Select(id => BllInstance.Systembll.GetModel(id).name))));
                }
                // After the split the 给排水 list is empty, so the join gives an empty string.
                return (Edit(true), Edit(false));
            });
            Assert.Equal("给排水合并=给水系统,排水系统", merged);
            Assert.Equal("", split);
        }

        [Fact]
        public void Calculator_of_the_toolbar_works_out_a_typed_formula_and_says_when_it_cannot()
        {
            // The calculator tool works out the result as the formula is typed. Setting the text
            // is enough, and no button is clicked.
            var results = ProgramFixture.Run(() =>
            {
                OpenNew();
                var button = Field<Control>(ProgramFixture.Main, "panel1").Controls.Cast<Control>().First(c => c.Tag is MenuEnum m && m == MenuEnum.CalcTool);
                typeof(Control).GetMethod("OnClick", Any).Invoke(button, new object[] { EventArgs.Empty });
                var tool = Application.OpenForms.OfType<Frm_CalcTool>().Single();
                var box = Field<TextBox>(tool, "txt_Calc");
                var shown = new List<string>();
                // The first formula drops its remarks: (3.5+2.4)*2 = 11.8. The second ends in an
                // operator, and the tool shows its error text.
                foreach (var formula in new[] { "([一层]3.5+2*1.2)*2[倍]", "3+" })
                {
                    box.Text = formula;
                    shown.Add(Field<TextBox>(tool, "txt_Result").Text);
                }
                tool.Close();
                return shown.ToArray();
            });
            Assert.Equal(new[] { "11.8", "计算式有误" }, results);
        }

        [Fact]
        public void Release_notes_show_one_tab_per_release_newest_first()
        {
            var (tabs, first) = ProgramFixture.Run(() =>
            {
                OpenNew();
                string[] pages = null, lines = null;
                // The callback reads the tab titles and the second tab's list while the window is
                // shown, then returns OK.
                using (ProgramFixture.Answer<Frm_Update>(f =>
                {
                    var tabcontrol = Field<TabControl>(f, "tabControl1");
                    pages = tabcontrol.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                    lines = tabcontrol.TabPages[1].Controls.OfType<ListBox>().Single().Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    return DialogResult.OK;
                }))
                    Call(ProgramFixture.Main, "更新说明ToolStripMenuItem_Click", null, EventArgs.Empty);
                return (pages, lines);
            });
            // There are more than ten tabs, and the second tab's title and first line are fixed
            // values.
            Assert.True(tabs.Length > 10);
            Assert.Equal("18.09.14.1525", tabs[1]);
            Assert.Equal("Bug修复:", first[0]);
        }
    
        [Fact]
        public void Update_system_data_moves_the_checked_projects_and_their_rows_into_another_system()
        {
            var (tree, rows) = ProgramFixture.Run(() =>
            {
                // 给水系统's projects and its water row are moved into 排水系统. The count adds water rows
                // and projects that now carry 排水系统's ID.
                var define = OpenNew("给水系统", "排水系统");
                Water("给水系统", "DN20", "3+4");
                define.AddNodes();
                var tv = Field<TreeView>(define, "treeView1");
                // The 给水系统 node under the tree's root is selected because the menu works on the
                // selected system.
                tv.SelectedNode = tv.Nodes[0].Nodes["给水系统"];
                // busy makes the callback work only the first Frm_UpdateSystemData it sees; any
                // later one gets null.
                bool busy = false;
                using (ProgramFixture.AnswerNotices(DialogResult.OK))
                using (ProgramFixture.Answer<Frm_UpdateSystemData>(f =>
                {
                    if (busy) return null;
                    busy = true;
                    var target = Field<TreeView>(f, "tree_thatsystem").Nodes.Cast<TreeNode>().First(n => n.Text == "排水系统");
                    // Clicking the target node through its handler picks 排水系统 as the destination
                    // before bt_transfer is pressed.
                    Call(f, "tree_thatsystem_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(target, MouseButtons.Left, 1, 0, 0));
                    Field<Button>(f, "bt_transfer").PerformClick();
                    return DialogResult.OK;
                }))
                    Field<ToolStripMenuItem>(define, "修改该系统的数据到ToolStripMenuItem").PerformClick();
                var drain = BllInstance.Systembll.GetSet().First(s => s.name == "排水系统").ID;
                // Water rows and projects are counted together by their SystemID.
                return (Tree(define), BllInstance.Waterbll.GetSet().Concat<BaseModel>(BllInstance.Projectbll.GetSet()).Select(m => (m as WaterModel)?.SystemID ?? (m as ProjectModel).SystemID).Count(id => id == drain));
            });
            // Only 排水系统 is left in the tree, so 给水系统 has no project left.
            Assert.Equal(new[] { "排水系统" }, tree);
            Assert.Equal(3, rows);
        }

        [Fact]
        public void Merge_summary_keeps_the_chosen_name_with_the_sum_of_the_merged_rows()
        {
            // Two water rows in one system give the summary rows DN20 with 3+4 = 7 and DN25 with
            // 5. Rows 1 and 2 are merged under the DN25 name, so the merged row counts 7+5 = 12.
            var (names, quantity, renamed) = ProgramFixture.Run(() =>
            {
                var define = OpenNew();
                Water("给水系统", "DN20", "3+4");
                Water("给水系统", "DN25", "5");
                define.AddNodes();
                RefreshSum(define);
                Select(Field<DataGridView>(define, "dgv_汇总表"), 1, 2);
                using (ProgramFixture.Answer<Frm_MergeSummary>(f =>
                {
                    f.Controls.OfType<RadioButton>().First(r => r.Text == "镀锌钢管(螺纹) DN25").Checked = true;
                    Field<Button>(f, "bt_OK").PerformClick();
                    return f.DialogResult;
                }))
                    Field<ToolStripMenuItem>(define, "合并汇总ToolStripMenuItem").PerformClick();
                // The merge is recorded under 汇总/重命名. Its single inner entry is a KeyValuePair,
                // whose ToString gives "[key, value]": here the DN20 name mapped to the chosen
                // DN25 name.
                var dic = (Dictionary<string, Dictionary<string, string>>)Static("StaticHelper", "BinaryDeserialize", BllInstance.Dictionarybll.GetModel("汇总", "重命名").value);
                var list = Summary(define);
                return (list.Select(m => m.summaryname).ToArray(), list[1].engineeringquantity, dic.Values.Single().Single().ToString());
            });
            Assert.Equal(new[] { "给水系统", "镀锌钢管(螺纹) DN25" }, names);
            Assert.Equal("12", quantity);
            Assert.Equal("[镀锌钢管(螺纹) DN20, 镀锌钢管(螺纹) DN25]", renamed);
        }

        [Fact]
        public void Merge_summary_of_a_merged_row_into_a_third_keeps_one_row_with_all_three_after_a_refresh()
        {
            // DN20 (7) is first merged into DN25 (5), which then holds 12, and that row is then
            // merged into DN32 (6). After a second RefreshSum, a single row holds 7+5+6 = 18 under
            // the last chosen name.
            var (names, quantity) = ProgramFixture.Run(() =>
            {
                var define = OpenNew();
                Water("给水系统", "DN20", "3+4");
                Water("给水系统", "DN25", "5");
                Water("给水系统", "DN32", "6");
                define.AddNodes();
                RefreshSum(define);
                foreach (var chosen in new[] { "镀锌钢管(螺纹) DN25", "镀锌钢管(螺纹) DN32" })   // DN20 into DN25, then DN25 into DN32
                {
                    // Rows 1 and 2 both times: after the first merge they are the merged DN25 row
                    // and DN32.
                    Select(Field<DataGridView>(define, "dgv_汇总表"), 1, 2);
                    using (ProgramFixture.Answer<Frm_MergeSummary>(f =>
                    {
                        f.Controls.OfType<RadioButton>().First(r => r.Text == chosen).Checked = true;
                        Field<Button>(f, "bt_OK").PerformClick();
                        return f.DialogResult;
                    }))
                        Field<ToolStripMenuItem>(define, "合并汇总ToolStripMenuItem").PerformClick();
                }
                RefreshSum(define);
                var list = Summary(define);
                return (list.Select(m => m.summaryname).ToArray(), list[1].engineeringquantity);
            });
            Assert.Equal(new[] { "给水系统", "镀锌钢管(螺纹) DN32" }, names);
            Assert.Equal("18", quantity);
        }

        [Fact]
        public void Jump_from_a_summary_row_of_merged_systems_asks_which_system_and_shows_its_formulas()
        {
            // Two systems with one row each are merged under 给排水 by writing the merge dictionary
            // directly, in the form the merge window stores. Row 1 is then the merged row, and
            // jumping from it has to ask which system to show.
            var (offered, selected, tab) = ProgramFixture.Run(() =>
            {
                var define = OpenNew();
                Water("给水系统", "DN20", "3+4");
                Water("排水系统", "DN20", "5");
                var ids = BllInstance.Systembll.GetSet().Where(s => s.name == "给水系统" || s.name == "排水系统").Select(s => s.ID);
                BllInstance.Dictionarybll.Save("汇总", "大系统合并", (byte[])Static("StaticHelper", "BinarySerialize", new Dictionary<string, List<string[]>> { { "给排水", new List<string[]> { new[] { "给排水", string.Join(",", ids) } } } }));
                define.AddNodes();
                RefreshSum(define);
                // Tab 2 is selected first, so the switch to tab 0 after the jump shows up in the
                // result.
                Field<TabControl>(define, "tabControl1").SelectedIndex = 2;
                Select(Field<DataGridView>(define, "dgv_汇总表"), 1);
                string[] systems = null;
                using (ProgramFixture.Answer<Frm_ChooseJumpToSystem>(f =>
                {
                    var nodes = Field<TreeView>(f, "treeView1").Nodes[0].Nodes.Cast<TreeNode>().ToArray();
                    // The offered names are sorted because the chooser's order is not what is
                    // checked.
                    systems = nodes.Select(n => n.Text).OrderBy(n => n).ToArray();
                    // Double-clicking 排水系统 through the chooser's handler picks that system.
                    Call(f, "treeView1_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(nodes.First(n => n.Text == "排水系统"), MouseButtons.Left, 2, 0, 0));
                    return f.DialogResult;
                }))
                    Field<ToolStripMenuItem>(define, "汇总定位到计算式表ToolStripMenuItem").PerformClick();
                return (systems, Field<TreeView>(define, "treeView1").SelectedNode.Text, Field<TabControl>(define, "tabControl1").SelectedIndex);
            });
            Assert.Equal(new[] { "排水系统", "给水系统" }.OrderBy(n => n), offered);
            Assert.Equal("排水系统", selected);
            Assert.Equal(0, tab);
        }
    
        [Fact]
        public void Detail_table_of_a_summary_row_counts_the_project_multiple_and_replaces_a_number_in_its_formulas()
        {
            // The project's multiple is 2, so the formula 3+4 counts 7 × 2 = 14 in the detail
            // table. Replacing 4 by 6 gives 3+6 = 9, shown as 18 and saved as 3+6.
            var (before, after, saved) = ProgramFixture.Run(() =>
            {
                var define = OpenNew();
                string id = Water("给水系统", "DN20", "3+4", "2");
                define.AddNodes();
                RefreshSum(define);
                Select(Field<DataGridView>(define, "dgv_汇总表"), 1);
                Field<ToolStripMenuItem>(define, "查询数据源ToolStripMenuItem").PerformClick();
                var detail = Application.OpenForms.OfType<明细表>().Single();
                string total = Field<ToolStripStatusLabel>(detail, "toolStripStatusLabel1").Text;
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                using (ProgramFixture.Answer<Frm_DetailedTableReplacementCalculationFormula>(f =>
                {
                    Field<TextBox>(f, "txt_UpdateBeforeText").Text = "4";
                    Field<TextBox>(f, "txt_UpdateAfterText").Text = "6";
                    Field<Button>(f, "bt_Replace").PerformClick();
                    // The callback closes the dialog itself after the replace, so ShowDialog
                    // returns.
                    f.Close();
                    return f.DialogResult;
                }))
                    Field<Button>(detail, "bt_Replace").PerformClick();
                string shown = Field<ToolStripStatusLabel>(detail, "toolStripStatusLabel1").Text;
                detail.Close();
                return (total, shown, BllInstance.Waterbll.GetModel(id).calc);
            });
            Assert.Equal("共1条，合计：14", before);
            Assert.Equal("共1条，合计：18", after);
            Assert.Equal("3+6", saved);
        }

        [Fact]
        public void Detail_table_replacement_with_nothing_clears_only_the_searched_number()
        {
            // Replacing 4 by nothing removes only that number, so 3+4 becomes 3+ and the operator
            // stays.
            string saved = ProgramFixture.Run(() =>
            {
                var define = OpenNew();
                string id = Water("给水系统", "DN20", "3+4");
                define.AddNodes();
                RefreshSum(define);
                Select(Field<DataGridView>(define, "dgv_汇总表"), 1);
                Field<ToolStripMenuItem>(define, "查询数据源ToolStripMenuItem").PerformClick();
                var detail = Application.OpenForms.OfType<明细表>().Single();
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                using (ProgramFixture.Answer<Frm_DetailedTableReplacementCalculationFormula>(f =>
                {
                    Field<TextBox>(f, "txt_UpdateBeforeText").Text = "4";
                    Field<TextBox>(f, "txt_UpdateAfterText").Text = "";
                    Field<Button>(f, "bt_Replace").PerformClick();
                    f.Close();
                    return f.DialogResult;
                }))
                    Field<Button>(detail, "bt_Replace").PerformClick();
                detail.Close();
                return BllInstance.Waterbll.GetModel(id).calc;
            });
            Assert.Equal("3+", saved);
        }

        [Fact]
        public void Detail_table_of_each_power_row_totals_its_summary_row_and_offers_the_replacement_for_records_only()
        {
            // One power row with multiple 2 and the formula [走配管部分]5+6+[预留]1.5. The conduit SC20
            // and 开槽 rows count only the part under 走配管部分: (5+6) × 2 = 22. The wire BV-3*2.5
            // counts the whole 12.5 × 2 = 25. The box's own row shows 2 and offers no replacement,
            // while the record rows do; Skip(1) drops the heading row.
            var rows = ProgramFixture.Run(() => DataSources(() => CalcWindowSteps.PowerRowOfMultipleTwoSummed(("名称", "BV-3*2.5"), ("导管规格", "SC20"), ("计算式", "[走配管部分]5+6+[预留]1.5"))));
            Assert.Equal(new[] { "请输入配电箱名1 2 共1条，合计：2 False", "SC20 22 共1条，合计：22 True", "开槽 22 共1条，合计：22 True", "BV-3*2.5 25 共1条，合计：25 True" }, rows.Skip(1));
        }

        /// <summary>On the program's UI thread: 查询数据源 on each row of the summary the step leaves: the row's name and quantity, the count and total its detail table shows, and whether it offers 替换计算式.</summary>
        static string[] DataSources(Func<DefineForm> step)
        {
            // For each summary row in turn: select it, open its detail table, and read the status
            // text and whether bt_Replace is enabled. Single needs each click to leave one detail
            // window open. The windows are closed in finally even when a step throws.
            using (ProgramFixture.AnswerNotices(DialogResult.No))
                try
                {
                    var define = step();
                    return Summary(define).Select((sum, row) =>
                    {
                        Select(Field<DataGridView>(define, "dgv_汇总表"), row);
                        Field<ToolStripMenuItem>(define, "查询数据源ToolStripMenuItem").PerformClick();
                        var detail = Application.OpenForms.OfType<明细表>().Single();
                        return sum.summaryname + " " + sum.engineeringquantity + " " + Field<ToolStripStatusLabel>(detail, "toolStripStatusLabel1").Text + " " + Field<Button>(detail, "bt_Replace").Enabled;
                    }).ToArray();
                }
                finally { CalcWindowSteps.CloseWindows(); }
        }

        [Fact]
        public void Detail_table_of_each_lamp_row_of_both_lamp_windows_lists_its_lamps_and_totals_its_summary_row()
        {
            // The lamp window's counts are twice the security panel's, 10 against 5 and 8 against
            // 4, for the floor of 2 storeys. The heading rows show no quantity and no records, and
            // no lamp row offers a replacement.
            var rows = ProgramFixture.Run(() => DataSources(() =>
            {
                CalcWindowSteps.LampsSaved(1, new CADLocation.InteropLayer("一层", "1", "2", "", ""));   // a floor of 2 storeys
                CalcWindowSteps.SecurityLampPanel();
                var define = CalcWindowSteps.Table();
                RefreshSum(define);
                return define;
            }));
            Assert.Equal(new[] { "灯具  共0条，合计：0 False", "筒灯 10W 10 共1条，合计：10 False", "吸顶灯 20W 8 共1条，合计：8 False", "安防系统  共0条，合计：0 False", "筒灯 10W 5 共1条，合计：5 False", "吸顶灯 20W 4 共1条，合计：4 False" }, rows);
        }

        [Fact]
        public void Double_click_on_a_lamp_term_of_the_detail_table_selects_its_own_lamp_row_in_its_system()
        {
            // A second 筒灯 10W row with count 1 is written into the panel, so the 安防系统 筒灯 detail
            // table has two terms, and each double-click must select its own row.
            var selected = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.LampsSaved();
                        CalcWindowSteps.SecurityLampPanel();
                        var lamps = BllInstance.Lampsbll.GetSet();   // a second 筒灯 10W row in the panel, 1 under 一层
                        // The key the panel's rows are stored under is taken from the first lamp
                        // whose SystemID contains a dot.
                        string key = lamps.First(l => l.SystemID.Contains(".")).SystemID;
                        // An entry for row 2 comes first, then its three cell values by column
                        // index 0 to 2.
                        lamps.Add(new LampsModel(key, 2, null));
                        lamps.AddRange(new[] { "筒灯", "10W", "1" }.Select((value, c) => new LampsModel(key, 2, c, value, null, null)));
                        // Fill writes the whole list back, the old entries and the new ones
                        // together.
                        BllInstance.Lampsbll.Fill(lamps);
                        var define = CalcWindowSteps.Table();
                        RefreshSum(define);
                        var result = new List<string>();
                        // Heading rows, whose datatype is SystemModel, are skipped because their
                        // detail tables list no records.
                        foreach (var (sum, row) in Summary(define).Select((sum, row) => (sum, row)).Where(t => t.sum.datatype != "SystemModel"))
                        {
                            Select(Field<DataGridView>(define, "dgv_汇总表"), row);
                            Field<ToolStripMenuItem>(define, "查询数据源ToolStripMenuItem").PerformClick();
                            var detail = Application.OpenForms.OfType<明细表>().Single();
                            for (int term = 0; term < Field<DataGridView>(detail, "dataGridView1").Rows.Count; term++)
                            {
                                // Before each double-click the big table is put on the other
                                // system, so the selection read afterwards can only come from the
                                // jump.
                                CalcWindowSteps.Shown(sum.systemtype == "灯具" ? "安防系统" : "灯具", "dgv_计算式表");   // the tree on the other system
                                Call(detail, "dataGridView1_CellDoubleClick", null, new DataGridViewCellEventArgs(0, term));
                                result.Add(Field<TreeView>(define, "treeView1").SelectedNode.Text + " " + string.Join(",", Field<DataGridView>(define, "dgv_计算式表").SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["名称"].Value + " " + r.Cells["计算式"].Value)));
                            }
                        }
                        return result.ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The 安防系统 筒灯 row yields two selections, the original 3+2 and the added 1, in the
            // detail table's order.
            Assert.Equal(new[] { "灯具 筒灯:10W [一层]3+2", "灯具 吸顶灯:20W [一层]4", "安防系统 筒灯:10W [一层]3+2", "安防系统 筒灯:10W [一层]1", "安防系统 吸顶灯:20W [一层]4" }, selected);
        }

        [Fact]
        public void Detail_table_of_a_low_voltage_wire_row_offers_no_replacement_that_would_list_nothing()
        {
            // A 电力金具 row RVV-2*1.0 with 3+4 counts 7. Its detail table lists the record but keeps
            // bt_Replace disabled.
            var rows = ProgramFixture.Run(() => DataSources(() =>
            {
                var weak = CalcWindowSteps.LowVoltageMaterial("电力金具");
                var grid = Field<DataGridView>(weak, "dgv_data");
                CalcWindowSteps.Type(grid, 0, "名称", "RVV-2*1.0");
                CalcWindowSteps.Type(grid, 0, "计算式", "3+4");
                CalcWindowSteps.Click(weak, "bt_Save_Click");
                var define = CalcWindowSteps.Table();
                define.AddNodes();
                RefreshSum(define);
                return define;
            }));
            Assert.Equal(new[] { "RVV-2*1.0 7 共1条，合计：7 False" }, rows.Skip(1));
        }

        [Fact]
        public void A_lamp_panel_row_whose_count_was_read_empty_from_the_drawing_adds_nothing_to_the_formula_table()
        {
            // 吸顶灯's count cell, 4 in the panel, is set to DBNull, so only 筒灯 with [一层]3+2 = 5
            // reaches the formula table.
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        OpenNew();
                        CalcWindowSteps.SecurityLampPanel();
                        var lamps = BllInstance.Lampsbll.GetSet();
                        lamps.First(l => "4".Equals(l.cellValue)).cellValue = DBNull.Value;   // 吸顶灯's count cell, empty in the drawing's table
                        BllInstance.Lampsbll.Fill(lamps);
                        return CalcWindowSteps.Shown("安防系统", "dgv_计算式表");
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(new[] { "安防系统", "筒灯:10W [一层]3+2 5" }, shown);
        }
    
        [Fact]
        public void Find_and_replace_rewrites_a_number_in_the_selected_water_formulas()
        {
            var (shown, saved) = ProgramFixture.Run(() =>
            {
                // The find-and-replace window lists water rows only for what is ticked in its
                // trees, so 给排水 and every texture, size and position node are ticked first.
                var define = OpenNew();
                string id = Water("给水系统", "DN20", "3+4");
                define.AddNodes();
                Call(define, "FindAndReplace");
                var find = Application.OpenForms.OfType<BigTableFindAndReplace>().Single();
                Field<TreeView>(find, "tree_systemandproject").Nodes["给排水"].Checked = true;
                foreach (var tree in new[] { "tree_watertexture", "tree_waterspecification", "tree_waterposition" })
                    foreach (TreeNode node in Field<TreeView>(find, tree).Nodes) node.Checked = true;
                var grid = Field<DataGridView>(find, "dgv_water");
                // All listed rows are selected so the replacement acts on each of them.
                grid.SelectAll();
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                using (ProgramFixture.Answer<Frm_ReplacementCalculationFormula>(f =>
                {
                    Field<TextBox>(f, "txt_UpdateBeforeText").Text = "4";
                    Field<TextBox>(f, "txt_UpdateAfterText").Text = "6";
                    Field<Button>(f, "bt_Replace").PerformClick();
                    f.Close();
                    return f.DialogResult;
                }))
                    Field<Button>(find, "bt_WaterReplaceCalc").PerformClick();
                // The grid is read after the replace to show that it refreshes the formula as well
                // as saving it.
                var calcs = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["计算式"].Value?.ToString()).ToArray();
                find.Close();
                return (calcs, BllInstance.Waterbll.GetModel(id).calc);
            });
            Assert.Equal(new[] { "3+6" }, shown);
            Assert.Equal("3+6", saved);
        }

        [Fact]
        public void Replacement_formula_window_with_nothing_to_put_in_clears_only_the_searched_number()
        {
            // Default query method: replacing 4 by nothing in 3+4 leaves 3+.
            Assert.Equal("3+", ReplacedFormula("3+4", null, "4", ""));
        }
    
        [Fact]
        public void Replacement_formula_window_in_contains_mode_replaces_the_found_digits_inside_the_number()
        {
            // 包含 mode replaces the digit 5 inside 7.25, giving 7.28.
            Assert.Equal("7.28", ReplacedFormula("7.25", "包含", "5", "8"));
        }

        [Fact]
        public void A_formula_with_an_unclosed_bracket_has_its_numbers_rounded_and_is_kept_otherwise()
        {
            // Eval rounds each number to 2 decimals, 1.254 to 1.25, and returns the text with the
            // open bracket kept instead of failing.
            Assert.Equal("(1.25+2", Static("StaticHelper", "Eval", "(1.254+2", 2));
        }

        /// <summary>A new water row of formula calc put through 替换计算式 (Frm_ReplacementCalculationFormula, opened as the find-and-replace window opens it) with the query method (null: the window's own), search text and replacement: the formula saved.</summary>
        static string ReplacedFormula(string calc, string method, string before, string after) => ProgramFixture.Run(a =>
        {
            // The four values travel through Run's argument array: a[0] is the formula, a[1] the
            // query method or null, a[2] the search text, a[3] the replacement. The window gets
            // the category 给排水, the row's ID and 埋地水平, the position name Water gives the row.
            OpenNew();
            string id = Water("给水系统", "DN20", a[0]);
            using (ProgramFixture.AnswerNotices(DialogResult.Yes))
            using (ProgramFixture.Answer<Frm_ReplacementCalculationFormula>(f =>
            {
                if (a[1] != null) Field<ComboBox>(f, "com_QueryMethod").SelectedItem = a[1];
                Field<TextBox>(f, "txt_UpdateBeforeText").Text = a[2];
                Field<TextBox>(f, "txt_UpdateAfterText").Text = a[3];
                Field<Button>(f, "bt_Replace").PerformClick();
                f.Close();
                return f.DialogResult;
            }))
                new Frm_ReplacementCalculationFormula("给排水", new List<string> { id }, new List<string> { "埋地水平" }).ShowDialog();
            return BllInstance.Waterbll.GetModel(id).calc;
        }, new[] { calc, method, before, after });
    
        [Fact]
        public void Replacement_formula_window_of_power_rows_lists_the_row_under_a_ticked_remark_beside_one_without_remarks()
        {
            // The lighting box gets two rows, 3+4 without a remark and [标注]5+6. The window is
            // opened with 全选 and 标注 and lists only the row carrying 标注, with both columns showing
            // its formula.
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "计算式", "3+4");
                        CalcWindowSteps.Type(grid, 1, "计算式", "[标注]5+6");
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        var box = (ElectricalBasicModel)Field<TreeView>(power, "tree_EleBox").Nodes[0].Nodes[0].Tag;
                        var ids = BllInstance.Electricalbll.GetList(new[] { box.ID }).Select(e => e.ID).ToList();
                        // Opened as the find-and-replace window of the big table opens it.
                        var window = new Frm_ReplacementCalculationFormula("电气", ids, new List<string> { "全选", "标注" });
                        window.Show();
                        // The window's grid is bound to a DataView, and each row is read as
                        // 原计算式|计算式.
                        return ((System.Data.DataView)Field<DataGridView>(window, "dataGridView1").DataSource).Cast<System.Data.DataRowView>().Select(r => r["原计算式"] + "|" + r["计算式"]).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(new[] { "[标注]5+6|[标注]5+6" }, shown);
        }

        [Theory]
        [InlineData("Frm_ReplacementCalculationFormula", "", null, "", "")]                          // 清空 empties the saved formula as the grid shows it
        [InlineData("Frm_DetailedTableReplacementCalculationFormula", "", null, "", "")]
        [InlineData("Frm_ReplacementCalculationFormula", "5", "[标注]6+6", "7", "[标注]6+6")]         // 原计算式 typed over without the searched number
        [InlineData("Frm_DetailedTableReplacementCalculationFormula", "5", "[标注]6+6", "7", "[标注]6+6")]
        public void Replacement_windows_of_a_power_row_save_its_whole_formula_as_replaced(string window, string before, string typed, string after, string saved)
        {
            // In the first case, an empty search with nothing typed saves an empty formula. In the
            // second, 原计算式 is typed over as [标注]6+6, which holds no 5, so replacing 5 by 7 changes
            // nothing and the typed formula is saved whole.
            Assert.Equal(saved, ProgramFixture.Run(a =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        CalcWindowSteps.Type(Field<DataGridView>(power, "dgv_data"), 0, "计算式", "[标注]5+6");
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        var box = (ElectricalBasicModel)Field<TreeView>(power, "tree_EleBox").Nodes[0].Nodes[0].Tag;
                        var ids = BllInstance.Electricalbll.GetList(new[] { box.ID }).Select(e => e.ID).ToList();
                        // Opened as the big table's find-and-replace or the detail table opens it, on the row's remark.
                        var replace = (Form)Activator.CreateInstance(typeof(FormParent).Assembly.GetType("ALRELIN._0._1." + a[0]), "电气", ids, new List<string> { "标注" });
                        replace.Show();
                        Field<TextBox>(replace, "txt_UpdateBeforeText").Text = a[1];
                        // null leaves 原计算式 as the window loaded it.
                        if (a[2] != null) Field<DataGridView>(replace, "dataGridView1").Rows[0].Cells["原计算式"].Value = a[2];
                        Field<TextBox>(replace, "txt_UpdateAfterText").Text = a[3];
                        Field<Button>(replace, "bt_Replace").PerformClick();
                        return BllInstance.Electricalbll.GetList(new[] { box.ID }).Single().ExtCalc;
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            }, new[] { window, before, typed, after }));
        }

        [Fact]
        public void Replace_window_replaces_a_whole_number_in_the_ticked_formulas_and_reports_each_change()
        {
            // Frm_Replace works on a DataView whose rows carry the formula and an obj array
            // holding the model type and a source DataRow with ID and calc. A full-word replace of
            // 4 by 6 turns 14+4 into 14+6 and leaves the 4 inside 14.
            var (reported, saved, id) = ProgramFixture.Run(() =>
            {
                OpenNew();
                string water = Water("给水系统", "DN20", "14+4");
                var source = new System.Data.DataTable();
                foreach (var column in "ID,calc".Split(',')) source.Columns.Add(column);
                var view = new System.Data.DataTable();
                view.Columns.Add("计算式");
                view.Columns.Add("obj", typeof(object));
                view.Rows.Add("14+4", new object[] { typeof(WaterModel), source.Rows.Add(water, "14+4") });
                var replace = new Frm_Replace(view.DefaultView);
                var changes = new List<string>();
                // action receives the changes; each change's items after the first are joined,
                // giving the row ID and the new formula.
                replace.action = list => changes.AddRange(list.Select(change => string.Join(" ", change.Skip(1))));
                replace.Show();
                Field<CheckBox>(replace, "ch_FullWordReplacement").Checked = true;
                Field<ComboBox>(replace, "com_find").Text = "4";
                Field<ComboBox>(replace, "com_replace").Text = "6";
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                    Field<Button>(replace, "bt_replace").PerformClick();
                replace.Close();
                return (changes.ToArray(), BllInstance.Waterbll.GetModel(water).calc, water);
            });
            Assert.Equal("14+6", saved);
            Assert.Equal(new[] { id + " 14+6" }, reported);
        }

        [Fact]
        public void Replacement_formula_window_saves_the_replaced_formulas_and_shows_them_again()
        {
            // Frm_ReplacementFormula is opened on the row's ID with an empty action delegate for
            // it to call. The full-word replace saves 14+6, and the grid shows the formula with
            // its position remark, [埋地水平]14+6.
            var (shown, saved) = ProgramFixture.Run(() =>
            {
                OpenNew();
                string id = Water("给水系统", "DN20", "14+4");
                string[] rows = null;
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                using (ProgramFixture.Answer<Frm_ReplacementFormula>(f =>
                {
                    Field<CheckBox>(f, "ch_FullWordReplacement").Checked = true;
                    Field<ComboBox>(f, "com_find").Text = "4";
                    Field<ComboBox>(f, "com_replace").Text = "6";
                    Field<Button>(f, "bt_replace").PerformClick();
                    rows = ((System.Data.DataView)Field<DataGridView>(f, "dataGridView1").DataSource).Cast<System.Data.DataRowView>().Select(r => r["汇总计算式"].ToString()).ToArray();
                    return DialogResult.OK;
                }))
                    new Frm_ReplacementFormula("给排水", id) { action = () => { } }.ShowDialog();
                return (rows, BllInstance.Waterbll.GetModel(id).calc);
            });
            Assert.Equal("14+6", saved);
            Assert.Equal(new[] { "[埋地水平]14+6" }, shown);
        }

        [Fact]
        public void Multiply_by_a_factor_wraps_the_selected_low_voltage_formulas_and_then_swaps_the_factor()
        {
            // A texture under 线缆 is saved first so the tree has a node to open. Multiplying 3+4 by
            // 3 wraps it as (3+4)*3, and multiplying by 5 afterwards swaps the factor instead of
            // wrapping again.
            var formulas = ProgramFixture.Run(() =>
            {
                OpenNew("安防系统");
                BllInstance.Texturebll.Save(new TextureModel { ID = Guid.NewGuid().ToString(), name = "超五类网线", systemName = "弱电智能化", textureType = "线缆" });
                var window = Toolbar<弱电智能化计算窗口>(MenuEnum.Weak);
                var node = Field<TreeView>(window, "tree_Texture").Nodes["线缆"].Nodes[0];
                Call(window, "tree_Texture_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                var grid = Field<DataGridView>(window, "dgv_data");
                grid.Rows[0].Cells["计算式"].Value = "3+4";
                var shown = new List<string>();
                foreach (int factor in new[] { 3, 5 })
                {
                    grid.ClearSelection();
                    grid.Rows[0].Cells["计算式"].Selected = true;
                    using (ProgramFixture.Answer<Frm_Multipliedbymultiple>(f =>
                    {
                        Field<NumericUpDown>(f, "numericUpDown1").Value = factor;
                        Field<Button>(f, "bt_OK").PerformClick();
                        return f.DialogResult;
                    }))
                        Field<ToolStripMenuItem>(window, "乘倍数ToolStripMenuItem").PerformClick();
                    shown.Add(grid.Rows[0].Cells["计算式"].Value.ToString());
                }
                window.Close();
                return shown.ToArray();
            });
            Assert.Equal(new[] { "(3+4)*3", "(3+4)*5" }, formulas);
        }

        /// <summary>A rule table of a size and a factor column, a row per "size=factor".</summary>
        static EdTable RuleRows(params string[] rows)
        {
            var table = new EdTable("规则");
            table.Columns.Add(new EdColumn("规格", 0));
            table.Columns.Add(new EdColumn("系数", 1));
            // Each string is split on = into the size cell and the factor cell.
            foreach (string row in rows) table.AddRow(row.Split('='));
            return table;
        }

        /// <summary>
        /// Reads a rule table back into size=factor strings, the form RuleRows takes.
        /// </summary>
        static string[] RuleRows(EdTable table) => table.Rows.Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();

        static string[] RuleRows(DataGridView grid) => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();

        /// <summary>The ancillary works' rule table opened on the rule, with the rules it is saved among as 附属工程 holds them.</summary>
        static 计算规则表 RuleTable(Rules rules, object rule, ReCalcType type)
        {
            附属工程.rules = rules;
            var table = new 计算规则表(new DefaultKeyValue("规则", null, rule, type));
            table.Show();
            return table;
        }

        /// <summary>The rules the rule table saved, read as 附属工程 reads them; the file is removed (none is shipped).</summary>
        static Rules SavedRules()
        {
            // The path comes from ExtensionFilePath for 附属工程计算规则. Deleting the file after reading
            // it keeps one test from reading another's rules.
            string path = (string)Static("StaticHelper", "ExtensionFilePath", ExtensionEnum.附属工程计算规则);
            var rules = (Rules)SerializableHelp.Read(path);
            File.Delete(path);
            return rules;
        }

        [Fact]
        public void Pipe_rack_rule_table_shows_and_saves_the_table_of_the_chosen_type_at_the_height()
        {
            // Two rack tables at height 3: horizontal DN50 at 0.5 and vertical at 0.8. rd2 shows
            // the vertical table, and rd1 goes back to the horizontal one, whose factor is edited
            // to 0.6. Saving keeps both racks, the vertical one unchanged.
            var (shown, saved) = ProgramFixture.Run(() =>
            {
                var racks = new PipingRacks("水平管道", 3);
                racks.racks.Add(new PipingRack("水平管道", 3) { dt = RuleRows("DN50=0.5") });
                racks.racks.Add(new PipingRack("垂直管道", 3) { dt = RuleRows("DN50=0.8") });
                var table = RuleTable(new Rules { pipingrack = racks }, racks, ReCalcType.PipingRacks);
                var grid = Field<DataGridView>(table, "dgv_PipingRack");
                var rows = new List<string>(RuleRows(grid));
                Field<RadioButton>(table, "rd2").Checked = true;   // 管道垂直
                rows.AddRange(RuleRows(grid));
                Field<RadioButton>(table, "rd1").Checked = true;   // 管道水平
                grid.Rows[0].Cells[1].Value = "0.6";
                Field<Button>(table, "btn_PipingRack").PerformClick();
                return (rows.ToArray(), SavedRules().pipingrack.racks.Select(r => r.Type + ":" + string.Join(",", RuleRows(r.dt))).ToArray());
            });
            Assert.Equal(new[] { "DN50=0.5", "DN50=0.8" }, shown);
            Assert.Equal(new[] { "水平管道:DN50=0.6", "垂直管道:DN50=0.8" }, saved);
        }

        [Fact]
        public void Tray_rack_rule_table_follows_the_height_typed_after_the_hanger_type_is_chosen_and_saves_its_table()
        {
            // Three tray tables: 等边角钢支架 at height 3, and the hanger type at 3 and at 4. Checking
            // rd5 shows the hanger's table at 3 (2.3); typing 4 shows its table at 4 (2.4) and
            // leaves rd5 checked. The edit to 2.5 lands in that table only, and the saved type and
            // height become the hanger at 4.
            var (shown, saved) = ProgramFixture.Run(() =>
            {
                var trays = new PontRacks("等边角钢支架", 3);
                foreach (var (type, height, factor) in new[] { ("等边角钢支架", 3, "1.2"), ("通丝螺杆吊臂支架", 3, "2.3"), ("通丝螺杆吊臂支架", 4, "2.4") })
                    trays.racks.Add(new PontRack(type, height) { dt = RuleRows("200*100=" + factor) });
                var table = RuleTable(new Rules { pontRack = trays }, trays, ReCalcType.PontRacks);
                var grid = Field<DataGridView>(table, "dgv_PontRack");
                var rows = new List<string>(RuleRows(grid));
                var hanger = Field<RadioButton>(table, "rd5");
                hanger.Checked = true;
                rows.AddRange(RuleRows(grid));
                Field<TextBox>(table, "tx_PontHeight").Text = "4";
                rows.AddRange(RuleRows(grid));
                rows.Add(hanger.Checked ? "checked" : "unchecked");
                grid.Rows[0].Cells[1].Value = "2.5";
                Field<Button>(table, "btn_PontRack").PerformClick();
                var read = SavedRules().pontRack;
                return (rows.ToArray(), new[] { read.type + " " + read.height }.Concat(read.racks.Select(r => r.Type + " " + r.Height + ":" + string.Join(",", RuleRows(r.dt)))).ToArray());
            });
            Assert.Equal(new[] { "200*100=1.2", "200*100=2.3", "200*100=2.4", "checked" }, shown);
            Assert.Equal(new[] { "通丝螺杆吊臂支架 4", "等边角钢支架 3:200*100=1.2", "通丝螺杆吊臂支架 3:200*100=2.3", "通丝螺杆吊臂支架 4:200*100=2.5" }, saved);
        }

        [Fact]
        public void Rack_rule_tables_saved_at_a_height_without_a_table_close_and_keep_their_tables()
        {
            // None of the three rule sets has a table at height 5, so each grid shows 0 rows.
            // Saving closes the window, records height 5 and keeps the height-3 tables.
            var (closed, saved) = ProgramFixture.Run(() =>
            {
                var pipes = new PipingRacks("水平管道", 3);
                pipes.racks.Add(new PipingRack("水平管道", 3) { dt = RuleRows("DN50=0.5") });
                var warms = new PipingRack_Warms("水平管道", 3);
                warms.racks.Add(new PipingRack_Warm { Type = "水平管道", Height = 3, dt = RuleRows("DN50=0.7") });
                var trays = new PontRacks("等边角钢支架", 3);
                trays.racks.Add(new PontRack("等边角钢支架", 3) { dt = RuleRows("200*100=1.2") });
                var rules = new Rules { pipingrack = pipes, pipingrack_Warm = warms, pontRack = trays };
                var shown = new List<string>();
                // Each tuple names the rule, its ReCalcType, and the height box, grid and save
                // button of its page.
                foreach (var (rule, type, box, grid, button) in new[] { ((object)pipes, ReCalcType.PipingRacks, "tx_PipeHeight", "dgv_PipingRack", "btn_PipingRack"),
                    (warms, ReCalcType.PipingRack_Warms, "tx_PipeHeight1", "dgv_KeepWarmPipingRack", "btn_KeepWarmPipingRack"), (trays, ReCalcType.PontRacks, "tx_PontHeight", "dgv_PontRack", "btn_PontRack") })
                {
                    var table = RuleTable(rules, rule, type);
                    Field<TextBox>(table, box).Text = "5";
                    shown.Add(Field<DataGridView>(table, grid).RowCount + " rows");
                    Field<Button>(table, button).PerformClick();
                    shown.Add(table.IsDisposed ? "closed" : "open");
                }
                var read = SavedRules();
                return (shown.ToArray(), new[] { read.pipingrack.height + ":" + string.Join(",", RuleRows(read.pipingrack.racks[0].dt)),
                    read.pipingrack_Warm.height + ":" + string.Join(",", RuleRows(read.pipingrack_Warm.racks[0].dt)), read.pontRack.height + ":" + string.Join(",", RuleRows(read.pontRack.racks[0].dt)) });
            });
            Assert.Equal(new[] { "0 rows", "closed", "0 rows", "closed", "0 rows", "closed" }, closed);
            Assert.Equal(new[] { "5:DN50=0.5", "5:DN50=0.7", "5:200*100=1.2" }, saved);
        }

        [Fact]
        public void Insulation_and_anticorrosion_rule_tables_save_their_own_edited_rows()
        {
            // Only the insulation and anticorrosion tables are edited, to 0.9. The brush table is
            // never opened and keeps 0.1, so each save writes only its own table.
            var saved = ProgramFixture.Run(() =>
            {
                var rules = new Rules { brush = new PipeBrush { dt = RuleRows("DN50=0.1") }, pipekeepwarm = new PipeKeepwarm { dt = RuleRows("DN50=0.5") }, aczoiling = new Aczoiling { dt = RuleRows("DN50=0.3") } };
                foreach (var (rule, type, grid, button) in new[] { ((object)rules.pipekeepwarm, ReCalcType.PipeKeepwarm, "dgv_KeepWarm", "btn_KeepWarm"), (rules.aczoiling, ReCalcType.Aczoiling, "dgv_Aczoiling", "btn_Acoziling") })
                {
                    var table = RuleTable(rules, rule, type);
                    Field<DataGridView>(table, grid).Rows[0].Cells[1].Value = "0.9";
                    Field<Button>(table, button).PerformClick();
                }
                var read = SavedRules();
                return new[] { read.brush.dt, read.pipekeepwarm.dt, read.aczoiling.dt }.Select(t => string.Join(",", RuleRows(t))).ToArray();
            });
            Assert.Equal(new[] { "DN50=0.1", "DN50=0.9", "DN50=0.9" }, saved);
        }

        [Fact]
        public void Sprinkler_rule_table_saves_the_rule_that_the_pipe_window_reads_back()
        {
            // A random level from 2 to 98 (Next excludes 99), so the value read back cannot match
            // one left over from before.
            string level = new Random().Next(2, 99).ToString();
            var (shown, heights) = ProgramFixture.Run(level =>
            {
                OpenNew("给水系统");
                // Opens the pipe window from the Spray toolbar button, and its rule table from
                // toolStripButton8.
                喷淋管道统计计算规则表 Rules()
                {
                    var window = Toolbar<水管识别>(MenuEnum.Spray);
                    Field<ToolStripButton>(window, "toolStripButton8").PerformClick();
                    return Application.OpenForms.OfType<喷淋管道统计计算规则表>().Single();
                }
                var table = Rules();
                Field<TextBox>(table, "txt_selectLevel").Text = level;
                var grid = Field<DataGridView>(table, "dgv_heights");
                grid.Rows.Clear();
                grid.Rows.Add("2.5", "1.2");
                Field<Button>(table, "bt_OK").PerformClick();
                // The pipe window is closed so the second Rules() opens a new one, which reads the
                // saved rule.
                Application.OpenForms.OfType<水管识别>().Single().Close();
                table = Rules();
                // IsNewRow leaves out the grid's empty row for adding entries.
                var read = (Field<TextBox>(table, "txt_selectLevel").Text, Field<DataGridView>(table, "dgv_heights").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray());
                table.Close();
                Application.OpenForms.OfType<水管识别>().Single().Close();
                return read;
            }, level);
            Assert.Equal(level, shown);
            Assert.Equal(new[] { "2.5=1.2" }, heights);
        }
    }
}
