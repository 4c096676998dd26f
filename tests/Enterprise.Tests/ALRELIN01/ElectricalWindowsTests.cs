/*
 * Drives the program's calculation windows the way a user would, then checks what the windows show
 * and what the data layer (BllInstance) holds afterwards. CalcWindowSteps strings together the
 * user steps: open a file, add a system, pick a tree node, type into a cell, click a handler. The
 * tests combine these steps inside ProgramFixture.Run, so the work happens on the program's UI
 * thread. Handlers and private controls are reached by name through Call and Field. Each test
 * wraps its steps in a dialog-answering scope. Its finally block closes every window but the main
 * one, and it restores any static setting it changed, such as CableType, so that later tests in
 * the shared program start from the same state.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using CADLocation;
using Xunit;
using static Enterprise.Tests.ALRELIN01.Members;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>
    /// Steps of the calculation windows as a user takes them, on the program's UI thread (call inside ProgramFixture.Run).
    /// </summary>
    static class CalcWindowSteps
    {
        /// <summary>
        /// The handler is called directly by its name with EventArgs.Empty, because no real click
        /// happens. Sender defaults to null. Callers pass a sender only to handlers that read it,
        /// such as a menu item or a text box.
        /// </summary>
        public static void Click(object o, string handler, object sender = null) => Call(o, handler, sender, EventArgs.Empty);

        /// <summary>
        /// The last match in Application.OpenForms is taken, so a window opened by the step just
        /// before is the one returned. If no form of type T is open, Last throws
        /// InvalidOperationException.
        /// </summary>
        public static T Window<T>() where T : Form => Application.OpenForms.OfType<T>().Last();

        /// <summary>文件→打开 on a new project file.</summary>
        public static void OpenNewFile(string quota = "18")
        {
            // The quota defaults to "18". That is the same key the tests use for
            // StaticHelper.CommunalTabledics and pass to AddCircuitToSummary, so tables and
            // summaries are read for the quota the file was made with.
            string file = ProgramFixture.NewProjectFile(quota);
            Call(ProgramFixture.Main, "Open", new FileInfo(file));
        }

        /// <summary>
        /// The big table is the first control on the main window's selected tab. The cast throws if
        /// that tab holds anything else, so a file must already be open.
        /// </summary>
        public static DefineForm Table() => (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];

        /// <summary>A new file's 照明系统 in the power window, one box added to it; the window.</summary>
        public static 强电计算窗口 LightingBox()
        {
            OpenNewFile();
            AddSystem("电气", "照明系统");
            var window = Window<强电计算窗口>();
            // The section root is selected before 添加配电箱 is clicked. The new box therefore lands
            // under tree.Nodes[0], and the tests later read it back as Nodes[0].Nodes[0], with its
            // model in the node's Tag.
            var tree = Field<TreeView>(window, "tree_EleBox");
            tree.SelectedNode = tree.Nodes[0];
            Click(window, "添加配电箱ToolStripMenuItem_Click");
            return window;
        }

        /// <summary>A new file's 安防系统 in the low-voltage window, the first material under the given type shown; the window.</summary>
        public static 弱电智能化计算窗口 LowVoltageMaterial(string type)
        {
            OpenNewFile();
            AddSystem("弱电智能化", "安防系统");
            var window = Window<弱电智能化计算窗口>();
            var tree = Field<TreeView>(window, "tree_Texture");
            // tree.Nodes[type] looks a node up by its key. If the material type is absent, the
            // lookup gives null and .Nodes throws. The NodeMouseClick handler is invoked with
            // hand-built event args because setting a selection does not raise it.
            Call(window, "tree_Texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[type].Nodes[0], MouseButtons.Left, 1, 0, 0));
            return window;
        }

        /// <summary>A new file's 灯具 system, 筒灯 10W 3+2 and 吸顶灯 20W 4 typed under 一层 in 灯具计算窗口 (the table as 读取表单 hands it over from the drawing, 一层 given the layer floor), saved the given times and the window closed.</summary>
        public static void LampsSaved(int saves = 1, InteropLayer floor = null)
        {
            // The 筒灯 cell under 一层 is handed over empty and then typed as "3+2" through the grid,
            // so that value goes through the window's own edit handlers rather than the import.
            // Saving is repeated `saves` times; the summing test passes 3 to show that repeated
            // saves are not counted more than once.
            OpenNewFile();
            AddSystem("灯具", "灯具");
            var lamps = Window<灯具计算窗口>();
            var table = new System.Data.DataTable();
            // Column names follow the table that 读取表单 builds from the drawing: 设备名称 and 型号规格
            // first, then one column per floor.
            foreach (string column in new[] { "设备名称", "型号规格", "一层" }) table.Columns.Add(column);
            table.Rows.Add("筒灯", "10W", "");
            table.Rows.Add("吸顶灯", "20W", "4");
            Call(lamps, "GetTableMethod", table);
            var grid = Field<DataGridView>(lamps, "dataGridView1");
            Type(grid, 0, grid.Columns[2].Name, "3+2");
            // The floor goes into the Tag of the third column, the 一层 column, after the table is
            // loaded. With floor null the Tag stays null and no storey count applies.
            grid.Columns[2].Tag = floor;
            for (int i = 0; i < saves; i++) Click(lamps, "btn_update_Click");
            lamps.Close();
        }

        /// <summary>The rows a grid of the big table shows for a system picked in its tree: 名称 计算式 结果 of each row not blank.</summary>
        public static string[] Shown(string system, string grid)
        {
            var define = Table();
            var tv = Field<TreeView>(define, "treeView1");
            // tv.Nodes[0].Nodes[system] finds the system by its node key under the root. LoadNode
            // then refills the grids for that selection before they are read.
            tv.SelectedNode = tv.Nodes[0].Nodes[system];
            define.LoadNode();
            // Null cell values concatenate as empty text. Each row is trimmed, and rows that come
            // out empty, such as the grid's trailing blank rows, are dropped. A row with name 网线,
            // formula 3+4 and result 7 becomes "网线 3+4 7".
            return Field<DataGridView>(define, grid).Rows.Cast<DataGridViewRow>().Select(r => (r.Cells["名称"].Value + " " + r.Cells["计算式"].Value + " " + r.Cells["结果"].Value).Trim()).Where(r => r != "").ToArray();
        }

        /// <summary>Adds 安防系统 with the table of its lamp panel on 塑料管 stored as 读取表单 stores it: 筒灯 10W 3+2 and 吸顶灯 20W 4 under 一层 (given the layer floor).</summary>
        public static void SecurityLampPanel(InteropLayer floor = null)
        {
            // No file is opened here: the caller must already have one open. LampsSaved does this,
            // so the two steps run in that order.
            string texture = BllInstance.Texturebll.GetModel("弱电智能化", "塑料管", "塑料管").ID;   // shipped in the template
            AddSystem("弱电智能化", "安防系统");
            // A lamp panel's table is stored under the key "<system ID>.<texture ID>". The system
            // ID is taken from the low-voltage window that AddSystem just opened, so that window
            // must still be the newest one.
            string key = ((SystemModel)Field<ComboBox>(Window<弱电智能化计算窗口>(), "com_System").SelectedItem).ID + "." + texture;
            // The list holds three column models at indexes 0, 1 and 2 and two row models for rows
            // 0 and 1. Only the 一层 column carries the floor, serialized by
            // StaticHelper.BinarySerialize, or null when no floor is given.
            var lamps = new System.Collections.Generic.List<LampsModel> { new LampsModel(key, "设备名称", "string", 0, null), new LampsModel(key, "型号规格", "string", 1, null), new LampsModel(key, "一层", "string", 2, floor == null ? null : (byte[])TableToolsTests.Static("StaticHelper", "BinarySerialize", floor)), new LampsModel(key, 0, null), new LampsModel(key, 1, null) };
            string[][] rows = { new[] { "筒灯", "10W", "3+2" }, new[] { "吸顶灯", "20W", "4" } };
            // Cell models are added row by row, six in all. The 3+2 formula is stored as text,
            // just as a typed cell would be.
            for (int r = 0; r < 2; r++) for (int c = 0; c < 3; c++) lamps.Add(new LampsModel(key, r, c, rows[r][c], null, null));
            // Fill stores the whole list at once. Nothing in the open windows is refreshed here,
            // so the tests read the result through the big table or the sum afterwards.
            BllInstance.Lampsbll.Fill(lamps);
        }

        /// <summary>The open file's 安防系统 in the low-voltage window, its 交换机 window opened with the project and 倍数 typed; the switch window.</summary>
        public static Frm_弱电交换机计算窗口 SwitchWindow(string project, string multiple)
        {
            // The caller must have a file open. The 交换机 window is opened from the low-voltage
            // window's button4_Click, and Window<T> then picks up that newly opened form.
            AddSystem("弱电智能化", "安防系统");
            Click(Window<弱电智能化计算窗口>(), "button4_Click");
            var form = Window<Frm_弱电交换机计算窗口>();
            Field<ComboBox>(form, "comboBox1").Text = project;
            // Setting Text by code raises no focus events, so each LostFocus handler is invoked by
            // hand to commit the typed value, just as leaving the box would. Only the multiple's
            // handler is given its text box as sender.
            Click(form, "comboBox1_LostFocus");
            var box = Field<TextBox>(form, "txt_Multiple");
            box.Text = multiple;
            Click(form, "txt_Multiple_LostFocus", box);
            return form;
        }

        /// <summary>A new file's 照明系统 box of 倍数 2 with its first row typed (column, text) and saved; the big table, its summary refreshed.</summary>
        public static DefineForm PowerRowOfMultipleTwoSummed(params (string column, string text)[] cells)
        {
            var power = LightingBox();
            var grid = Field<DataGridView>(power, "dgv_data");
            // Each (column, text) pair is typed into row 0. For example, a 计算式 of 3+4 at 倍数 2 is
            // later summed as 14.
            foreach (var (column, text) in cells) Type(grid, 0, column, text);
            Field<TextBox>(power, "txt_Multiple").Text = "2";
            // The multiple must be committed through LostFocus before bt_Save_Click; otherwise the
            // box would be saved with its earlier multiple.
            Click(power, "txt_Multiple_LostFocus");
            Click(power, "bt_Save_Click");
            var define = Table();
            // AddNodes rebuilds the big table's tree, and RefreshSum recomputes the summary, so
            // that Summary(define) reflects the box just saved.
            define.AddNodes();
            TableToolsTests.RefreshSum(define);
            return define;
        }

        /// <summary>The big table's root menu 添加系统 → type → system; it opens that type's calculation window.</summary>
        public static void AddSystem(string type, string name)
        {
            var menu = Field<ToolStripMenuItem>(Table(), "添加系统ToolStripMenuItem");
            // First throws InvalidOperationException if the type or the system name is not in the
            // menu. PerformClick raises the item's Click, which opens that type's calculation
            // window.
            menu.DropDownItems.Cast<ToolStripMenuItem>().First(i => i.Text == type).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == name).PerformClick();
        }

        /// <summary>A toolbar button of the main window.</summary>
        public static void Toolbar(MenuEnum button) => Click(ProgramFixture.Main, "pictureBox_Click", new PictureBox { Tag = button });

        /// <summary>Types text into a grid cell and leaves it.</summary>
        public static void Type(DataGridView grid, int row, string column, string text)
        {
            // The cell is made current first, because BeginEdit opens the editor on the current
            // cell.
            grid.CurrentCell = grid.Rows[row].Cells[column];
            // With true, the editor's text is selected, so the assigned Text replaces what was
            // there.
            grid.BeginEdit(true);
            // EditingControl is null if the edit did not start, for example on a read-only cell,
            // and this line would then throw.
            grid.EditingControl.Text = text;
            // EndEdit commits the value and runs the grid's end-of-edit handlers, just as leaving
            // the cell would.
            grid.EndEdit();
        }

        public static void CloseWindows()
        {
            // Every form except FormParent instances is closed, newest first. The list is copied
            // before closing because Close removes forms from Application.OpenForms, and changing
            // it while enumerating would throw.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !(f is FormParent)).Reverse().ToList()) form.Close();
        }
    }

    /// <summary>
    /// xUnit runs every test in the "Program" collection one at a time, which matters because the
    /// tests share one running program and static settings such as CableType and
    /// DefineAttribute.dfattr.
    /// </summary>
    [Collection("Program")]
    public class ElectricalWindowsTests
    {
        [Fact]
        public void A_power_box_with_a_circuit_typed_as_a_formula_is_saved_read_back_and_summed()
        {
            // The status text, the stored formulas and the reopened row are gathered inside the
            // UI-thread call and asserted outside it. Notices are answered No, which covers any
            // prompt raised on closing.
            var (sum, circuits, shown) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var tree = Field<TreeView>(power, "tree_EleBox");
                        var grid = Field<DataGridView>(power, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "回路", "WL1");
                        CalcWindowSteps.Type(grid, 0, "计算式", "3+4*2");
                        // The current cell moves to 回路 and back to 计算式 before the status label is
                        // read, so the label is read after the cell changes a user would make.
                        grid.CurrentCell = grid.Rows[0].Cells["回路"];
                        grid.CurrentCell = grid.Rows[0].Cells["计算式"];
                        string status = Field<ToolStripStatusLabel>(power, "toolStripStatusLabel1").Text;
                        // The box model is taken from the node's Tag before saving, so its ID can
                        // be used to look the circuits up after the window is closed.
                        var box = (ElectricalBasicModel)tree.Nodes[0].Nodes[0].Tag;
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        power.Close();
                        // Closing and reopening through the Cable toolbar button makes the row
                        // come back from storage rather than from the grid that was typed into.
                        CalcWindowSteps.Toolbar(MenuEnum.Cable);
                        power = CalcWindowSteps.Window<强电计算窗口>();
                        tree = Field<TreeView>(power, "tree_EleBox");
                        Call(power, "tree_EleBox_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Left, 1, 0, 0));
                        var row = Field<DataGridView>(power, "dgv_data").Rows[0];
                        return (status, BllInstance.Electricalbll.GetList(new[] { box.ID }).Select(c => c.ExtCalc).ToArray(), row.Cells["回路"].Value + " " + row.Cells["计算式"].Value);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // 3+4*2 is evaluated with the usual precedence, 3 + 8 = 11, so the status text begins
            // with the total 11.
            Assert.StartsWith("合计：11，", sum);
            Assert.Equal(new[] { "3+4*2" }, circuits);
            Assert.Equal("WL1 3+4*2", shown);
        }

        [Fact]
        public void A_control_cable_typed_with_spaces_around_its_size_is_summed_under_its_whole_size()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        // 控制电缆 set to KVV in 电线电缆设置; a control cable's row is named by the text typed up to the end of its size.
                        CalcWindowSteps.OpenNewFile();
                        // The 电线电缆设置 window is opened from the main menu. Row 6, cell 1 is the
                        // entry the test's comment calls 控制电缆, and it is set to KVV.
                        CalcWindowSteps.Click(ProgramFixture.Main, "电缆头合计设置ToolStripMenuItem_Click");
                        var types = CalcWindowSteps.Window<电线电缆设置>();
                        Field<DataGridView>(types, "dataGridView1").Rows[6].Cells[1].Value = "KVV";
                        // Saving the settings sets the static CableType.Control_Cable, which is
                        // why the finally block puts "控制电缆" back for later tests.
                        CalcWindowSteps.Click(types, "button1_Click");
                        // The row name has spaces around "x". The summary is expected to keep it
                        // whole as "KVV-4 x 1.5", and its quantity is (3+4) × 2 = 14.
                        var define = CalcWindowSteps.PowerRowOfMultipleTwoSummed(("名称", "KVV-4 x 1.5"), ("计算式", "3+4"));
                        return TableToolsTests.Summary(define).Select(s => (s.summaryname + " " + s.engineeringquantity).Trim()).ToArray();
                    }
                    finally { CableType.Control_Cable = "控制电缆"; CalcWindowSteps.CloseWindows(); }
            });
            // The first summary row is the system and the second the box with its multiple 2; the
            // cable row follows with 14.
            Assert.Equal(new[] { "照明系统", "请输入配电箱名1 2", "KVV-4 x 1.5 14" }, rows);
        }

        [Fact]
        public void Copper_cables_and_wires_of_two_sizes_are_summed_with_the_codes_of_their_sizes()
        {
            var rows = ProgramFixture.Run(() =>
            {
                // The shipped price tables are empty: rows for two sizes of each stand in for them (kind, size, area, code, price).
                var tables = ((System.Collections.Generic.Dictionary<string, CommunalTable>)typeof(FormParent).Assembly.GetType("ALRELIN._0._1.StaticHelper").GetField("CommunalTabledics").GetValue(null))["18"].electricTable;
                var (cables, wires) = (tables.Copper_Cable_Table, tables.Electric_Wire_Table);
                // Each priced row is given in the order 类型, 规格, 截面, Code, Price. Cable rows fill
                // 规格 and wire rows fill 截面, matching how the two kinds of cable are sized.
                System.Data.DataTable Table(params string[][] priced)
                {
                    var table = new System.Data.DataTable();
                    foreach (string column in new[] { "类型", "规格", "截面", "Code", "Price" }) table.Columns.Add(column);
                    foreach (var row in priced) table.Rows.Add(row);
                    return table;
                }
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        (CableType.Copper_Cable, CableType.Electric_Wire) = ("YJV", "BV");
                        tables.Copper_Cable_Table = Table(new[] { "电缆", "35", "", "C35", "35" }, new[] { "电缆", "95", "", "C95", "95" });
                        tables.Electric_Wire_Table = Table(new[] { "电线", "", "2.5", "W2.5", "2" }, new[] { "电线", "", "4", "W4", "4" });
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        // There are two sizes for each kind, each laid 10, so every size has its
                        // own code in the price table: C35, C95, W2.5 and W4.
                        string[] names = { "YJV-4*35", "YJV-4*95", "BV-3*2.5", "BV-3*4" };
                        for (int i = 0; i < names.Length; i++)
                        {
                            CalcWindowSteps.Type(grid, i, "名称", names[i]);
                            CalcWindowSteps.Type(grid, i, "计算式", "10");
                        }
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        var define = CalcWindowSteps.Table();
                        define.AddNodes();
                        TableToolsTests.RefreshSum(define);
                        // Only summary rows that carry a code are kept, and they are sorted
                        // ordinally so the order does not depend on culture. The Latin "YJV" rows
                        // sort before the CJK "线槽配线" rows.
                        return TableToolsTests.Summary(define).Where(s => !string.IsNullOrEmpty(s.code)).Select(s => s.summaryname + " " + s.code).OrderBy(r => r, StringComparer.Ordinal).ToArray();
                    }
                    finally { (CableType.Copper_Cable, CableType.Electric_Wire) = ("铜芯电力电缆", "电线"); (tables.Copper_Cable_Table, tables.Electric_Wire_Table) = (cables, wires); CalcWindowSteps.CloseWindows(); }
            });
            // Wires are summed under 线槽配线 with their name rebuilt as BV-<area>, while cables keep
            // the typed name. Each is joined to its code.
            Assert.Equal(new[] { "YJV-4*35 C35", "YJV-4*95 C95", "线槽配线 BV-2.5 W2.5", "线槽配线 BV-4 W4" }, rows);
        }

        /// <summary>The names of the mineral cable items (summary list 3) one circuit 矿物绝缘电缆-4*35 laid 10 m adds, under the given 矿物电缆 settings.</summary>
        static string[] MineralCableSummed(string calcByOre, string threshold = "总电缆类") => ProgramFixture.Run(set =>
        {
            var settings = (CableType.CalcByOre, CableType.Cable);
            try
            {
                (CableType.CalcByOre, CableType.Cable) = (set[0], set[1]);
                var summary = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ElectSumType>>();
                // One circuit is added straight into an empty summary dictionary through
                // StaticHelper.AddCircuitToSummary, with quota "18" and a length of "10". No
                // window is involved.
                TableToolsTests.Static("StaticHelper", "AddCircuitToSummary", "图纸", "照明", 1, "WL1", "矿物绝缘电缆-4*35", "", "10", "", summary, "18");
                // summary[3] throws KeyNotFoundException if the circuit added nothing to list 3,
                // so a missing mineral cable item fails here rather than at the assert.
                return summary[3].Select(item => item.Name).ToArray();
            }
            finally { (CableType.CalcByOre, CableType.Cable) = settings; }
        }, new[] { calcByOre, threshold });

        [Fact]
        public void A_mineral_cable_circuit_is_summed_whole_when_not_split_by_conductor_size() =>
            Assert.Equal(new[] { "矿物绝缘电缆-4*35" }, MineralCableSummed("系数"));

        [Fact]
        public void A_mineral_cable_circuit_split_by_conductor_size_is_summed_without_telling_vertical_runs_apart() =>
            Assert.Equal(new[] { "矿物电缆矿物绝缘电缆-4*35" }, MineralCableSummed("否", "185"));

        [Fact]
        public void A_conduit_subtotal_in_the_system_detail_table_counts_the_whole_走配管部分_times_the_box_multiple()
        {
            var (shown, summed) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        // The conduit part [走配管部分]5+6 is 11. At box multiple 2 the SC32 subtotal
                        // is 11 × 2 = 22.
                        var define = CalcWindowSteps.PowerRowOfMultipleTwoSummed(("名称", "YJV-5*10"), ("导管规格", "SC32"), ("计算式", "[走配管部分]5+6"));
                        var tv = Field<TreeView>(define, "treeView1");
                        tv.SelectedNode = tv.Nodes[0].Nodes["照明系统"];
                        define.LoadNode();
                        // "SC32".Equals is used rather than == on the cell value, so cells holding
                        // null or a non-string value are simply skipped. First throws if no SC32
                        // row is shown.
                        var row = Field<DataGridView>(define, "dgv_分系统明细表").Rows.Cast<DataGridViewRow>().First(r => "SC32".Equals(r.Cells["名称"].Value));
                        return (row.Cells["结果"].Value.ToString(), TableToolsTests.Summary(define).First(s => s.summaryname == "SC32").engineeringquantity);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("22", shown);
            // The detail table and the summary must agree, so the subtotal cannot be counted one
            // way in the table and another way in the sum.
            Assert.Equal(summed, shown);
        }

        [Fact]
        public void A_multiple_typed_in_the_enlarged_倍数_box_is_saved_with_the_box()
        {
            var (shown, saved) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var box = (ElectricalBasicModel)Field<TreeView>(power, "tree_EleBox").Nodes[0].Nodes[0].Tag;
                        // A double-click on 倍数 shows the enlarged box Text_Multiple in the
                        // right-hand panel. The handler is invoked directly with a two-click
                        // MouseEventArgs.
                        Call(power, "txt_Multiple_MouseDoubleClick", Field<TextBox>(power, "txt_Multiple"), new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                        var big = Field<SplitContainer>(power, "splitContainer1").Panel2.Controls["Text_Multiple"];
                        big.Text = "3";
                        // The enlarged box's LostFocus handler copies its value back into
                        // txt_Multiple. The test expects "3" there, and the same value is stored
                        // for the box after saving.
                        CalcWindowSteps.Click(power, "txt_BigMultiple_LostFocus", big);
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        // Single throws unless exactly one project set matches the box ID.
                        return (Field<TextBox>(power, "txt_Multiple").Text, BllInstance.Projectbll.GetSetByIDs(box.ID).Single().Multiple);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("3", shown);
            Assert.Equal(shown, saved);
        }

        [Fact]
        public void A_box_renamed_in_the_tree_keeps_its_name_when_a_later_edit_ends_without_a_change()
        {
            var (saved, shown) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        var node = Field<TreeView>(power, "tree_EleBox").Nodes[0].Nodes[0];
                        // The first call renames the box to AL9. The second passes
                        // NodeLabelEventArgs without a label, whose Label is null, as when an edit
                        // ends with nothing changed; the name must survive it.
                        Call(power, "tree_EleBox_AfterLabelEdit", null, new NodeLabelEditEventArgs(node, "AL9"));
                        Call(power, "tree_EleBox_AfterLabelEdit", null, new NodeLabelEditEventArgs(node));
                        var box = (ElectricalBasicModel)node.Tag;
                        // The stored name is read from Projectbll by the box's ID, and the node
                        // text from the tree, so both the file and the view are checked.
                        return (BllInstance.Projectbll.GetSet().First(p => p.ID == box.ID).name, node.Text);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("AL9", saved);
            Assert.Equal("AL9", shown);
        }

        [Fact]
        public void Reading_a_box_from_the_drawing_without_AutoCAD_says_so()
        {
            var texts = ProgramFixture.Run(() =>
            {
                // AnswerNotices is given no result here. The test only needs the notice texts it
                // collects, and checks them for the message that no CAD program is connected.
                using (var notices = ProgramFixture.AnswerNotices())
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.AddSystem("电气", "照明系统");
                        CalcWindowSteps.Click(CalcWindowSteps.Window<强电计算窗口>(), "btn_GetEleName_Click");
                        return notices.Texts.ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Contains(texts, t => t.Contains("未连接到CAD程序"));
        }

        [Fact]
        public void Cable_types_set_in_电线电缆设置_are_saved_in_the_file_and_shown_again()
        {
            var (wire, shown) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices())
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.Click(ProgramFixture.Main, "电缆头合计设置ToolStripMenuItem_Click");
                        var grid = Field<DataGridView>(CalcWindowSteps.Window<电线电缆设置>(), "dataGridView1");
                        // The first row's type name is set to BV电线 and saved. Reopening the
                        // settings window shows whether the value is read back from the file.
                        grid.Rows[0].Cells[1].Value = "BV电线";
                        CalcWindowSteps.Click(CalcWindowSteps.Window<电线电缆设置>(), "button1_Click");
                        CalcWindowSteps.Click(ProgramFixture.Main, "电缆头合计设置ToolStripMenuItem_Click");
                        // The static CableType.Electric_Wire and the first element of the stored
                        // "电线电缆" setting must both read BV电线. The finally block resets the static
                        // to "电线".
                        return (CableType.Electric_Wire + " " + ((object[])BllInstance.Settingbll.GetDataByName("电线电缆"))[0],
                            Field<DataGridView>(CalcWindowSteps.Window<电线电缆设置>(), "dataGridView1").Rows[0].Cells[1].Value);
                    }
                    finally { CableType.Electric_Wire = "电线"; CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("BV电线 BV电线", wire);
            Assert.Equal("BV电线", shown);
        }

        [Fact]
        public void A_box_renamed_and_moved_in_增删改_Electrical_shows_under_the_other_system()
        {
            var (lighting, power) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices())
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        // Two systems are added, 动力系统 first, so that 增删改_Electrical has another
                        // system to move the box into.
                        CalcWindowSteps.AddSystem("电气", "动力系统");
                        CalcWindowSteps.AddSystem("电气", "照明系统");
                        var window = CalcWindowSteps.Window<强电计算窗口>();
                        var tree = Field<TreeView>(window, "tree_EleBox");
                        tree.SelectedNode = tree.Nodes[0];
                        CalcWindowSteps.Click(window, "添加配电箱ToolStripMenuItem_Click");
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        // A right-click on the box node prepares the context menu. 复制配电箱 is then
                        // invoked with its own menu item as sender, and it opens 增删改_Electrical.
                        Call(window, "tree_EleBox_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Right, 1, 0, 0));
                        CalcWindowSteps.Click(window, "复制配电箱ToolStripMenuItem_Click", Field<ToolStripMenuItem>(window, "复制配电箱ToolStripMenuItem"));
                        var edit = CalcWindowSteps.Window<增删改_Electrical>();
                        Field<TextBox>(edit, "txt_newprojectname").Text = "AL1";
                        var target = Field<ComboBox>(edit, "com_newsystemname");
                        target.SelectedItem = target.Items.Cast<SystemModel>().First(s => s.name == "动力系统");
                        CalcWindowSteps.Click(edit, "bt_update_Click");
                        // The box count under the lighting section is taken before switching
                        // systems. After the move it must be 0.
                        string before = tree.Nodes[0].Nodes.Count.ToString();
                        var systems = Field<ComboBox>(window, "com_System");
                        // Assigning SelectedItem raises the combo's selection change, which
                        // reloads the tree for 动力系统. The box must then show there as AL1.
                        systems.SelectedItem = systems.Items.Cast<SystemModel>().First(s => s.name == "动力系统");
                        return (before, string.Join(",", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text)));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("0", lighting);
            Assert.Equal("AL1", power);
        }

        [Fact]
        public void A_box_deleted_in_增删改_Electrical_goes_with_its_circuits()
        {
            var (projects, circuits) = ProgramFixture.Run(() =>
            {
                // Notices are answered OK, which confirms the delete prompt.
                using (ProgramFixture.AnswerNotices(DialogResult.OK))
                    try
                    {
                        var window = CalcWindowSteps.LightingBox();
                        var tree = Field<TreeView>(window, "tree_EleBox");
                        // One circuit is typed and saved, so the box has a circuit row that must
                        // be deleted along with it.
                        CalcWindowSteps.Type(Field<DataGridView>(window, "dgv_data"), 0, "计算式", "5");
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        var box = (ElectricalBasicModel)tree.Nodes[0].Nodes[0].Tag;
                        Call(window, "tree_EleBox_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Right, 1, 0, 0));
                        CalcWindowSteps.Click(window, "复制配电箱ToolStripMenuItem_Click", Field<ToolStripMenuItem>(window, "复制配电箱ToolStripMenuItem"));
                        CalcWindowSteps.Click(CalcWindowSteps.Window<增删改_Electrical>(), "bt_delete_Click");
                        // Both counts are looked up by the box ID captured before the delete, and
                        // both must be 0.
                        return (BllInstance.Projectbll.GetSetByIDs(box.ID).Count, BllInstance.Electricalbll.GetList(new[] { box.ID }).Count);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(0, projects);
            Assert.Equal(0, circuits);
        }

        [Fact]
        public void 修改_in_增删改_Electrical_leaves_the_power_window_listing_its_system_once()
        {
            var systems = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices())
                    try
                    {
                        var window = CalcWindowSteps.LightingBox();
                        var tree = Field<TreeView>(window, "tree_EleBox");
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        Call(window, "tree_EleBox_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Right, 1, 0, 0));
                        CalcWindowSteps.Click(window, "复制配电箱ToolStripMenuItem_Click", Field<ToolStripMenuItem>(window, "复制配电箱ToolStripMenuItem"));
                        var edit = CalcWindowSteps.Window<增删改_Electrical>();
                        Field<TextBox>(edit, "txt_newprojectname").Text = "AL1";
                        CalcWindowSteps.Click(edit, "bt_update_Click");
                        // After 修改 the system combo must still list 照明系统 only once. A duplicate
                        // would show as "照明系统,照明系统".
                        return string.Join(",", Field<ComboBox>(window, "com_System").Items.Cast<SystemModel>().Select(s => s.name));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("照明系统", systems);
        }

        [Fact]
        public void A_section_deleted_in_the_power_window_goes_with_its_boxes_and_a_later_sync_keeps_them_gone()
        {
            var left = ProgramFixture.Run(() =>
            {
                // Yes answers the prompt to delete the section.
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                    try
                    {
                        var window = CalcWindowSteps.LightingBox();
                        var tree = Field<TreeView>(window, "tree_EleBox");
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        var box = (ElectricalBasicModel)tree.Nodes[0].Nodes[0].Tag;
                        // A right-click on the section root, not on a box, makes 删除系统图分部 act on
                        // the whole section.
                        Call(window, "tree_EleBox_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Right, 1, 0, 0));
                        CalcWindowSteps.Click(window, "删除系统图分部ToolStripMenuItem_Click", Field<ToolStripMenuItem>(window, "删除系统图分部ToolStripMenuItem"));
                        // Saving again after the delete is the later sync. It must not bring the
                        // deleted boxes back.
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        return BllInstance.Projectbll.GetSetByIDs(box.ID).Count + BllInstance.Electricalbasicbll.GetSet(box.ID).Count;
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(0, left);
        }

        [Fact]
        public void Low_voltage_quantities_typed_under_a_material_are_saved_and_read_back_and_a_lamp_material_opens_its_own_table()
        {
            var (wire, device, lampPanel) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.AddSystem("弱电智能化", "安防系统");
                        var weak = CalcWindowSteps.Window<弱电智能化计算窗口>();
                        // Pick searches the second tree level for a material by its text and
                        // clicks it. First throws if no such material exists in the template.
                        void Pick(string material)
                        {
                            var tree = Field<TreeView>(weak, "tree_Texture");
                            var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text == material);
                            Call(weak, "tree_Texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                        }
                        var grid = Field<DataGridView>(weak, "dgv_data");
                        Pick("电力金具");
                        CalcWindowSteps.Type(grid, 0, "名称", "网线");
                        CalcWindowSteps.Type(grid, 0, "计算式", "3+4");
                        Pick("机房设备");
                        CalcWindowSteps.Type(grid, 0, "规格", "半球");
                        CalcWindowSteps.Type(grid, 0, "计算式", "6");
                        Pick("塑料管");
                        // lampfrms holds the lamp panels this window has created. Single requires
                        // exactly one, the panel for 塑料管.
                        var panel = Field<System.Collections.IDictionary>(weak, "lampfrms").Values.Cast<Control>().Single();
                        // Visibility is captured before saving and reopening: 塑料管 must show its
                        // lamp panel and hide the ordinary grid.
                        bool shown = panel.Visible && !grid.Visible;
                        CalcWindowSteps.Click(weak, "bt_Save_Click");
                        weak.Close();
                        // The window is closed and reopened from the Weak toolbar button, so both
                        // quantities are read back from storage.
                        CalcWindowSteps.Toolbar(MenuEnum.Weak);
                        weak = CalcWindowSteps.Window<弱电智能化计算窗口>();
                        grid = Field<DataGridView>(weak, "dgv_data");
                        Pick("电力金具");
                        string w = grid.Rows[0].Cells["名称"].Value + " " + grid.Rows[0].Cells["计算式"].Value;
                        Pick("机房设备");
                        return (w, grid.Rows[0].Cells["规格"].Value + " " + grid.Rows[0].Cells["计算式"].Value, shown);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("网线 3+4", wire);
            Assert.Equal("半球 6", device);
            Assert.True(lampPanel);
        }

        [Fact]
        public void A_low_voltage_row_synced_from_its_window_evaluates_in_the_formula_table()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("电力金具");
                        var grid = Field<DataGridView>(weak, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "回路", "WL3");
                        CalcWindowSteps.Type(grid, 0, "名称", "网线");
                        CalcWindowSteps.Type(grid, 0, "计算式", "3+4");
                        CalcWindowSteps.Click(weak, "bt_Save_Click");
                        // Only the 网线 row is kept. The rows come from the formula table of the big
                        // table after it reloads 安防系统.
                        return CalcWindowSteps.Shown("安防系统", "dgv_计算式表").First(r => r.StartsWith("网线 "));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The circuit WL3 is written in front of the formula as [WL3→], and 3+4 is evaluated
            // to 7.
            Assert.Equal("网线 [WL3→]3+4 7", shown);
        }

        [Fact]
        public void A_manual_low_voltage_row_with_an_end_load_shows_its_formula_as_entered_under_a_multiple_of_two()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("电力金具");
                        var grid = Field<DataGridView>(weak, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "回路", "WL3");
                        CalcWindowSteps.Type(grid, 0, "名称", "网线");
                        CalcWindowSteps.Type(grid, 0, "末端负荷", "F1");
                        CalcWindowSteps.Type(grid, 0, "计算式", "3+4");
                        CalcWindowSteps.Click(weak, "bt_Save_Click");
                        // The box of 倍数 2, its row a hand-added one.
                        var basic = BllInstance.Weakcurrentbasicbll.GetSet().Single();
                        basic.Multiple = "2";
                        BllInstance.Weakcurrentbasicbll.Save(basic);
                        var part = BllInstance.Weakcurrentbll.GetSet().Single();
                        // Marking the row Manual and saving it through SaveManual makes it a
                        // hand-added row. Its formula must then show as typed, "3+4", with result
                        // 7, and not wrapped for multiple 2.
                        part.oprationType = OprationType.Manual.ToString();
                        BllInstance.Weakcurrentbll.SaveManual(part);
                        return CalcWindowSteps.Shown("安防系统", "dgv_计算式表").First(r => r.StartsWith("网线 "));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("网线 3+4 7", shown);
        }

        [Fact]
        public void Low_voltage_wire_rows_of_two_projects_on_one_material_both_show_in_the_formula_table()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        // 电力金具 typed in 安防系统 and in 会议系统, then 会议系统's project moved into 安防系统 as 修改该系统的数据到 moves it.
                        void Saved(弱电智能化计算窗口 weak, string name, string calc)
                        {
                            CalcWindowSteps.Type(Field<DataGridView>(weak, "dgv_data"), 0, "名称", name);
                            CalcWindowSteps.Type(Field<DataGridView>(weak, "dgv_data"), 0, "计算式", calc);
                            CalcWindowSteps.Click(weak, "bt_Save_Click");
                        }
                        // 网线 3+4 is saved under 安防系统, and 光纤 5 under 会议系统 on the same material.
                        Saved(CalcWindowSteps.LowVoltageMaterial("电力金具"), "网线", "3+4");
                        CalcWindowSteps.AddSystem("弱电智能化", "会议系统");
                        var meeting = CalcWindowSteps.Window<弱电智能化计算窗口>();
                        var tree = Field<TreeView>(meeting, "tree_Texture");
                        Call(meeting, "tree_Texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes["电力金具"].Nodes[0], MouseButtons.Left, 1, 0, 0));
                        Saved(meeting, "光纤", "5");
                        string security = BllInstance.Systembll.GetSet().First(s => s.name == "安防系统").ID;
                        // Every low-voltage box outside 安防系统 is moved in, updating both its
                        // project and its basic record. Both now sit on one material in one
                        // system.
                        foreach (var basic in BllInstance.Weakcurrentbasicbll.GetSet().Where(b => b.systemid != security))
                        {
                            BllInstance.Projectbll.UpdateSystemID(basic.ID, security);
                            BllInstance.Weakcurrentbasicbll.UpdateSystemID(basic.ID, security);
                        }
                        return CalcWindowSteps.Shown("安防系统", "dgv_计算式表").Where(r => r.StartsWith("网线 ") || r.StartsWith("光纤 ")).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // Neither row has a circuit, so there is no prefix: 3+4 gives 7 and 5 gives 5.
            Assert.Equal(new[] { "网线 3+4 7", "光纤 5 5" }, shown);
        }

        [Fact]
        public void Rows_copied_below_a_low_voltage_circuit_number_on_from_its_last_number()
        {
            var circuits = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("电力金具");
                        var grid = Field<DataGridView>(weak, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "回路", "9AL-W19");
                        // The selection is cleared first so that only the 回路 cell is current when
                        // the copy is inserted.
                        grid.ClearSelection();
                        grid.CurrentCell = grid.Rows[0].Cells["回路"];
                        CalcWindowSteps.Click(weak, "toolStripMenuItem4_Click");   // 插入复制行 ▸ 10
                        // Rows 1 and 2 are the copies. Value + "" turns a null cell into "" rather
                        // than throwing.
                        return new[] { 1, 2 }.Select(r => grid.Rows[r].Cells["回路"].Value + "").ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The trailing number of 9AL-W19 is carried on: the copies become W20 and W21.
            Assert.Equal(new[] { "9AL-W20", "9AL-W21" }, circuits);
        }

        [Fact]
        public void Low_voltage_device_counts_typed_under_one_size_are_summed_under_that_size()
        {
            var summed = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("综合布线");   // 机柜
                        var grid = Field<DataGridView>(weak, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "规格", "42U");
                        // Two rows with the same 规格 42U hold 2+3 and 4.
                        CalcWindowSteps.Type(grid, 0, "计算式", "2+3");
                        CalcWindowSteps.Type(grid, 1, "规格", "42U");
                        CalcWindowSteps.Type(grid, 1, "计算式", "4");
                        CalcWindowSteps.Click(weak, "bt_Save_Click");
                        // The refresh handler is invoked with the 重新生成汇总数据 menu item as sender,
                        // and the summary is rebuilt from what was saved.
                        Call(ProgramFixture.Main, "刷新汇总数据ToolStripMenuItem_Click", Field<ToolStripMenuItem>(ProgramFixture.Main, "重新生成汇总数据ToolStripMenuItem"), EventArgs.Empty);
                        // Only the low-voltage summary rows are kept, identified by their
                        // WeakCurrentModel datatype.
                        return BllInstance.Summarybll.GetList().Where(s => s.datatype == "WeakCurrentModel").Select(s => s.originalname + " " + s.engineeringquantity).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The two rows are summed as one 42U item: (2+3) + 4 = 9.
            Assert.Equal(new[] { "42U 9" }, summed);
        }

        [Fact]
        public void Cable_heads_recalculated_in_the_low_voltage_window_are_listed_under_the_rows()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("电力金具");
                        var grid = Field<DataGridView>(weak, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "名称", "铜芯电力电缆 YJV-4x25");
                        CalcWindowSteps.Type(grid, 0, "计算式", "10");
                        // Row 1 is made current, so the head rows are listed below the cable row.
                        grid.CurrentCell = grid.Rows[1].Cells["名称"];
                        CalcWindowSteps.Click(weak, "电缆头重新计算ToolStripMenuItem_Click");
                        return grid.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells["名称"].Value + " " + r.Cells["计算式"].Value).Trim()).Where(r => r != "").ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The existing comment notes the head count covers both ends of the cable.
            Assert.Equal(new[] { "铜芯电力电缆 YJV-4x25 10", "普通电缆头 终端头4~5芯 25mm2以内 1*2" }, rows);   // both ends of the cable
        }

        [Fact]
        public void A_low_voltage_material_renamed_in_its_tree_is_renamed_in_the_file_once_confirmed()
        {
            var names = ProgramFixture.Run(() =>
            {
                // Every NoticeBox is answered with the DialogResult of its AcceptButton.
                using (ProgramFixture.Answer<NoticeBox>(box => ((Button)box.AcceptButton).DialogResult))   // the first button, 是 where offered
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("电力金具");
                        var tree = Field<TreeView>(weak, "tree_Texture");
                        var node = tree.Nodes["电力金具"].Nodes[0];
                        // Label editing is turned on and started on the node before AfterLabelEdit
                        // is called with the new name, as the tree would call it when an edit
                        // ends.
                        tree.LabelEdit = true;
                        node.BeginEdit();
                        Call(weak, "tree_Texture_AfterLabelEdit", tree, new NodeLabelEditEventArgs(node, "电力金具A"));
                        return BllInstance.Texturebll.GetSet("弱电智能化").Select(t => t.name).Where(n => n.StartsWith("电力金具")).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // Only one texture starting with 电力金具 may remain, and it is named 电力金具A: the old name
            // is gone from the file.
            Assert.Equal(new[] { "电力金具A" }, names);
        }

        [Fact]
        public void Switch_counts_follow_the_network_ports_and_are_saved_into_the_low_voltage_quantities()
        {
            var (counts, quantities, reloaded) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        string switches = BllInstance.Texturebll.GetModel("弱电智能化", "楼层机柜", "交换机").ID;   // shipped in the template
                        // Two switch sizes are saved as specifications of the template's 交换机
                        // texture, so the switch window has sizes to count.
                        BllInstance.Specificationsbll.Save(switches, "交换机 24口", "交换机 48口");
                        var form = CalcWindowSteps.SwitchWindow("1#楼", "2");
                        var weak = CalcWindowSteps.Window<弱电智能化计算窗口>();
                        // 60 is typed into textBox6. The counts read right after are expected to
                        // be one 24-port and one 48-port switch.
                        Field<TextBox>(form, "textBox6").Text = "60";
                        // Counts reads the grid's bound list. Rows with an empty name1 are the
                        // template positions the existing comment mentions, and they are left out.
                        string Counts(Form f) => string.Join(";", ((System.Collections.Generic.List<WeakCurrentSwitchModel>)Field<DataGridView>(f, "dgv_交换机").DataSource).Where(s => s.name1 != "").Select(s => s.name1 + "=" + s.count1));   // the other rows hold the shipped positions
                        string typed = Counts(form);
                        CalcWindowSteps.Click(form, "button2_Click");
                        form.Close();
                        // The switch window is closed and opened again from the low-voltage
                        // window, so the counts are read back from storage.
                        CalcWindowSteps.Click(weak, "button4_Click");
                        // systemmodel is read from the closed form's field; it still holds the
                        // system the window worked on.
                        var system = Field<SystemModel>(form, "systemmodel");
                        return (typed, BllInstance.Weakcurrentbll.GetWeakCurrentSetBySystemID(system.ID).Select(q => q.specifications + "=" + q.ExtCalc).OrderBy(q => q).ToArray(), Counts(CalcWindowSteps.Window<Frm_弱电交换机计算窗口>()));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("交换机 24口=1;交换机 48口=1", counts);
            // Each size is stored as its count tagged with project 1#楼, times multiple 2:
            // ([1#楼]1)*2.
            Assert.Equal(new[] { "交换机 24口=([1#楼]1)*2", "交换机 48口=([1#楼]1)*2" }, quantities);
            Assert.Equal(counts, reloaded);
        }

        [Fact]
        public void Switch_fibre_cores_are_saved_under_the_shipped_machine_room_material()
        {
            var (said, rows) = ProgramFixture.Run(() =>
            {
                using (var notices = ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        var form = CalcWindowSteps.SwitchWindow("S1", "1");
                        // 24 is typed into textBox4 and saved. The test expects the two fibre rows
                        // to hold this count.
                        Field<TextBox>(form, "textBox4").Text = "24";
                        CalcWindowSteps.Click(form, "button2_Click");
                        string room = BllInstance.Texturebll.GetModel("弱电智能化", "机房设备", "机房设备").ID;
                        return (string.Join(" ", notices.Texts), BllInstance.Weakcurrentbll.GetWeakCurrentSetBySystemID(Field<SystemModel>(form, "systemmodel").ID)
                            .Where(q => BllInstance.Weakcurrentbasicbll.GetSet(null).Single(b => b.ID == q.basicid).TextureID == room).Select(q => q.specifications + "=" + q.ExtCalc).OrderBy(q => q).ToArray());
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Contains("保存完成！", said);
            // With multiple 1, each row is stored as [S1]24 with no multiplier.
            Assert.Equal(new[] { "光纤熔接 尾纤=[S1]24", "光纤耦合器=[S1]24" }, rows);
        }

        [Fact]
        public void Switch_window_closed_with_Yes_while_its_multiple_is_empty_stays_open_with_its_counts_unsaved()
        {
            var open = ProgramFixture.Run(() =>
            {
                // The answer is held in a variable the dialog callback reads, so it can be
                // switched to Yes just for the closing prompt.
                var answer = DialogResult.No;
                using (ProgramFixture.Answer<NoticeBox>(_ => answer))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        var form = CalcWindowSteps.SwitchWindow("1#楼", "");
                        Field<TextBox>(form, "textBox6").Text = "60";
                        answer = DialogResult.Yes;   // 是 to saving on closing
                        // The multiple is left empty, so closing with Yes to saving must leave the
                        // form open.
                        form.Close();
                        answer = DialogResult.No;
                        return !form.IsDisposed;
                    }
                    finally { answer = DialogResult.No; CalcWindowSteps.CloseWindows(); }
            });
            Assert.True(open);
        }

        [Fact]
        public void A_lamps_table_built_by_hand_is_saved_and_read_back()
        {
            var (saved, shown) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.AddSystem("灯具", "灯具");
                        var lamps = CalcWindowSteps.Window<灯具计算窗口>();
                        // The handler is chosen by count: toolStripMenuItemOne_Click for "1" and
                        // toolStripMenuItemFive_Click for "5". The matching drop-down entry is
                        // passed as sender.
                        void Add(string menu, string count) => CalcWindowSteps.Click(lamps, count == "1" ? "toolStripMenuItemOne_Click" : "toolStripMenuItemFive_Click",
                            Field<ToolStripMenuItem>(lamps, menu).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == count));
                        Add("添加列ToolStripMenuItem", "1");
                        Add("添加列ToolStripMenuItem", "1");
                        Add("添加行ToolStripMenuItem", "5");
                        var grid = Field<DataGridView>(lamps, "dataGridView1");
                        CalcWindowSteps.Type(grid, 0, grid.Columns[0].Name, "筒灯");
                        CalcWindowSteps.Type(grid, 0, grid.Columns[1].Name, "3+2");
                        // The table is summarised as the row count, a colon, then row 0's values.
                        // Two single columns and five rows give "5:筒灯,3+2".
                        string Table(DataGridView g) => g.RowCount + ":" + string.Join(",", g.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                        string typed = Table(grid);
                        CalcWindowSteps.Click(lamps, "btn_update_Click");
                        lamps.Close();
                        CalcWindowSteps.Toolbar(MenuEnum.Lamps);
                        return (typed, Table(Field<DataGridView>(CalcWindowSteps.Window<灯具计算窗口>(), "dataGridView1")));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("5:筒灯,3+2", saved);
            Assert.Equal(saved, shown);
        }

        [Fact]
        public void Every_row_of_a_saved_lamps_table_shows_in_the_formula_table_under_its_name_and_model()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.LampsSaved();
                        return CalcWindowSteps.Shown("灯具", "dgv_计算式表");
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The formula table names each lamp as 名称:型号 and prefixes each floor value with its
            // column name. 3+2 gives 5 and 4 gives 4.
            Assert.Equal(new[] { "灯具", "筒灯:10W [一层]3+2 5", "吸顶灯:20W [一层]4 4" }, shown);
        }

        [Fact]
        public void Lamps_of_灯具计算窗口_and_of_the_low_voltage_lamp_panel_are_summed_once_under_their_systems()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        // The lamps table is saved three times with a floor of 2 storeys, as the
                        // existing comment says. The sums double the counts: 5 × 2 = 10 and 4 × 2
                        // = 8. They are not tripled by the repeated saves.
                        CalcWindowSteps.LampsSaved(3, new InteropLayer("一层", "1", "2", "", ""));   // a floor of 2 storeys
                        CalcWindowSteps.SecurityLampPanel();
                        TableToolsTests.RefreshSum(CalcWindowSteps.Table());
                        // The IDs of the stored lamp row models are collected, so that each
                        // summary item can be checked to point back to a lamp row.
                        var ids = BllInstance.Lampsbll.GetSet().Where(l => l.modeltype == "row").Select(l => l.ID).ToList();
                        // System rows show only their summary name. Other rows also show True when
                        // their datasourceids is one of the lamp row IDs; `?? ""` passes an empty
                        // key instead of null.
                        return BllInstance.Summarybll.GetList().Select(s => s.datatype == "SystemModel" ? s.summaryname : s.originalname + " " + s.engineeringquantity + " " + ids.Contains(s.datasourceids ?? "")).ToArray();   // the data ID is the lamp row's
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The 灯具 system sums the floor's 2 storeys (10, 8), while 安防系统's panel, stored without
            // a floor, sums 5 and 4. Each lamp appears once under its system.
            Assert.Equal(new[] { "灯具", "筒灯 10W 10 True", "吸顶灯 20W 8 True", "安防系统", "筒灯 10W 5 True", "吸顶灯 20W 4 True" }, rows);
        }

        [Fact]
        public void Lamps_of_the_low_voltage_lamp_panel_show_in_its_formula_tables_and_those_of_灯具计算窗口_in_its_detail_table()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.LampsSaved();
                        // Here only the panel's 一层 column carries the 2-storey floor. The panel's
                        // rows are wrapped as (3+2)*2 = 10 and (4)*2 = 8, while 灯具's stay at 5 and
                        // 4.
                        CalcWindowSteps.SecurityLampPanel(new InteropLayer("一层", "1", "2", "", ""));   // a floor of 2 storeys
                        return new[] { ("灯具", "dgv_分系统明细表"), ("安防系统", "dgv_计算式表"), ("安防系统", "dgv_分系统明细表") }.Select(t => string.Join(";", CalcWindowSteps.Shown(t.Item1, t.Item2))).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(new[] { "灯具;筒灯 10W [一层]3+2 5;吸顶灯 20W [一层]4 4", "安防系统;筒灯:10W [一层](3+2)*2 10;吸顶灯:20W [一层](4)*2 8", "安防系统;筒灯 10W [一层](3+2)*2 10;吸顶灯 20W [一层](4)*2 8" }, shown);
        }

        [Fact]
        public void Lamp_rows_missing_a_cell_of_a_name_or_floor_column_still_show_and_are_summed()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.LampsSaved();
                        CalcWindowSteps.SecurityLampPanel();
                        // In both tables a 二层 column holding only 吸顶灯's 1, and 吸顶灯's 型号规格 cell absent.
                        var lamps = BllInstance.Lampsbll.GetSet();
                        // The 吸顶灯 型号规格 cell, row 1 column 1, is removed from both stored tables.
                        lamps.RemoveAll(l => l.modeltype == "cell" && l.rowIndex == 1 && l.columnIndex == 1);
                        // The distinct keys are copied to a list first, because AddRange adds to
                        // the same list being enumerated, which would otherwise throw.
                        foreach (string key in lamps.Select(l => l.SystemID).Distinct().ToList())
                            lamps.AddRange(new[] { new LampsModel(key, "二层", "string", 3, null), new LampsModel(key, 1, 3, "1", null, null) });
                        BllInstance.Lampsbll.Fill(lamps);
                        // The query is lazy. ToList below reads every grid before RefreshSum runs,
                        // so the grids are seen as stored and not after the sum is rebuilt.
                        var tables = new[] { ("灯具", "dgv_计算式表"), ("灯具", "dgv_分系统明细表"), ("安防系统", "dgv_计算式表"), ("安防系统", "dgv_分系统明细表") }.Select(t => string.Join(";", CalcWindowSteps.Shown(t.Item1, t.Item2)));
                        var result = tables.ToList();
                        TableToolsTests.RefreshSum(CalcWindowSteps.Table());
                        result.Add(string.Join(";", BllInstance.Summarybll.GetList().Select(s => (s.originalname + " " + s.engineeringquantity).Trim())));
                        return result.ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The formula table joins floors in one row, [一层]4+[二层]1 = 5. The detail table gives
            // one row per floor, 4 and 1. 吸顶灯 is summed as 5 with no model.
            Assert.Equal(new[] { "灯具;筒灯:10W [一层]3+2 5;吸顶灯 [一层]4+[二层]1 5", "灯具;筒灯 10W [一层]3+2 5;吸顶灯 [一层]4 4;吸顶灯 [二层]1 1",
                "安防系统;筒灯:10W [一层]3+2 5;吸顶灯 [一层]4+[二层]1 5", "安防系统;筒灯 10W [一层]3+2 5;吸顶灯 [一层]4 4;吸顶灯 [二层]1 1",
                "灯具;筒灯 10W 5;吸顶灯 5;安防系统;筒灯 10W 5;吸顶灯 5" }, shown);
        }

        [Fact]
        public void Lamps_typed_in_an_empty_low_voltage_lamp_panel_after_添加列_and_添加行_are_summed()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("塑料管");
                        var panel = Field<System.Collections.IDictionary>(weak, "lampfrms").Values.Cast<Control>().Single();
                        foreach (string menu in new[] { "添加列ToolStripMenuItem", "添加行ToolStripMenuItem" })
                            CalcWindowSteps.Click(panel, "toolStripMenuItemOne_Click", Field<ToolStripMenuItem>(panel, menu).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "2"));
                        var grid = Field<DataGridView>(panel, "dataGridView1");
                        // The first column's header clicked, 设备名称 picked in its box and taken with Enter.
                        Call(panel, "dataGridView1_ColumnHeaderMouseClick", grid, new DataGridViewCellMouseEventArgs(0, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                        Field<ComboBox>(panel, "cmb").Text = "设备名称";
                        Call(panel, "cmb_KeyDown", Field<ComboBox>(panel, "cmb"), new KeyEventArgs(Keys.Enter));
                        string[][] cells = { new[] { "筒灯", "3+2" }, new[] { "吸顶灯", "4" } };
                        for (int r = 0; r < 2; r++) for (int c = 0; c < 2; c++) CalcWindowSteps.Type(grid, r, grid.Columns[c].Name, cells[r][c]);
                        CalcWindowSteps.Click(panel, "btn_update_Click");
                        TableToolsTests.RefreshSum(CalcWindowSteps.Table());
                        return BllInstance.Summarybll.GetList().Select(s => (s.originalname + " " + s.engineeringquantity).Trim()).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // Only the first column is named, so the summary items carry the device name alone: 筒灯
            // 5 and 吸顶灯 4.
            Assert.Equal(new[] { "安防系统", "筒灯 5", "吸顶灯 4" }, rows);
        }

        [Fact]
        public void A_table_edited_in_the_low_voltage_lamp_panel_is_saved_and_read_back()
        {
            var (saved, shown) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        string texture = BllInstance.Texturebll.GetModel("弱电智能化", "塑料管", "塑料管").ID;   // shipped in the template
                        CalcWindowSteps.AddSystem("弱电智能化", "安防系统");
                        DataGridView Panel()
                        {
                            var weak = CalcWindowSteps.Window<弱电智能化计算窗口>();
                            var tree = Field<TreeView>(weak, "tree_Texture");
                            var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text == "塑料管");
                            Call(weak, "tree_Texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                            return Field<DataGridView>(Field<System.Collections.IDictionary>(weak, "lampfrms").Values.Cast<Control>().Single(), "dataGridView1");
                        }
                        // The panel's table comes from the drawing (读取表单); here it is stored as that read stores it.
                        string key = ((SystemModel)Field<ComboBox>(CalcWindowSteps.Window<弱电智能化计算窗口>(), "com_System").SelectedItem).ID + "." + texture;
                        BllInstance.Lampsbll.Fill(new System.Collections.Generic.List<LampsModel> { new LampsModel(key, "设备名称", "string", 0, null), new LampsModel(key, "1F[1层]", "string", 1, null),
                            new LampsModel(key, 0, null), new LampsModel(key, 0, 0, "筒灯", null, null), new LampsModel(key, 0, 1, "1", null, null) });
                        var grid = Panel();
                        // 3+2 replaces the stored 1 under the 1F[1层] column.
                        CalcWindowSteps.Type(grid, 0, grid.Columns[1].Name, "3+2");
                        string Table(DataGridView g) => string.Join(",", g.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText + "=" + g.Rows[0].Cells[c.Index].Value));
                        string typed = Table(grid);
                        // The grid's Parent is taken as the panel that owns btn_update_Click. This
                        // holds while the grid sits directly in the panel.
                        CalcWindowSteps.Click(grid.Parent, "btn_update_Click");
                        // All windows are closed and the low-voltage window is reopened from the
                        // toolbar, so Panel() reads the table back from storage.
                        CalcWindowSteps.CloseWindows();
                        CalcWindowSteps.Toolbar(MenuEnum.Weak);
                        return (typed, Table(Panel()));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("设备名称=筒灯,1F[1层]=3+2", saved);
            Assert.Equal(saved, shown);
        }

        [Fact]
        public void A_junction_box_row_made_in_the_low_voltage_lamp_panel_sums_the_rows_not_selected()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        string texture = BllInstance.Texturebll.GetModel("弱电智能化", "塑料管", "塑料管").ID;   // shipped in the template
                        CalcWindowSteps.AddSystem("弱电智能化", "安防系统");
                        var weak = CalcWindowSteps.Window<弱电智能化计算窗口>();
                        // The panel's table as 读取表单 stores it: 筒灯 3 and 吸顶灯 2 on 1F, a blank row below.
                        string key = ((SystemModel)Field<ComboBox>(weak, "com_System").SelectedItem).ID + "." + texture;
                        // There are three row models, the third left blank, and cells only in rows
                        // 0 and 1.
                        BllInstance.Lampsbll.Fill(new System.Collections.Generic.List<LampsModel> { new LampsModel(key, "设备名称", "string", 0, null), new LampsModel(key, "1F[1层]", "string", 1, null),
                            new LampsModel(key, 0, null), new LampsModel(key, 1, null), new LampsModel(key, 2, null),
                            new LampsModel(key, 0, 0, "筒灯", null, null), new LampsModel(key, 0, 1, "3", null, null), new LampsModel(key, 1, 0, "吸顶灯", null, null), new LampsModel(key, 1, 1, "2", null, null) });
                        var tree = Field<TreeView>(weak, "tree_Texture");
                        var node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text == "塑料管");
                        Call(weak, "tree_Texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                        var panel = Field<System.Collections.IDictionary>(weak, "lampfrms").Values.Cast<Control>().Single();
                        var grid = Field<DataGridView>(panel, "dataGridView1");
                        // Only 筒灯's 1F cell is selected before 生成接线盒 runs.
                        grid.CurrentCell = grid.Rows[0].Cells[1];   // 筒灯 selected
                        CalcWindowSteps.Click(panel, "生成接线盒ToolStripMenuItem_Click");
                        return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The 接线盒 row takes the sum of the rows not selected, here 吸顶灯's 2. It goes above the
            // blank row, which stays last as "=".
            Assert.Equal(new[] { "筒灯=3", "吸顶灯=2", "接线盒=2", "=" }, rows);
        }

        [Fact]
        public void A_circuit_row_dragged_down_with_Ctrl_fills_the_rows_between_with_the_next_circuits()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "回路", "W3");
                        CalcWindowSteps.Type(grid, 0, "名称", "BV-3x2.5");
                        // The whole row selected, Ctrl held, the row dragged from its 名称 down to the fourth row.
                        grid.ClearSelection();
                        grid.Rows[0].Selected = true;
                        // Ctrl is reported as held through the KeyDown handler, before the drag
                        // starts.
                        Call(power, "dgv_data_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.ControlKey));
                        // The mouse goes down on column 1 of row 0 and is released on row 3. Both
                        // calls give the handlers the cell indexes directly.
                        Call(power, "dgv_data_CellMouseDown", grid, new DataGridViewCellMouseEventArgs(1, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                        Call(power, "dgv_data_CellMouseUp", grid, new DataGridViewCellMouseEventArgs(1, 3, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                        // The model cell is read with `as`, so a row without an ElectricalModel
                        // gives an empty multiple.
                        return grid.Rows.Cast<DataGridViewRow>().Take(3).Select(r => r.Cells["回路"].Value + " " + r.Cells["名称"].Value + " " + (r.Cells["model"].Value as ElectricalModel)?.Multiple).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The filled rows carry the circuit on from W3: W4, W5. Only they hold a model with
            // multiple 1; the source row shows none.
            Assert.Equal(new[] { "W3 BV-3x2.5 ", "W4 BV-3x2.5 1", "W5 BV-3x2.5 1" }, rows);
        }

        [Fact]
        public void 电缆头重新计算_on_an_aluminium_cable_row_adds_its_cable_heads()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        CalcWindowSteps.Type(grid, 0, "名称", "铝芯电力电缆YJLV-4x25");
                        // Row 1 is made current, so the head row is added below the cable row.
                        grid.CurrentCell = grid.Rows[1].Cells["名称"];
                        CalcWindowSteps.Click(power, "电缆头重新计算ToolStripMenuItem_Click");
                        return grid.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells["名称"].Value + " " + r.Cells["计算式"].Value).Trim()).Where(r => r != "").ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The 4×25 aluminium cable gets an aluminium terminal head row counted (1)*2, one for
            // each end.
            Assert.Equal(new[] { "铝芯电力电缆YJLV-4x25", "铝芯电缆头 终端头 4芯 25mm2以内 4*25mm2 (1)*2" }, rows);
        }

        [Fact]
        public void A_text_picked_into_the_last_row_adds_a_row_and_moves_down_to_it()
        {
            var (before, after, current, text) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        // The last row is made current before the picked text arrives.
                        int last = grid.RowCount - 1;
                        grid.CurrentCell = grid.Rows[last].Cells["计算式"];
                        // The drawing's answer to F4 (GetText), as it reaches the window.
                        power.GetTextMethod_Dgv(new System.Collections.Generic.List<string> { "12" });
                        // before is the row count at the start, which is also the index of the row
                        // the current cell should move to. For example, 10 rows give last 9,
                        // before 10, after 11, current row 10.
                        return (last + 1, grid.RowCount, grid.CurrentCell.RowIndex, grid.Rows[last].Cells["计算式"].Value + "");
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal("12", text);
            Assert.Equal(before + 1, after);
            Assert.Equal(before, current);
        }

        [Fact]
        public void A_power_box_added_in_强电计算窗口AddRows_is_saved_and_shown_in_the_power_window()
        {
            var (added, shown) = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.AddSystem("电气", "照明系统");
                        // The window AddSystem opened is closed first, so only the AddRows window
                        // and the main window remain.
                        CalcWindowSteps.CloseWindows();
                        // Nothing in the program opens this window: it is opened as the toolbar opens the power window.
                        var window = new 强电计算窗口AddRows(CalcWindowSteps.Table().GetNodes().Where(n => n.systemtype == "电气").ToArray(), (ElectricalBasicModel)null);
                        // action is bound to the main window's PipeAction, so the window can
                        // report back to the main window.
                        window.action = (Action)Delegate.CreateDelegate(typeof(Action), ProgramFixture.Main, "PipeAction");
                        window.Show();
                        var tree = Field<TreeView>(window, "tree_EleBox");
                        tree.SelectedNode = tree.Nodes[0];
                        CalcWindowSteps.Click(window, "添加配电箱ToolStripMenuItem_Click");
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        // The name of the newly added box is kept, to compare with the power
                        // window after it is reopened from the toolbar.
                        string box = tree.Nodes[0].Nodes[0].Text;
                        window.Close();
                        CalcWindowSteps.Toolbar(MenuEnum.Cable);
                        tree = Field<TreeView>(CalcWindowSteps.Window<强电计算窗口>(), "tree_EleBox");
                        return (box, string.Join(",", tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text)));
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(added, shown);
        }

        [Fact]
        public void Both_power_windows_read_the_remarks_of_a_formula_whose_first_piece_has_none()
        {
            var read = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        // Opened as in A_power_box_added_in_强电计算窗口AddRows_is_saved_and_shown_in_the_power_window.
                        using (var rows = new 强电计算窗口AddRows(CalcWindowSteps.Table().GetNodes().Where(n => n.systemtype == "电气").ToArray(), (ElectricalBasicModel)null))
                            return new Form[] { power, rows }.Select(w => string.Join(",", ((System.Collections.Generic.Dictionary<string, string>)Call(w, "GetKeyAndValue", "[YL]+252.6=63.1+63.1+[标注]2+3")).Select(p => p.Key + "=" + p.Value))).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(new[] { "标注=[YL]+2+3", "标注=[YL]+2+3" }, read);
        }

        [Fact]
        public void A_section_deleted_in_强电计算窗口AddRows_goes_with_its_boxes()
        {
            var left = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.AddSystem("电气", "照明系统");
                        CalcWindowSteps.CloseWindows();
                        // Opened as in A_power_box_added_in_强电计算窗口AddRows_is_saved_and_shown_in_the_power_window.
                        var window = new 强电计算窗口AddRows(CalcWindowSteps.Table().GetNodes().Where(n => n.systemtype == "电气").ToArray(), (ElectricalBasicModel)null);
                        window.action = (Action)Delegate.CreateDelegate(typeof(Action), ProgramFixture.Main, "PipeAction");
                        window.Show();
                        var tree = Field<TreeView>(window, "tree_EleBox");
                        tree.SelectedNode = tree.Nodes[0];
                        CalcWindowSteps.Click(window, "添加配电箱ToolStripMenuItem_Click");
                        CalcWindowSteps.Click(window, "bt_Save_Click");
                        var box = (ElectricalBasicModel)tree.Nodes[0].Nodes[0].Tag;
                        Call(window, "tree_EleBox_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Right, 1, 0, 0));
                        CalcWindowSteps.Click(window, "删除系统图分部ToolStripMenuItem_Click", Field<ToolStripMenuItem>(window, "删除系统图分部ToolStripMenuItem"));
                        // No second save follows the delete here: the delete alone must remove
                        // both the project set and the basic record.
                        return BllInstance.Projectbll.GetSetByIDs(box.ID).Count + BllInstance.Electricalbasicbll.GetSet(box.ID).Count;
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(0, left);
        }

        [Fact]
        public void CAD属性设置_restores_the_default_attributes_and_saves_them()
        {
            var (shown, saved) = ProgramFixture.Run(() =>
            {
                // No file is opened and no answering scope is used; only the CAD attribute window
                // and its saved file are involved.
                try
                {
                    CalcWindowSteps.Click(ProgramFixture.Main, "CAD属性设置ToolStripMenuItem_Click");
                    var window = CalcWindowSteps.Window<CAD属性设置>();
                    Field<TextBox>(window, "tx_LineScale").Text = "500";
                    Field<TextBox>(window, "tx_BlockSize").Text = "3";
                    // 500 and 3 are typed first, so that restoring the defaults visibly changes
                    // both values before they are saved.
                    CalcWindowSteps.Click(window, "btn_Back_Click");
                    CalcWindowSteps.Click(window, "button2_Click");
                    // The saved file is read back from the window's path field. Its first element
                    // is the DFAttr that was written.
                    var file = (DFAttr)((object[])ALRELIN._0._1.SerializableHelp.Read(Field<string>(window, "path")))[0];
                    return (DefineAttribute.dfattr.Scale + " " + DefineAttribute.dfattr.BlockScale, file.Scale + " " + file.BlockScale);
                }
                finally { CalcWindowSteps.CloseWindows(); }
            });
            // The static attributes and the file must both hold the defaults, 1000 and 0.8, rather
            // than the typed 500 and 3.
            Assert.Equal("1000 0.8", shown);
            Assert.Equal(shown, saved);
        }

        [Fact]
        public void Deleting_a_floor_in_划分楼层_keeps_the_areas_of_the_floors_below()
        {
            var floors = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices())
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.Toolbar(MenuEnum.SetLayer);
                        var window = CalcWindowSteps.Window<划分楼层>();
                        var grid = Field<DataGridView>(window, "dataGridView1");
                        // 120 is typed as the area of the row at index 3.
                        CalcWindowSteps.Type(grid, 3, "建筑面积", "120");
                        grid.CurrentCell = grid.Rows[1].Cells[0];
                        // The row at index 1 is deleted, so the row with 120 moves up to index 2.
                        CalcWindowSteps.Click(window, "toolStripButton2_Click");
                        window.Close();
                        CalcWindowSteps.Toolbar(MenuEnum.SetLayer);
                        grid = Field<DataGridView>(CalcWindowSteps.Window<划分楼层>(), "dataGridView1");
                        return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["楼层名"].Value + ":" + r.Cells["建筑面积"].Value).ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // After reopening, the area stays with its floor, now at index 2 as 第2层:120. The other
            // rows keep no area.
            Assert.Equal(new[] { "第33层:", "第3层:", "第2层:120", "首层:" }, floors);
        }

        [Fact]
        public void A_floor_number_typed_with_a_bracket_note_in_划分楼层_is_named_with_the_note()
        {
            var (name, said) = ProgramFixture.Run(() =>
            {
                // Every dialog form is answered OK, and its text is collected, so a rejection
                // notice would show up in the collected texts.
                using (var dialogs = ProgramFixture.Answer<Form>(_ => DialogResult.OK))   // notices and message boxes
                    try
                    {
                        CalcWindowSteps.OpenNewFile();
                        CalcWindowSteps.Toolbar(MenuEnum.SetLayer);
                        var grid = Field<DataGridView>(CalcWindowSteps.Window<划分楼层>(), "dataGridView1");
                        CalcWindowSteps.Type(grid, 2, "楼层名", "3【夹层】");
                        return (grid.Rows[2].Cells["楼层名"].Value + "", dialogs.Texts.ToArray());
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // The typed number 3 is named 第3层, and the full-width 【夹层】 note is kept with ASCII
            // brackets.
            Assert.Equal("第3层[夹层]", name);
            Assert.DoesNotContain(said, t => t.Contains("输入的楼层数据不合法"));
        }

        /// <summary>A new file's 灯具 system with 筒灯 10W 3 and 吸顶灯 20W 4 under 一层 read into 灯具计算窗口 (no blank rows); the window and its grid.</summary>
        static (灯具计算窗口, DataGridView) TwoLampRows()
        {
            CalcWindowSteps.OpenNewFile();
            CalcWindowSteps.AddSystem("灯具", "灯具");
            var lamps = CalcWindowSteps.Window<灯具计算窗口>();
            var table = new System.Data.DataTable();
            foreach (string column in new[] { "设备名称", "型号规格", "一层" }) table.Columns.Add(column);
            table.Rows.Add("筒灯", "10W", "3");
            table.Rows.Add("吸顶灯", "20W", "4");
            Call(lamps, "GetTableMethod", table);
            return (lamps, Field<DataGridView>(lamps, "dataGridView1"));
        }

        /// <summary>
        /// A null cell joins as empty text, so a row with no 型号规格 shows two spaces, as in "开关盒  3".
        /// </summary>
        static string[] Rows(DataGridView grid) => grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();

        [Fact]
        public void A_switch_box_row_made_on_a_lamps_table_without_blank_rows_goes_below_its_last_row()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var (lamps, grid) = TwoLampRows();
                        grid.ClearSelection();
                        // Only 筒灯's 一层 cell, holding 3, is selected.
                        grid.Rows[0].Cells[2].Selected = true;
                        CalcWindowSteps.Click(lamps, "生成开关盒ToolStripMenuItem_Click");
                        return Rows(grid);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // With no blank row to use, the 开关盒 row is added after the last row, with the selected
            // count 3 under 一层.
            Assert.Equal(new[] { "筒灯 10W 3", "吸顶灯 20W 4", "开关盒  3" }, rows);
        }

        [Fact]
        public void A_switch_box_row_made_on_a_low_voltage_lamp_panel_without_blank_rows_goes_below_its_last_row()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var weak = CalcWindowSteps.LowVoltageMaterial("塑料管");
                        var panel = Field<System.Collections.IDictionary>(weak, "lampfrms").Values.Cast<Control>().Single();
                        var table = new System.Data.DataTable();
                        foreach (string column in new[] { "设备名称", "型号规格", "一层" }) table.Columns.Add(column);
                        table.Rows.Add("筒灯", "10W", "3");
                        table.Rows.Add("吸顶灯", "20W", "4");
                        // The panel is given the same three-column table the lamps window gets,
                        // through its own GetTableMethod.
                        Call(panel, "GetTableMethod", table);
                        var grid = Field<DataGridView>(panel, "dataGridView1");
                        grid.ClearSelection();
                        grid.Rows[0].Cells[2].Selected = true;
                        CalcWindowSteps.Click(panel, "生成开关盒ToolStripMenuItem_Click");
                        return Rows(grid);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            Assert.Equal(new[] { "筒灯 10W 3", "吸顶灯 20W 4", "开关盒  3" }, rows);
        }

        [Fact]
        public void 合并行_with_no_cell_selected_leaves_the_lamps_table_as_it_is()
        {
            var rows = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var (lamps, grid) = TwoLampRows();
                        grid.ClearSelection();
                        CalcWindowSteps.Click(lamps, "合并行ToolStripMenuItem_Click");
                        return Rows(grid);
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // With nothing selected, 合并行 leaves both rows exactly as they were read in.
            Assert.Equal(new[] { "筒灯 10W 3", "吸顶灯 20W 4" }, rows);
        }
    }
}
