/*
 * Tests of the program's quantity windows: each window's handlers are invoked by reflection on a
 * project file, and the results are read back from the SQLite tables, from the main window's big
 * table and from the notices that were answered. The helpers are meant to be called in order:
 * Button opens a window, Window adds the project, Pick chooses a material, Size adds a size and
 * Enter types a position's formula. Every test body runs inside ProgramFixture.Run on the
 * program's UI thread and returns a tuple; the asserts then run outside it. Windows are closed
 * between steps with CalcWindowSteps.CloseWindows, because Button looks its window up by name with
 * Single.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using Xunit;
using static Enterprise.Tests.ALRELIN01.TableToolsTests;
using static Enterprise.Tests.ALRELIN01.Members;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>
    /// The quantity windows (water, ventilation, tray, exterior wall, ancillary works), each opened from its toolbar
    /// button on a new project file of its own, with the materials the template ships and the sizes typed in the window.
    /// </summary>
    [Collection("Program")]
    public class QuantityWindowsTests
    {
        /// <summary>Clicks the toolbar button; a missing trade is added by double-clicking the first system offered.</summary>
        static Form Button(MenuEnum menu, string window)
        {
            // The button is the child of the main window's panel1 whose Tag is the MenuEnum asked
            // for. First throws if no child carries that value.
            var button = Field<Control>(ProgramFixture.Main, "panel1").Controls.Cast<Control>().First(c => c.Tag is MenuEnum m && m == menu);
            // Answers any modal Frm_AddBigSystem that opens while the click runs. Returning null
            // means DialogAnswer sets no DialogResult and records no text, so the dialog's own
            // double-click handler decides how it ends. The using disposes the timer once the
            // click returns.
            using (ProgramFixture.Answer<Frm_AddBigSystem>(f =>
            {
                var tree = Field<TreeView>(f, "treeView1");
                // A click count of 2 makes the event arguments those of a double-click on the
                // first root node.
                Call(f, "treeView1_NodeMouseDoubleClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Left, 2, 0, 0));
                return null;
            }))
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
            // Single throws if the window is not open or is open twice, which is why callers close
            // the windows before they open the next one.
            return Application.OpenForms.Cast<Form>().Single(f => f.Name == window);
        }

        /// <summary>The window of a new file with the project 1#楼 typed in (the named handler takes it).</summary>
        static Form Window(MenuEnum menu, string window, string projectHandler = "com_Enam_Ele_LostFocus")
        {
            var form = Button(menu, window);
            // The window's project box. Setting its Text raises no focus event, so the handler
            // named by the caller is invoked by hand on the next steps; the ventilation window
            // passes com_Enam_Ele_SelectedIndexChanged instead.
            var project = Field<ComboBox>(form, "com_Enam_Ele");
            project.Text = "1#楼";
            // Reflection passes the combo box as the sender with empty arguments, the same values
            // a real focus loss would pass.
            Call(form, projectHandler, project, EventArgs.Empty);
            return form;
        }

        /// <summary>
        /// Nodes[type] looks the group up by node key (its Name), while the material under it is
        /// matched by its shown Text. First throws if no material has that text.
        /// </summary>
        static TreeNode Node(TreeView tree, string type, string name) => tree.Nodes[type].Nodes.Cast<TreeNode>().First(n => n.Text == name);

        /// <summary>Clicks a material of the tree, which lists its sizes and the position rows of the first size.</summary>
        static void Pick(Form window, string type, string name)
        {
            var tree = Field<TreeView>(window, "treeview_texture");
            // A click count of 1 gives a single left click on the material node.
            Call(window, "treeview_texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(Node(tree, type, name), MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>Types a size into the blank size row (the window saves it) and clicks it, which shows its position rows.</summary>
        static void Size(Form window, int row, string size)
        {
            var grid = Field<DataGridView>(window, "dgv_Specific");
            // Making the cell current and invoking the click handler is how a user's click on the
            // row reaches the window.
            grid.CurrentCell = grid.Rows[row].Cells[0];
            Call(window, "dgv_Specific_Click", grid, EventArgs.Empty);
            // The value is written straight into the cell. No editor is open, so CellEndEdit is
            // raised by hand for column 0 of that row, which is where the window saves the new
            // size.
            grid.CurrentCell.Value = size;
            Call(window, "dgv_Specific_CellEndEdit", grid, new DataGridViewCellEventArgs(0, row));
            // The row is made current and clicked a second time so that the window reads the size
            // it has just saved and lists its positions.
            grid.CurrentCell = grid.Rows[row].Cells[0];
            Call(window, "dgv_Specific_Click", grid, EventArgs.Empty);
        }

        /// <summary>Clicks and double-clicks a size row (the blank last one unless given), which opens the pop-up box over it; the box and the row.</summary>
        static (RichTextBox, int) Box(Form window, int? at = null)
        {
            var grid = Field<DataGridView>(window, "dgv_Specific");
            // When no row is given, the last row is used: the grid's blank row for a new size. For
            // example, with three rows the pop-up box opens over row 2.
            int row = at ?? grid.RowCount - 1;
            grid.CurrentCell = grid.Rows[row].Cells[0];
            Call(window, "dgv_Specific_Click", grid, EventArgs.Empty);
            // The double-click handler is what adds the pop-up box; the click before it makes the
            // row current, as a real double-click would.
            Call(window, "dgv_Specific_CellDoubleClick", grid, new DataGridViewCellEventArgs(0, row));
            // The box is looked up as the only RichTextBox in panel6. Single throws if no box was
            // added or if one from an earlier double-click is still there.
            return (Field<Panel>(window, "panel6").Controls.OfType<RichTextBox>().Single(), row);
        }

        /// <summary>The exterior wall window of a new project on 1#楼, its first material picked.</summary>
        static Form ExteriorWall()
        {
            // A new project file is opened first, so the wall rows of one test never reach
            // another.
            OpenNew();
            var window = Window(MenuEnum.ExteriorWall, "外墙保温计算窗口");
            var tree = Field<TreeView>(window, "treeview_texture");
            // The first child of the first root node is clicked, then Enter is sent to the tree,
            // in the order a user would pick the material and confirm it.
            Call(window, "treeview_texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Left, 1, 0, 0));
            Call(window, "treeview_texture_KeyDown", tree, new KeyEventArgs(Keys.Enter));
            return window;
        }

        /// <summary>Types a formula in a position row (its entry box loses focus); the row's position.</summary>
        static string Enter(Form window, int row, string formula)
        {
            // The row-th child of panel4 is a Panel for one position. Its first TextBox is the
            // formula entry, and its control at index 0 is the position combo box (cast to
            // ComboBox elsewhere).
            var panel = (Panel)Field<Panel>(window, "panel4").Controls[row];
            var box = panel.Controls.OfType<TextBox>().First();
            box.Text = formula;
            // Setting Text saves nothing by itself; the LostFocus handler is invoked directly so
            // the window saves the row.
            Call(window, "ComboBoxOrTextBox_LostFocus", box, EventArgs.Empty);
            // The position's shown text, which the tests compare with values such as "(1)出外墙".
            return panel.Controls[0].Text;
        }

        /// <summary>A water window on a new file: 1#楼 typed, the shipped 钢塑复合管 picked and the size DN15 added to it.</summary>
        internal static Form Water()
        {
            OpenNew();
            var window = Window(MenuEnum.Water, "给排水计算窗口");
            Pick(window, "供水", "钢塑复合管");
            // DN15 is typed into row 1 of the size grid and becomes the current size, so the next
            // Enter calls type into its positions.
            Size(window, 1, "DN15");
            return window;
        }

        static string[] Rows(string sql)
        {
            // The query runs on the program's one SqliteHelper instance with no parameters, so it
            // reads the same file the windows have just written.
            var reader = SqliteHelper.Instance.GetDataReader(sql, null);
            var rows = new List<string>();
            while (reader.Read())
            {
                // Each row's values are read into an array sized to the field count. string.Join
                // then renders a DBNull as empty text, so a row reads like "PSP管|0" or "附属工程|".
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(string.Join("|", values));
            }
            reader.Close();
            return rows.ToArray();
        }

        /// <summary>The rows of the big table's formula table, refreshed by the window's 刷新 and shown as text.</summary>
        static string[] Formulas(Form window)
        {
            // The window's 刷新 handler is invoked with a null sender to push its rows into the big
            // table before the window is closed.
            Call(window, "btn_Frh_Click", null, EventArgs.Empty);
            window.Close();
            // The big table is the DefineForm held as the first control of the main window's
            // selected tab; the same expression is used wherever a test reads the summary.
            var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
            return Field<DataGridView>(define, "dgv_计算式表").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Take(7).Select(c => c.Value))).Where(r => r.Trim('|') != string.Empty).ToArray();
        }

        [Fact]
        public void Each_toolbar_button_opens_its_window_on_the_project_file()
        {
            // A single new file serves all six buttons, so from the second button on a trade may
            // already be present and the Frm_AddBigSystem answer is not needed.
            var opened = ProgramFixture.Run(() =>
            {
                OpenNew();
                var names = new List<string>();
                foreach (var (menu, name) in new[] { (MenuEnum.Water, "给排水计算窗口"), (MenuEnum.Spray, "水管识别"), (MenuEnum.Wind, "通风排烟计算窗口"),
                    (MenuEnum.Bridge, "桥架和防雷接地计算窗口"), (MenuEnum.ExteriorWall, "外墙保温计算窗口"), (MenuEnum.AncillaryWorks, "Frm_SubsidiaryWorks") })
                {
                    // Closing all windows after each open keeps Button's Single lookup down to one
                    // window with that name.
                    names.Add(Button(menu, name).Name);
                    CalcWindowSteps.CloseWindows();
                }
                return names.ToArray();
            });
            // The asserted names are the forms' Name properties, one per MenuEnum, in the order
            // the buttons were clicked.
            Assert.Equal(new[] { "给排水计算窗口", "水管识别", "通风排烟计算窗口", "桥架和防雷接地计算窗口", "外墙保温计算窗口", "Frm_SubsidiaryWorks" }, opened);
        }

        [Fact]
        public void Water_rows_typed_as_formulas_are_saved_and_summed_in_the_summary_with_the_multiple_on_the_project()
        {
            // The test saves two position rows for DN15, sets the project's multiple to 2, then
            // checks the saved rows, the multiple and the summary.
            var (saved, multiple, summary) = ProgramFixture.Run(() =>
            {
                var window = Water();
                // Row 0's formula evaluates to 7 and row 1's (line below) to 7.5, 14.5 in all.
                Enter(window, 0, "1+2*3");
                Enter(window, 1, "3.5+2*2");
                var box = Field<TextBox>(window, "txt_Multiple");
                // As with the project box, setting Text alone saves nothing, so the multiple is
                // saved by invoking its LostFocus handler.
                box.Text = "2";
                Call(window, "txt_Multiple_LostFocus", box, EventArgs.Empty);
                // Formulas refreshes the big table and closes the window; its returned rows are
                // not used here.
                Formulas(window);
                var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
                // RefreshSum and Summary come from TableToolsTests through the static using; the
                // summary is read only after the refresh.
                RefreshSum(define);
                return (Rows("select name, calc from tb_Water order by name"), Rows("select name, Multiple from tb_Project"), Summary(define).Select(m => m.summaryname + "=" + m.summaryquantity).ToArray());
            });
            Assert.Equal(new[] { "(1)出外墙|1+2*3", "(2)埋地水平|3.5+2*2" }, saved);
            Assert.Equal(new[] { "1#楼|2" }, multiple);
            // 14.5 times the multiple 2 gives the expected 29 for 钢塑复合管 DN15.
            Assert.Contains("钢塑复合管 DN15=29", summary);
        }

        [Fact]
        public void Each_position_of_a_size_shows_its_own_formula_and_result_in_the_formula_table()
        {
            // Two positions of one size, checked as separate rows of the formula table rather than
            // as one summed row.
            var table = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "3+4.5");
                Enter(window, 1, "2*3");
                return Formulas(window);
            });
            // The header row comes first, then one row per position with its name, formula and
            // result to two places: 3+4.5 gives 7.50 and 2*3 gives 6.00.
            Assert.Equal(new[] { "||给水系统||||", "||钢塑复合管:DN15|(1)出外墙||3+4.5|7.50", "||钢塑复合管:DN15|(2)埋地水平||2*3|6.00" }, table);
        }

        [Fact]
        public void The_material_tree_adds_copies_and_renames_materials_and_the_size_grid_adds_a_size()
        {
            var (tree, sizes) = ProgramFixture.Run(() =>
            {
                var window = Water();
                // The tree is captured by the local function Node; only the outer lambda passed to
                // Run has to capture nothing.
                var tree = Field<TreeView>(window, "treeview_texture");
                TreeNode Node(string name) => tree.Nodes["供水"].Nodes[name];
                // The add-material dialog is answered by typing 铸铁管 and invoking its OK handler.
                // Returning null leaves closing it to that handler.
                using (ProgramFixture.Answer<Frm_AddAndUpdateTexture>(f =>
                {
                    Field<TextBox>(f, "txt_Name").Text = "铸铁管";
                    Call(f, "bt_OK_Click", null, EventArgs.Empty);
                    return null;
                }))
                    Call(window, "AddTextureMenuItemClick", Node("钢塑复合管").ContextMenu.MenuItems[4], EventArgs.Empty);
                // Menu item 3 copies the material; the query below expects the copy under the name
                // "钢塑复合管-(新材质)".
                Call(window, "CopyMenuItemClick", Node("钢塑复合管").ContextMenu.MenuItems[3], EventArgs.Empty);
                // Renaming PSP钢塑复合管 to PSP管 raises notices, answered Yes while the
                // after-label-edit handler runs.
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                    Call(window, "treeview_texture_AfterLabelEdit", tree, new NodeLabelEditEventArgs(Node("PSP钢塑复合管"), "PSP管"));
                // 钢塑复合管 is clicked again so that the size grid shows its sizes before DN25 is
                // typed into the blank last row.
                Call(window, "treeview_texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(Node("钢塑复合管"), MouseButtons.Left, 1, 0, 0));
                Size(window, Field<DataGridView>(window, "dgv_Specific").RowCount - 1, "DN25");
                CalcWindowSteps.CloseWindows();
                // The left join counts each material's sizes, including those with none, and
                // groups by material ID, so a renamed material appears once under its new name.
                return (Rows("select t.name, count(s.ID) from tb_Texture t left join tb_Specifications s on s.TextureID = t.ID where t.textureType = '供水' and t.name in ('PSP管', '铸铁管', '钢塑复合管', '钢塑复合管-(新材质)') group by t.ID order by t.name"),
                    Rows("select s.name, s.remark from tb_Specifications s join tb_Texture t on t.ID = s.TextureID where t.name = '钢塑复合管' and t.textureType = '供水'"));
            });
            // 钢塑复合管 holds DN15 from Water and DN25 from this test; its copy holds one size and the
            // renamed PSP管 none. The expected count of 23 for 铸铁管 is asserted as it stands.
            Assert.Equal(new[] { "PSP管|0", "钢塑复合管|2", "钢塑复合管-(新材质)|1", "铸铁管|23" }, tree);
            // The remark "手动添加的规格" is stored with each size typed by hand, as the other size tests
            // also expect.
            Assert.Contains("DN25|手动添加的规格", sizes);
        }

        [Fact]
        public void A_size_typed_in_the_pop_up_box_of_the_blank_size_row_is_saved_and_takes_positions()
        {
            var (sizes, position) = ProgramFixture.Run(() =>
            {
                // Unlike Water, this test adds no size through the grid, so the pop-up box over
                // the blank row is the only way DN25 reaches the file.
                OpenNew();
                var window = Window(MenuEnum.Water, "给排水计算窗口");
                Pick(window, "供水", "钢塑复合管");
                var grid = Field<DataGridView>(window, "dgv_Specific");
                // The box opens over the grid's last, blank row; row is that index and is used
                // again after the box is ended.
                var (box, row) = Box(window);
                // under Mono the grid ends the blank row's edit as the box takes the focus, which appends a row
                Call(window, "dgv_Specific_CellEndEdit", grid, new DataGridViewCellEventArgs(0, row));
                box.Text = "DN25";
                // Return in the box's KeyDown handler ends the box and saves what it holds.
                Call(window, "richTextBox_KeyDown", box, new KeyEventArgs(Keys.Return));
                // Clicking the same row afterwards shows the new size's positions, and typing 5
                // into the first of them proves the size can take rows.
                grid.CurrentCell = grid.Rows[row].Cells[0];
                Call(window, "dgv_Specific_Click", grid, EventArgs.Empty);
                string shown = Enter(window, 0, "5");
                CalcWindowSteps.CloseWindows();
                return (Rows("select s.name, s.remark from tb_Specifications s join tb_Texture t on t.ID = s.TextureID where t.name = '钢塑复合管' and t.textureType = '供水'"), shown);
            });
            Assert.Contains("DN25|手动添加的规格", sizes);
            // The first position of the size typed in the box is named "(1)出外墙", as for DN15 in
            // Water.
            Assert.Equal("(1)出外墙", position);
        }

        [Fact]
        public void Common_materials_take_a_preset_and_leave_out_of_the_tree_a_material_unticked()
        {
            var (common, tree) = ProgramFixture.Run(() =>
            {
                // Sets which materials of the water window count as common, through the
                // Frm_CommonTexture dialog opened by the window's common button.
                var window = Water();
                using (ProgramFixture.Answer<Frm_CommonTexture>(f =>
                {
                    // The preset button labelled 消防水 is pressed first, then 喷头末端 under 给排水/消防水 is
                    // clicked at its own X, as a click on its check box would be.
                    Field<Panel>(f, "panel1").Controls.OfType<Button>().First(b => b.Text == "消防水").PerformClick();
                    var node = Field<TreeView>(f, "treeView1").Nodes["给排水"].Nodes["消防水"].Nodes["喷头末端"];
                    Call(f, "treeView1_NodeMouseClick", node.TreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.X, 0));
                    Call(f, "bt_OK_Click", null, EventArgs.Empty);
                    return null;
                }))
                    Call(window, "bt_CommonTexture_Click", null, EventArgs.Empty);
                // The window's tree is read after the dialog closes: every material under every
                // group, flattened to a list of names.
                var names = Field<TreeView>(window, "treeview_texture").Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToArray();
                CalcWindowSteps.CloseWindows();
                // The config value is a comma-separated list of material IDs, mapped back to names
                // through Texturebll. First throws if an ID no longer names a material.
                return (BllInstance.Configbll.GetValue("CommonTextureWater").Split(',').Select(id => BllInstance.Texturebll.GetSet().First(t => t.ID == id).name).ToArray(), names);
            });
            Assert.Contains("镀锌钢管(喷淋)", common);   // the 18 quota's preset
            Assert.Contains("消火栓", common);
            Assert.DoesNotContain("喷头末端", common);
            Assert.DoesNotContain("钢塑复合管", common);
            // Both lists are sorted before comparing, so the tree must show exactly the common
            // materials, whatever their order.
            Assert.Equal(common.OrderBy(n => n), tree.OrderBy(n => n));
        }

        [Fact]
        public void Transfer_moves_the_rows_of_a_material_to_another_after_asking_under_its_size_copied_to_the_other()
        {
            var (rows, sizes, asked) = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "5");
                var tree = Field<TreeView>(window, "treeview_texture");
                // Menu item 0 of 钢塑复合管 opens the transfer window; the row saved at position 0 is
                // the one moved.
                Call(window, "TransferMenuItemClick", tree.Nodes["供水"].Nodes["钢塑复合管"].ContextMenu.MenuItems[0], EventArgs.Empty);
                var transfer = Application.OpenForms.Cast<Form>().Single(f => f.Name == "Frm_Transfer");
                var target = Field<TreeView>(transfer, "treeView_texture");
                // The target is looked up by text among the first group's materials in the
                // transfer window's own tree.
                target.SelectedNode = target.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "PP-R管(冷水)");
                // OK answers the question asked before the move; notices.Texts keeps its text for
                // the last assert.
                using (var notices = ProgramFixture.AnswerNotices(DialogResult.OK))
                {
                    Call(transfer, "button1_Click", null, EventArgs.Empty);
                    // The size grid is read before the windows close: DN15 followed by the blank
                    // row, hence { "DN15", null }.
                    var sizes = Field<DataGridView>(window, "dgv_Specific").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToArray();
                    CalcWindowSteps.CloseWindows();
                    // The left join on both size ID and texture ID matches the size only if the
                    // moved row's size belongs to the new material; a size left under the old
                    // material would read back as empty.
                    return (Rows("select w.calc, t.name, s.name from tb_Water w join tb_Texture t on t.ID = w.textureid left join tb_Specifications s on s.ID = w.SpecificationsID and s.TextureID = t.ID"), sizes, notices.Texts.ToArray());
                }
            });
            // One row, now under PP-R管(冷水) with a DN15 size of its own, matching the test's name.
            Assert.Equal(new[] { "5|PP-R管(冷水)|DN15" }, rows);
            Assert.Equal(new object[] { "DN15", null }, sizes);
            Assert.Contains(asked, t => t.Contains("钢塑复合管") && t.Contains("PP-R管(冷水)"));
        }

        [Fact]
        public void The_toolbox_puts_its_value_in_the_row_and_its_drawing_buttons_say_there_is_no_cad()
        {
            var (box, saved, said) = ProgramFixture.Run(() =>
            {
                var window = Water();
                // The formula entry of position row 0, reached directly so its text can be read
                // after the toolbox writes to it.
                var entry = ((Panel)Field<Panel>(window, "panel4").Controls[0]).Controls.OfType<TextBox>().First();
                // A focus loss first, so the window knows which entry is active before the toolbox
                // opens.
                Call(window, "ComboBoxOrTextBox_LostFocus", entry, EventArgs.Empty);
                Call(window, "bt_tools_Click", null, EventArgs.Empty);
                var tools = Application.OpenForms.Cast<Form>().Single(f => f.Name == "工具箱");
                Field<TextBox>(tools, "txt_Value").Text = "4.5";
                // The toolbox's commit puts 4.5 into the entry; the second focus loss then saves
                // it as the row's formula.
                Call(tools, "bt_Commit_Click", null, EventArgs.Empty);
                Call(window, "ComboBoxOrTextBox_LostFocus", entry, EventArgs.Empty);
                // Default OK answers the notices that the length button raises when no drawing
                // program is connected.
                using (var notices = ProgramFixture.AnswerNotices())
                {
                    Call(tools, "bt_Length_Click", null, EventArgs.Empty);
                    CalcWindowSteps.CloseWindows();
                    return (entry.Text, Rows("select calc from tb_Water"), notices.Texts.ToArray());
                }
            });
            Assert.Equal("4.5", box);
            Assert.Equal(new[] { "4.5" }, saved);
            Assert.Contains(said, t => t.Contains("未连接到CAD程序"));
        }

        [Fact]
        public void The_edit_window_lists_the_project_rows_and_deletes_them_after_asking()
        {
            var (listed, left) = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "10");
                // Opens the edit window 增删改_Water over the project's rows.
                Call(window, "btn_Cop_Del_Click", null, EventArgs.Empty);
                var edit = Application.OpenForms.Cast<Form>().Single(f => f.Name == "增删改_Water");
                var grid = Field<DataGridView>(edit, "dataGridView1");
                // Each listed row is flattened to all its cells joined with "|", in the order the
                // assert gives: project, material, size, position, formula, remark.
                var rows = grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                // The delete handler asks first; OK lets it remove the rows.
                using (ProgramFixture.AnswerNotices(DialogResult.OK))
                    Call(edit, "bt_delete_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                // Two counts in one query: water rows, then projects. Both 0 shows that deleting
                // the last row also removes the project row.
                return (rows, Rows("select count(*) from tb_Water union all select count(*) from tb_Project"));
            });
            Assert.Equal(new[] { "1#楼|钢塑复合管|DN15|(1)出外墙|10|材质：钢塑复合管，规格：DN15" }, listed);
            Assert.Equal(new[] { "0", "0" }, left);
        }

        [Fact]
        public void The_length_and_count_keys_in_the_water_window_with_no_size_picked_say_there_is_no_cad()
        {
            var said = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Water, "给排水计算窗口");
                // The multiple box is made active so that the posted keys reach a window with a
                // focused entry and no size picked.
                window.ActiveControl = Field<TextBox>(window, "txt_Multiple");
                using (var notices = ProgramFixture.AnswerNotices())
                {
                    // What the keyboard hook posts for F1 (length) and F2 (count).
                    foreach (int key in new[] { 1, 2 })
                        typeof(Control).GetMethod("DefWndProc", Any).Invoke(window, new object[] { Message.Create(window.Handle, 0x60, (IntPtr)key, (IntPtr)1) });
                    CalcWindowSteps.CloseWindows();
                    return notices.Texts.ToArray();
                }
            });
            // Exactly two notices with that text: one for each key.
            Assert.Equal(2, said.Count(t => t.Contains("未连接到CAD程序")));
        }

        [Fact]
        public void A_size_chosen_for_a_fitting_or_head_row_of_the_sprinkler_window_goes_to_that_fitting_or_head_group_only()
        {
            var (chosen, fittings, heads) = ProgramFixture.Run(() =>
            {
                OpenNew();
                // The sprinkler window is filled from a result built in memory rather than from a
                // drawing, through its private results field.
                var window = Button(MenuEnum.Spray, "水管识别");
                // A drawing's stored result: one indicator with two fittings and two head groups.
                var indicator = new CADLocation.WIndicator(null, null, "I1", "水流指示器1", "");
                // The fittings and the two head groups start with an empty size: "" for the heads
                // and DN25 for both fittings.
                indicator.Fits = new List<CADLocation.Fitting> { new CADLocation.Fitting("三通", "DN25", 0), new CADLocation.Fitting("弯头", "DN25", 0) };
                foreach (string name in new[] { "喷头A", "喷头B" })
                    indicator.Blocks.Add(new CADLocation.WaterBlockCollection { Name = name, SpecificationName = "", Blocks = new List<CADLocation.WaterBlock>() });
                var layer = new CADLocation.WLayers("一层", "L1", "1", "3");
                layer.windicators.Add(indicator);
                var result = new CADLocation.WResult("一层.dwg", "G1");
                result.Layers.Add(layer);
                window.GetType().GetField("results", Any).SetValue(window, new List<CADLocation.WResult> { result });
                // ch_All ticked, so that Getindicator called with null group and item fills the
                // grids from every indicator.
                Field<CheckBox>(window, "ch_All").Checked = true;
                var names = new List<string>();
                // For the fittings grid and then the heads grid, only row 1 is selected before its
                // menu's first tagged item is clicked; the item's text is the size chosen.
                foreach (var (grid, menu, row) in new[] { ("dgv_fitting", "contextMenuStrip4", 1), ("dgv_block", "contextMenuStrip3", 1) })
                {
                    var rows = Field<DataGridView>(window, grid);
                    // ClearSelection first, so the row left selected from the grid's filling does
                    // not take the size too.
                    rows.ClearSelection();
                    rows.Rows[row].Cells[0].Selected = true;
                    var item = Field<ContextMenuStrip>(window, menu).Items.Cast<ToolStripItem>().First(i => i.Tag != null);
                    names.Add(item.Text);
                    item.PerformClick();
                }
                // The grids filled again from the result.
                Call(window, "Getindicator", null, null);
                // Each row reads as its name and size joined by a space, e.g. "弯头 DN20" or "喷头A "
                // for a blank size.
                string[] Column(string grid) => Field<DataGridView>(window, grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value).ToArray();
                var shown = (names.ToArray(), Column("dgv_fitting"), Column("dgv_block"));
                // No answers the question raised on closing the window, so nothing further is
                // saved.
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    CalcWindowSteps.CloseWindows();
                return shown;
            });
            // Row 0 keeps its own DN25 and row 1 takes the chosen size; the same check in the next
            // assert shows head A left blank.
            Assert.Equal(new[] { "三通 DN25", "弯头 " + chosen[0] }, fittings);
            Assert.Equal(new[] { "喷头A ", "喷头B " + chosen[1] }, heads);
        }

        [Fact]
        public void An_indicator_of_the_sprinkler_window_without_pipes_shows_its_heads_and_no_pipe_rows()
        {
            var (heads, pipes) = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Button(MenuEnum.Spray, "水管识别");
                // A drawing's stored result: one indicator with a head group and no pipes.
                var indicator = new CADLocation.WIndicator(null, null, "I1", "水流指示器1", "");
                indicator.Blocks.Add(new CADLocation.WaterBlockCollection { Name = "喷头A", SpecificationName = "", Blocks = new List<CADLocation.WaterBlock>() });
                var layer = new CADLocation.WLayers("一层", "L1", "1", "3");
                layer.windicators.Add(indicator);
                var result = new CADLocation.WResult("一层.dwg", "G1");
                result.Layers.Add(layer);
                window.GetType().GetField("results", Any).SetValue(window, new List<CADLocation.WResult> { result });
                // Here the indicator is picked by its layer group (Tag L1) and its item (Tag I1)
                // rather than through ch_All.
                Call(window, "Getindicator", new ListViewGroup("一层") { Tag = "L1" }, new ListViewItem("水流指示器1") { Tag = "I1" });
                var shown = (Field<DataGridView>(window, "dgv_block").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToArray(), Field<DataGridView>(window, "dgv_WLine").RowCount);
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    CalcWindowSteps.CloseWindows();
                return shown;
            });
            Assert.Equal(new object[] { "喷头A" }, heads);
            // The indicator has no pipes, so the pipe grid has no rows while its one head group is
            // listed.
            Assert.Equal(0, pipes);
        }

        [Fact]
        public void Locating_rows_in_cad_lists_in_the_detail_window_the_drawing_results_of_those_picked_from_a_drawing()
        {
            var shown = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "3.5+2");
                // Two results picked from one drawing under the 管道 source, serialized with
                // BinaryFormatter as the window stores them in the location column.
                var picked = new Dictionary<string, List<CADLocation.DBResult>> { { "管道", new List<CADLocation.DBResult> {
                    new CADLocation.DBResult { DocumentName = "一层.dwg", Result = "3.5" }, new CADLocation.DBResult { DocumentName = "一层.dwg", Result = "+2" } } } };
                var stream = new System.IO.MemoryStream();
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, picked);
                // The update has no where clause, but only one water row exists at this point, so
                // only that row gets the blob.
                SqliteHelper.Instance.ExecuteNonQuery("update tb_Water set location = @location", new System.Data.SQLite.SQLiteParameter("@location", stream.ToArray()));
                var ids = Rows("select systemid, textureid, specificationsid from tb_Water")[0].Split('|');
                // A second row under the same system, material and size, saved without a location.
                // Its IDs come from the first row's columns, split on "|".
                BllInstance.Waterbll.Save(new WaterModel("1#楼", ids[0], ids[1], ids[2]) { name = "(2)埋地", calc = "4" });
                Call(window, "btn_Cop_Del_Click", null, EventArgs.Empty);
                var edit = Application.OpenForms.Cast<Form>().Single(f => f.Name == "增删改_Water");
                // Column 1 of every row is selected, so the CAD lookup runs over both rows.
                foreach (DataGridViewRow row in Field<DataGridView>(edit, "dataGridView1").Rows) row.Cells[1].Selected = true;
                Call(edit, "反查到CADToolStripMenuItem_Click", null, EventArgs.Empty);
                var detail = Application.OpenForms.Cast<Form>().Single(f => f.Name == "详细数据");
                var rows = Field<DataGridView>(detail, "dataGridView1").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["图纸名"].Value + "|" + r.Cells["数据源"].Value + "|" + r.Cells["数据"].Value).ToArray();
                CalcWindowSteps.CloseWindows();
                return rows;
            });
            // Only the row picked from a drawing lists results: one "所有数据" row with the results
            // joined by commas, then one row per result under its source. The "+2" shows as 2
            // there.
            Assert.Equal(new[] { "一层.dwg|所有数据|3.5,+2", "一层.dwg|管道|3.5", "一层.dwg|管道|2" }, shown);
        }

        /// <summary>A new file's ventilation window on 1#楼 with 镀锌钢板 500x320 typed as 6+1 (not saved).</summary>
        static Form DuctTyped()
        {
            OpenNew();
            // The ventilation window takes its project through com_Enam_Ele_SelectedIndexChanged,
            // not through the focus-loss handler used by the other windows.
            var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
            Pick(window, "风管", "镀锌钢板");
            // Row 0 gets the size in column 0 and the formula in column 2; nothing is saved until
            // 数据同步 or a later step saves it.
            Ducts(window, (0, 0, "500x320"), (0, 2, "6+1"));
            return window;
        }

        /// <summary>Types each (row, column, value) into the ventilation window's grid as its cell editor would.</summary>
        static void Ducts(Form window, params (int row, int column, string value)[] cells)
        {
            var grid = Field<DataGridView>(window, "dgv_Calc");
            foreach (var (row, column, value) in cells)
            {
                // Begin-edit, the value, then end-edit: the order the grid's own editor raises
                // them in, which the window's handlers rely on.
                Call(window, "dgv_Calc_CellBeginEdit", grid, new DataGridViewCellCancelEventArgs(column, row));
                grid.Rows[row].Cells[column].Value = value;
                Call(window, "dgv_Calc_CellEndEdit", grid, new DataGridViewCellEventArgs(column, row));
            }
        }

        [Fact]
        public void Duct_rows_take_their_size_and_formula_in_the_ventilation_grid_and_are_summed_by_the_duct_perimeter()
        {
            var (saved, table, summary) = ProgramFixture.Run(() =>
            {
                OpenNew();
                // The test types two rows of one size and checks the saved rows, the formula table
                // and the summary.
                var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
                Pick(window, "风管", "镀锌钢板");
                // Row 0 evaluates to 7.5 and row 1 to 3.
                Ducts(window, (0, 0, "500x320"), (0, 2, "3.5+2*2"), (1, 0, "500x320"), (1, 2, "1+2"));
                var table = Formulas(window);
                var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
                RefreshSum(define);
                return (Rows("select w.projectname, w.calc, s.name from tb_Water w join tb_Specifications s on s.ID = w.specificationsid order by w.name"), table,
                    Summary(define).Select(m => m.summaryname + "=" + m.summaryquantity).ToArray());
            });
            // The size is typed as 500x320 but saved as 500*320.
            Assert.Equal(new[] { "1#楼|3.5+2*2|500*320", "1#楼|1+2|500*320" }, saved);
            Assert.Contains(table, r => r.Contains("镀锌钢板:500*320") && r.Contains("7.50"));
            Assert.Contains("镀锌钢板 500*320=17.22", summary);   // (7.5 + 3) m times the perimeter 2*(0.5+0.32) m
        }

        [Fact]
        public void A_formula_copied_from_a_spreadsheet_and_pasted_with_Ctrl_V_in_the_ventilation_grid_leaves_the_row_below_its_formula()
        {
            var saved = ProgramFixture.Run(() =>
            {
                // Two rows are typed first; Ctrl+V is then sent to row 0's formula cell.
                var window = DuctTyped();
                Ducts(window, (1, 0, "500x320"), (1, 2, "1+2"));
                var grid = Field<DataGridView>(window, "dgv_Calc");
                grid.CurrentCell = grid.Rows[0].Cells[2];
                // The clipboard is the process-wide Windows Forms clipboard; its text "3" is
                // followed by a line break.
                Clipboard.SetText("3\r\n");   // a spreadsheet's copied cell ends with a line break
                Call(window, "dgv_Calc_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.V));
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                return Rows("select calc from tb_Water order by name");
            });
            // Row 0 takes 3, and row 1 keeps 1+2 rather than being overwritten by the line break's
            // empty second line.
            Assert.Equal(new[] { "3", "1+2" }, saved);
        }

        [Fact]
        public void Unsaved_duct_rows_of_a_project_are_saved_with_those_of_the_next_project_typed_in_the_ventilation_window()
        {
            var saved = ProgramFixture.Run(() =>
            {
                var window = DuctTyped();
                var project = Field<ComboBox>(window, "com_Enam_Ele");
                // The got-focus handler runs before the project is changed, as it would when the
                // box is entered.
                Call(window, "com_Enam_Ele_GotFocus", project, EventArgs.Empty);
                project.Text = "2#楼";
                Call(window, "com_Enam_Ele_SelectedIndexChanged", project, EventArgs.Empty);   // its focus loss
                Pick(window, "风管", "镀锌钢板");
                // The 2#楼 row is typed only after the material is picked again, since changing the
                // project reloads the window.
                Ducts(window, (0, 0, "500x320"), (0, 2, "3"));
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                return Rows("select projectname, calc from tb_Water order by projectname");
            });
            // The unsaved 1#楼 row 6+1 is saved as well, ordered first by project name.
            Assert.Equal(new[] { "1#楼|6+1", "2#楼|3" }, saved);
        }

        [Fact]
        public void Duct_rows_typed_before_a_group_of_the_ventilation_tree_is_clicked_are_saved()
        {
            var saved = ProgramFixture.Run(() =>
            {
                var window = DuctTyped();
                var tree = Field<TreeView>(window, "treeview_texture");
                // A click on the group node 风机 is the first step after typing; the refresh then
                // has to find the row still there.
                Call(window, "treeview_texture_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(tree.Nodes["风机"], MouseButtons.Left, 1, 0, 0));
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                return Rows("select projectname, calc from tb_Water");
            });
            Assert.Equal(new[] { "1#楼|6+1" }, saved);
        }

        [Fact]
        public void Duct_rows_typed_in_the_ventilation_grid_are_saved_under_the_step_numbers_they_show()
        {
            var saved = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
                Pick(window, "风管", "镀锌钢板");
                // Two rows of two sizes; the saved name "(n)" and positionindex n must agree for
                // each.
                Ducts(window, (0, 0, "500x320"), (0, 2, "6+1"), (1, 0, "400x200"), (1, 2, "3"));
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                return Rows("select name, positionindex, calc from tb_Water order by name");
            });
            Assert.Equal(new[] { "(1)|1|6+1", "(2)|2|3" }, saved);   // the step text and the saved position agree
        }

        [Fact]
        public void Transfer_moves_the_saved_duct_rows_of_a_material_to_another_in_the_ventilation_window()
        {
            var rows = ProgramFixture.Run(() =>
            {
                var window = DuctTyped();
                // The typed row is saved first, so that the transfer has a saved row to move.
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                var tree = Field<TreeView>(window, "treeview_texture");
                // The menu item is found by its text 迁移数据 rather than by index, unlike in the
                // water test.
                Call(window, "TransferMenuItemClick", Node(tree, "风管", "镀锌钢板").ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "迁移数据"), EventArgs.Empty);
                var transfer = Application.OpenForms.Cast<Form>().Single(f => f.Name == "Frm_Transfer");
                var target = Field<TreeView>(transfer, "treeView_texture");
                target.SelectedNode = target.Nodes["风管"].Nodes.Cast<TreeNode>().First(n => n.Text == "玻镁复合型风管");
                using (ProgramFixture.AnswerNotices())
                    Call(transfer, "button1_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                return Rows("select w.calc, t.name, s.name from tb_Water w join tb_Texture t on t.ID = w.textureid left join tb_Specifications s on s.ID = w.SpecificationsID and s.TextureID = t.ID");
            });
            // The row now belongs to 玻镁复合型风管 with its own 500*320 size, as the left join on both
            // keys shows.
            Assert.Equal(new[] { "6+1|玻镁复合型风管|500*320" }, rows);
        }

        [Fact]
        public void A_number_typed_in_the_cell_editor_of_a_duct_row_whose_location_reads_back_empty_is_marked_and_kept_under_manual_input()
        {
            var kept = ProgramFixture.Run(() =>
            {
                // A drawing from the CAD fixture is opened and the block is checked in its
                // database before the typing begins.
                CADLocation.BlockManager.CheckBlock(CADLocationTests.CadFixture.Open("duct-marks.dwg").Database, "CCZA手动输入标记图块");
                // DBFunction.app is pointed at the stub application for this test only and set
                // back to null before 数据同步 runs.
                DBFunction.app = (AutoCAD.AcadApplication)Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;
                var window = DuctTyped();
                var grid = Field<DataGridView>(window, "dgv_Calc");
                // The row's model sits in its hidden model cell; its location is replaced with an
                // empty blob.
                var model = (WaterModel)grid.Rows[0].Cells["model"].Value;
                model.location = new byte[0];   // an empty location blob, as a saved row can read back
                grid.CurrentCell = grid.Rows[0].Cells[2];
                // A bare editing control is handed to the window's EditingControlShowing handler,
                // which attaches the KeyDown handler invoked next.
                var editor = new DataGridViewTextBoxEditingControl();
                Call(window, "dgv_EditingControlShowing", grid, new DataGridViewEditingControlShowingEventArgs(editor, grid.DefaultCellStyle));
                // The digit 2 and then the plus key, one KeyDown each.
                foreach (var key in new[] { Keys.D2, Keys.Oemplus })
                    Call(window, "editControl_KeyDown", editor, new KeyEventArgs(key));
                editor.Visible = false;   // the edit ends
                DBFunction.app = null;
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                CalcWindowSteps.CloseWindows();
                // The location is deserialized back to the dictionary of drawing results; a null
                // location gives a null result and the assert fails.
                var location = model.location == null ? null : new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new System.IO.MemoryStream(model.location)) as Dictionary<string, List<CADLocation.DBResult>>;
                // Indexing "手动输入" throws if the key is missing; the expected single result "2" is
                // the number typed before the plus key.
                return location == null ? null : location["手动输入"].Select(r => r.Result).ToArray();
            });
            Assert.Equal(new[] { "2" }, kept);
        }

        /// <summary>The material's 转到大表 (after 数据同步); the rows the big table's formula table then selects, shown as text.</summary>
        static string[] GoToBigTable(Form window, string type, string name)
        {
            // 数据同步 runs first, so the rows the big table selects are the ones just saved.
            Call(window, "btn_Frh_Click", null, EventArgs.Empty);
            var item = Node(Field<TreeView>(window, "treeview_texture"), type, name).ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "转到大表");
            // 转到大表 is found by its menu text; the windows are closed afterwards and the selection
            // is read from the big table.
            Call(window, "LocationToMenuItemClick", item, EventArgs.Empty);
            CalcWindowSteps.CloseWindows();
            var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
            // Only the selected rows are read, each as its first seven cells joined with "|".
            return Field<DataGridView>(define, "dgv_计算式表").SelectedRows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Take(7).Select(c => c.Value))).ToArray();
        }

        [Fact]
        public void Go_to_big_table_of_a_tray_material_selects_its_rows_in_the_formula_table()
        {
            var selected = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(window, "桥架类型", "普通桥架");
                // The tray size goes in row 0, since this test picks a material with no size typed
                // yet.
                Size(window, 0, "200*100");
                Enter(window, 0, "12.5+3");
                return GoToBigTable(window, "桥架类型", "普通桥架");
            });
            // Assert.Single requires exactly one selected row; its text must carry the material
            // and size.
            Assert.Contains("普通桥架:200*100", Assert.Single(selected));
        }

        [Fact]
        public void Go_to_big_table_of_a_duct_material_selects_its_rows_in_the_formula_table()
        {
            var selected = ProgramFixture.Run(() =>
            {
                var window = DuctTyped();
                // The duct row typed as 6+1 in DuctTyped is saved by GoToBigTable's own 数据同步.
                return GoToBigTable(window, "风管", "镀锌钢板");
            });
            Assert.Contains("镀锌钢板:500*320", Assert.Single(selected));
        }

        [Fact]
        public void A_tray_row_is_saved_under_its_numbered_position_and_shown_in_the_formula_table()
        {
            var (saved, table) = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(window, "桥架类型", "普通桥架");
                Size(window, 0, "200*100");
                Enter(window, 0, "12.5+3");
                // Both reads happen in one return; Rows is evaluated before Formulas closes the
                // window.
                return (Rows("select projectname, name, calc from tb_Water"), Formulas(window));
            });
            // A tray position is saved under the bare number "(1)", with no position name after
            // it.
            Assert.Equal(new[] { "1#楼|(1)|12.5+3" }, saved);
            // 12.5+3 gives the expected 15.50.
            Assert.Contains(table, r => r.Contains("普通桥架:200*100") && r.Contains("15.50"));
        }

        [Fact]
        public void A_tray_position_typed_after_an_earlier_one_is_edited_takes_the_next_number()
        {
            var numbers = ProgramFixture.Run(() =>
            {
                // The position text shown by each Enter call is collected, one per size.
                var shown = new List<string>();
                OpenNew();
                var window = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(window, "桥架类型", "普通桥架");
                // Two sizes, each with its first position typed, which should read "(1)" and
                // "(2)".
                foreach (var (row, size) in new[] { (0, "200*100"), (1, "300*100") })
                {
                    Size(window, row, size);
                    shown.Add(Enter(window, row, (row + 1).ToString()));
                }
                var grid = Field<DataGridView>(window, "dgv_Specific");
                // The first size is selected again and its entry edited, which is the step the
                // test name says must not upset the numbering.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Call(window, "dgv_Specific_Click", grid, EventArgs.Empty);
                var first = ((Panel)Field<Panel>(window, "panel4").Controls[0]).Controls.OfType<TextBox>().First();
                foreach (string typed in new[] { "1+", "1+3", "1+3+", "1+3+4" }) first.Text = typed;   // a keystroke each
                // A third size is then added at row 2; its first position must read "(3)", not a
                // number taken from the edited row.
                Size(window, 2, "400*100");
                shown.Add(Enter(window, 2, "7"));
                CalcWindowSteps.CloseWindows();
                return shown.ToArray();
            });
            Assert.Equal(new[] { "(1)", "(2)", "(3)" }, numbers);
        }

        [Fact]
        public void A_size_typed_in_the_pop_up_box_of_the_blank_tray_size_row_is_saved()
        {
            var sizes = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(window, "桥架类型", "普通桥架");
                // Row 0 is passed explicitly, because the material has no size yet and the blank
                // row is the first one.
                var (box, _) = Box(window, 0);
                box.Text = "300*100";
                Call(window, "richTextBox_KeyDown", box, new KeyEventArgs(Keys.Return));
                CalcWindowSteps.CloseWindows();
                // The query reads every size of 普通桥架 with its remark; the box's size must be there
                // with the manual remark.
                return Rows("select s.name, s.remark from tb_Specifications s join tb_Texture t on t.ID = s.TextureID where t.name = '普通桥架'");
            });
            Assert.Contains("300*100|手动添加的规格", sizes);
        }

        [Fact]
        public void A_tray_material_copied_stays_in_the_tree_when_another_project_is_typed_and_when_the_window_is_opened_again()
        {
            var (typed, reopened) = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                var tree = Field<TreeView>(window, "treeview_texture");
                // Menu item 3 of 避雷带 under 防雷接地 copies the material.
                Call(window, "CopyMenuItemClick", Node(tree, "防雷接地", "避雷带").ContextMenu.MenuItems[3], EventArgs.Empty);
                var project = Field<ComboBox>(window, "com_Enam_Ele");
                project.Text = "2#楼";
                // Typing another project reloads the window, so the copy must come back from the
                // file.
                Call(window, "com_Enam_Ele_LostFocus", project, EventArgs.Empty);
                // Names reads the materials under 防雷接地 by their shown text.
                string[] Names(Form form) => Field<TreeView>(form, "treeview_texture").Nodes["防雷接地"].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                var names = Names(window);
                CalcWindowSteps.CloseWindows();
                // The window is opened again with Window, which types 1#楼 in it again.
                var again = Names(Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口"));
                CalcWindowSteps.CloseWindows();
                return (names, again);
            });
            Assert.Contains("避雷带-(新材质)", typed);
            Assert.Contains("避雷带-(新材质)", reopened);
        }

        [Fact]
        public void A_size_renamed_in_the_pop_up_box_keeps_its_one_row_under_the_new_name_and_ends_once_in_the_water_and_tray_windows()
        {
            var sizes = ProgramFixture.Run(() =>
            {
                // Enter ends the box; its focus loss and the next Enter, which Mono gives it once another material is shown, end nothing more.
                void Rename(Form window, int row, string size, string type, string other)
                {
                    var (box, _) = Box(window, row);
                    box.Text = size;
                    Call(window, "richTextBox_KeyDown", box, new KeyEventArgs(Keys.Return));
                    Pick(window, type, other);
                    // OnLostFocus and OnKeyDown are the protected Control methods, invoked so the
                    // box raises its own events.
                    typeof(Control).GetMethod("OnLostFocus", Any).Invoke(box, new object[] { EventArgs.Empty });
                    typeof(Control).GetMethod("OnKeyDown", Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
                    CalcWindowSteps.CloseWindows();
                }
                // The water window's DN15 from Water, at row 1, is renamed DN20; 铜管(空调) is the
                // other material shown.
                Rename(Water(), 1, "DN20", "供水", "铜管(空调)");
                var tray = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(tray, "桥架类型", "普通桥架");
                // The tray size is added first so that row 0 holds a size to rename.
                Size(tray, 0, "200*100");
                Rename(tray, 0, "250*100", "桥架类型", "梯式桥架");
                return Rows("select t.name, s.name from tb_Specifications s join tb_Texture t on t.ID = s.TextureID where t.name in ('钢塑复合管', '铜管(空调)', '普通桥架', '梯式桥架') order by t.name");
            });
            // Only the renamed sizes remain, one each, ordered by material name: one row per size
            // with nothing duplicated.
            Assert.Equal(new[] { "普通桥架|250*100", "钢塑复合管|DN20" }, sizes);
        }

        [Fact]
        public void Shift_F4_on_the_blank_size_row_reached_by_Down_after_a_box_ended_by_Enter_saves_the_picked_size_in_the_water_and_tray_windows()
        {
            var sizes = ProgramFixture.Run(() =>
            {
                // Opens the drawing the picks are taken from; the application is then handed to
                // DBFunction for both windows.
                CADLocationTests.CadFixture.Open("picks.dwg");
                DBFunction.app = (AutoCAD.AcadApplication)Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;
                // A size is typed into the pop-up box of a row and ended with Enter; then the next
                // row is reached without a click and a size is picked from the drawing with
                // Shift+F4.
                void BoxThenPick(Form window, int row, string size, string picked)
                {
                    new Form { Text = DBFunction.app.Caption }.Show();   // AutoCAD's window, which func_GetText brings to the front
                    var (box, _) = Box(window, row);
                    box.Text = size;
                    Call(window, "richTextBox_KeyDown", box, new KeyEventArgs(Keys.Return));
                    var grid = Field<DataGridView>(window, "dgv_Specific");
                    grid.CurrentCell = grid.Rows[row + 1].Cells[0];   // Down, no click
                    // Add returns the IDs of the added entities; the first is the new text holding
                    // the size to pick.
                    var text = CADLocationTests.CadFixture.Add(new Autodesk.AutoCAD.DatabaseServices.DBText { TextString = picked })[0];
                    AcadStub.CommandLine.Feed(CADLocationTests.CadFixture.Open<Autodesk.AutoCAD.DatabaseServices.DBText>(text).Handle.ToString());
                    // Shift+F4 on the grid runs the pick; the handle fed before it names the text
                    // to be read.
                    Call(window, "dgv_Specific_KeyDown", grid, new KeyEventArgs(Keys.F4 | Keys.Shift));
                    CalcWindowSteps.CloseWindows();
                }
                // Row 2 follows DN15 in the water window, so the box gives DN50 and the pick DN40.
                BoxThenPick(Water(), 2, "DN50", "DN40");
                var tray = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(tray, "桥架类型", "普通桥架");
                BoxThenPick(tray, 0, "400*200", "500*250");
                // DBFunction.app is cleared, so the application set for this test does not stay
                // set for the tests after it.
                DBFunction.app = null;
                return Rows("select t.name, s.name from tb_Specifications s join tb_Texture t on t.ID = s.TextureID where t.name in ('钢塑复合管', '普通桥架') order by t.name, s.name");
            });
            // Sorted by material then size: each window ends up with the box's size and the picked
            // one, and the water window also keeps DN15 from Water.
            Assert.Equal(new[] { "普通桥架|400*200", "普通桥架|500*250", "钢塑复合管|DN15", "钢塑复合管|DN40", "钢塑复合管|DN50" }, sizes);
        }

        [Fact]
        public void A_position_with_the_row_number_in_brackets_after_its_name_is_saved_when_picked_in_the_water_tray_and_exterior_wall_windows()
        {
            var saved = ProgramFixture.Run(() =>
            {
                // Row 0 typed (numbered 1), then its second position given as "name(1)" and picked; the file's rows.
                string[] PickNumbered(Form window, string name)
                {
                    Enter(window, 0, "2+3");
                    // Controls[0] of the row's panel is the position combo box whose items are the
                    // position names.
                    var position = (ComboBox)((Panel)Field<Panel>(window, "panel4").Controls[0]).Controls[0];
                    position.Items[1] = name + "(1)";
                    position.SelectedIndex = 1;
                    CalcWindowSteps.CloseWindows();
                    // The rows are read after the windows close, so any save made on closing is
                    // included.
                    return Rows("select name, calc from tb_Water");
                }
                var rows = new List<string>(PickNumbered(Water(), "埋地水平"));
                // A fresh file before the tray, so the water row read before it is not read again;
                // ExteriorWall opens its own file.
                OpenNew();
                var tray = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(tray, "桥架类型", "普通桥架");
                Size(tray, 0, "200*100");
                rows.AddRange(PickNumbered(tray, "垂直敷设"));
                var wall = ExteriorWall();
                rows.AddRange(PickNumbered(wall, "扣减窗"));
                return rows;
            });
            // Each window saves the picked name unchanged, with its bracketed number, and the
            // formula 2+3.
            Assert.Equal(new[] { "埋地水平(1)|2+3", "垂直敷设(1)|2+3", "扣减窗(1)|2+3" }, saved);
        }

        [Fact]
        public void An_exterior_wall_deducts_its_window_row_in_the_detail_table_and_the_summary()
        {
            var (saved, detail, summary) = ProgramFixture.Run(() =>
            {
                var window = ExteriorWall();
                // Row 0 is the wall face and row 1 the window deducted from it.
                Enter(window, 0, "10*3");
                Enter(window, 1, "1.5*1.2");
                Formulas(window);
                var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
                // The detail table's columns 5 and 6 are joined by "="; rows where both are empty
                // are dropped.
                var rows = Field<DataGridView>(define, "dgv_分系统明细表").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[5].Value + "=" + r.Cells[6].Value).Where(r => r != "=").ToArray();
                RefreshSum(define);
                return (Rows("select name, calc from tb_Water order by name"), rows, Summary(define).Select(m => m.summaryname + "=" + m.summaryquantity).ToArray());
            });
            Assert.Equal(new[] { "(1)大面墙面|10*3", "(2)扣减窗|1.5*1.2" }, saved);
            // The window row is saved with a positive formula but shown in the detail table as
            // -(1.5*1.2), giving -1.8.
            Assert.Equal(new[] { "[1#楼][(1)大面墙面]10*3=30", "[1#楼][(2)扣减窗]-(1.5*1.2)=-1.8" }, detail);
            // 10*3 = 30, less 1.5*1.2 = 1.8, gives the expected 28.2.
            Assert.Contains("外墙保温=28.2", summary);
        }

        [Fact]
        public void Refreshing_the_exterior_wall_window_keeps_its_project_listed()
        {
            var projects = ProgramFixture.Run(() =>
            {
                var window = ExteriorWall();
                Enter(window, 0, "10*3");
                Call(window, "btn_Frh_Click", null, EventArgs.Empty);
                // The project list is read after 数据同步 and before the window closes.
                var listed = Field<ComboBox>(window, "com_Enam_Ele").Items.Cast<object>().Select(i => i.ToString()).ToArray();
                window.Close();
                return listed;
            });
            Assert.Equal(new[] { "1#楼" }, projects);
        }

        [Fact]
        public void The_exterior_wall_rows_阳台梁踢角处_and_阳台天棚_are_saved_apart()
        {
            var (positions, saved) = ProgramFixture.Run(() =>
            {
                var window = ExteriorWall();
                // Position rows 10 and 11, typed one after the other; each Enter returns the
                // position's shown name.
                var names = new[] { Enter(window, 10, "2*3"), Enter(window, 11, "4*5") };
                window.Close();
                return (names, Rows("select name, calc from tb_Water order by name"));
            });
            Assert.Equal(new[] { "(1)阳台梁踢角处", "(2)阳台天棚" }, positions);
            // Two rows with two names, each with its own formula, rather than one row overwriting
            // the other.
            Assert.Equal(new[] { "(1)阳台梁踢角处|2*3", "(2)阳台天棚|4*5" }, saved);
        }

        [Fact]
        public void Copy_data_of_an_exterior_wall_material_asks_to_copy_and_keeps_the_rows_of_the_source()
        {
            var (title, rows, asked) = ProgramFixture.Run(() =>
            {
                var window = ExteriorWall();
                // The source is the first material of the first group, the one ExteriorWall
                // picked.
                var source = Field<TreeView>(window, "treeview_texture").Nodes[0].Nodes[0];
                Enter(window, 0, "10*3");
                // 复制该材质 makes the copy named with the "-(新材质)" suffix, which is then picked as the
                // target of 复制数据.
                Call(window, "CopyTextureMenuItemClick", source.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "复制该材质"), EventArgs.Empty);
                Call(window, "CopyMenuItemClick", source.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "复制数据"), EventArgs.Empty);
                var transfer = Application.OpenForms.Cast<Form>().Single(f => f.Name == "Frm_Transfer");
                var target = Field<TreeView>(transfer, "treeView_texture");
                target.SelectedNode = target.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == source.Text + "-(新材质)");
                using (var notices = ProgramFixture.AnswerNotices(DialogResult.OK))
                {
                    // The transfer window's title is read before its button runs.
                    var text = transfer.Text;
                    Call(transfer, "button1_Click", null, EventArgs.Empty);
                    CalcWindowSteps.CloseWindows();
                    return (text, Rows("select t.name, w.calc from tb_Water w join tb_Texture t on t.ID = w.textureid order by t.name"), notices.Texts.ToArray());
                }
            });
            Assert.StartsWith("复制数据", title);
            // The source keeps its row and the copy gets the same formula.
            Assert.Equal(new[] { "外墙保温|10*3", "外墙保温-(新材质)|10*3" }, rows);
            Assert.Contains(asked, t => t.Contains("数据复制到"));
        }
        /// <summary>
        /// Yields a control followed by all its descendants, depth first, so Contains and OfType
        /// search a whole window or tab page.
        /// </summary>
        static IEnumerable<Control> All(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

        /// <summary>
        /// 附属工程 with its first system and the first node of each tree named ticked, in order, and the data loaded by
        /// the load button named, from its tab; the rule pages it shows.
        /// </summary>
        static TabPage[] Ancillary(string button, params string[] trees)
        {
            // The first node of the systems-and-projects tree is always ticked, then the first
            // node of each tree named, in the order given.
            var works = Button(MenuEnum.AncillaryWorks, "Frm_SubsidiaryWorks");
            foreach (string tree in new[] { "tree_systemandproject" }.Concat(trees)) Field<TreeView>(works, tree).Nodes[0].Checked = true;
            var load = Field<Button>(works, button);
            var tabs = Field<TabControl>(works, "tabControl1");
            // The tab holding the load button is selected before loading; the button is found by
            // searching each page's descendants.
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => All(p).Contains(load));
            // bt_LoadData is one handler shared by the load buttons; the button passed as sender
            // says which data to load.
            Call(works, "bt_LoadData", load, EventArgs.Empty);
            // The rule pages are the pages of the first TabControl inside the only Frm_SetRule
            // hosted in the works window.
            return All(All(works).OfType<Frm_SetRule>().Single()).OfType<TabControl>().First().TabPages.Cast<TabPage>().ToArray();
        }

        [Fact]
        public void Ancillary_works_build_the_tray_support_table_from_the_ticked_trays_and_save_its_weight_as_a_support_row()
        {
            var (table, rows, said) = ProgramFixture.Run(() =>
            {
                OpenNew();
                var tray = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                // A size of the support material 桥架支架 is added before the tray row, since the
                // support row is saved under that material and size.
                Pick(tray, "桥架类型", "桥架支架");
                Size(tray, 0, "角钢L40");
                Pick(tray, "桥架类型", "普通桥架");
                Size(tray, 0, "200*100");
                Enter(tray, 0, "20");
                Formulas(tray);
                var page = Ancillary("bt_LoadData_Bridge", "tree_bridgetextureandspecification")[0];
                // Ticks the first node of the support page's tree before the values are typed into
                // row 0.
                All(page).OfType<TreeView>().Single().Nodes[0].Checked = true;
                var row = All(page).OfType<DataGridView>().Single().Rows[0];
                // Six inputs typed into the row's named cells; the computed cells are read
                // straight after, each rounded to two places.
                foreach (var (column, value) in new[] { ("结构梁高", "500"), ("距梁高度", "200"), ("支架间距", "1.5"), ("吊杆个数", "2"), ("吊架圆钢比重", "0.888"), ("横担角钢比重", "2.422") })
                    row.Cells[column].Value = value;
                var shown = new[] { "桥架长度", "单吊长度", "支架单支重量", "支架总重" }.Select(c => Math.Round(Convert.ToDouble(row.Cells[c].Value), 2) + "").ToArray();
                using (var notices = ProgramFixture.AnswerNotices())
                {
                    // The page's only button saves the support row; the notice it raises is kept
                    // for the last assert.
                    All(page).OfType<Button>().Single().PerformClick();
                    CalcWindowSteps.CloseWindows();
                    return (shown, Rows("select w.projectname, w.calc, t.name, s.name from tb_Water w join tb_Texture t on t.ID = w.textureid join tb_Specifications s on s.ID = w.specificationsid order by t.name"), notices.Texts.ToArray());
                }
            });
            Assert.Equal(new[] { "20", "800", "2.15", "28.63" }, table);
            // The support row is saved under the project 附属工程 with the support weight 28.63 as its
            // formula, beside the tray's own row.
            Assert.Equal(new[] { "1#楼|20|普通桥架|200*100", "附属工程|28.63|桥架支架|角钢L40" }, rows);
            Assert.Contains(said, t => t.Contains("保存桥架-桥架支架数据完毕"));
        }

        [Fact]
        public void Ancillary_works_open_the_water_rule_pages_on_the_shipped_earthwork_painting_support_and_insulation_materials()
        {
            var (pages, roots, insulation, earthwork) = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "20");
                Formulas(window);
                // ticking the size lists its positions under 全选, which are ticked next
                var rules = Ancillary("bt_LoadData_Water", "tree_watertextureandspecification", "tree_waterposition");
                // A page's tree reads as its root node texts joined by commas.
                string Tree(TabPage page) => string.Join(",", All(page).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Each row of the first rule page reads as material, size, pipe length and
                // earthwork formula.
                var rows = All(rules[0]).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Select(r => r.Cells["材质"].Value + "|" + r.Cells["规格"].Value + "|" + r.Cells["管道长度"].Value + "|" + r.Cells["挖方量"].Value);
                // Out-of-range pages give null here rather than throwing, so a wrong page count
                // shows up in the first assert.
                var shown = (rules.Select(p => p.Text).ToArray(), rules.Length > 0 ? Tree(rules[0]) : null, rules.Length > 3 ? Tree(rules[3]) : null, rows.ToArray());
                CalcWindowSteps.CloseWindows();
                return shown;
            });
            Assert.Equal(new[] { "挖土方、回填土方、管道防腐", "管道刷油", "水平、管道支架", "管道保温" }, pages);
            Assert.Equal("挖土方,回填土方,管道防腐", roots);
            Assert.Equal("玻璃棉保温(外包铁皮),橡塑保温", insulation);
            // The earthwork formula multiplies a template expression by the length 20, for DN15
            // shown as Φ22--DN15.
            Assert.Equal(new[] { "钢塑复合管|Φ22--DN15|20|0.8*(0.6+0.3*0.8)*20" }, earthwork);   // the template row of its DN
        }

        [Fact]
        public void Ancillary_works_paint_each_water_size_by_its_own_row_and_leave_out_a_size_without_one()
        {
            var (pages, painting) = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "20");
                // Two more sizes with one position each: DN150 with 10 and DN22 with 5.
                foreach (var (size, length) in new[] { ("DN150", "10"), ("DN22", "5") })
                {
                    Size(window, Field<DataGridView>(window, "dgv_Specific").RowCount - 1, size);
                    Enter(window, 0, length);
                }
                Formulas(window);
                var rules = Ancillary("bt_LoadData_Water", "tree_watertextureandspecification", "tree_waterposition");
                // FirstOrDefault, so a missing painting page returns null to the assert instead of
                // throwing inside the program's thread.
                var page = rules.FirstOrDefault(p => p.Text == "管道刷油");
                if (page != null) ((TabControl)page.Parent).SelectedTab = page;
                var rows = page == null ? null : All(page).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Select(r => r.Cells["规格"].Value + "|" + r.Cells["管道表面积"].Value).ToArray();
                CalcWindowSteps.CloseWindows();
                return (rules.Select(p => p.Text).ToArray(), rows);
            });
            Assert.Equal(new[] { "挖土方、回填土方、管道防腐", "管道刷油", "水平、管道支架", "管道保温" }, pages);
            // The area is π × outer diameter × length: π × 0.022 × 20 ≈ 1.382 and π × 0.159 × 10 ≈
            // 5. DN22 has no row and is left out.
            Assert.Equal(new[] { "Φ22--DN15|1.382", "Φ159--DN150|5" }, painting);
        }

        [Fact]
        public void Ancillary_works_water_pages_take_the_multiple_of_the_water_project_not_of_its_namesake_in_the_tray_system()
        {
            var multiples = ProgramFixture.Run(() =>
            {
                OpenNew();
                var tray = Window(MenuEnum.Bridge, "桥架和防雷接地计算窗口");
                Pick(tray, "桥架类型", "普通桥架");
                Size(tray, 0, "200*100");
                // The tray project's multiple is set to 2 by Text alone; the Enter on the next
                // line is what saves the row.
                Field<TextBox>(tray, "txt_Multiple").Text = "2";
                Enter(tray, 0, "20");
                CalcWindowSteps.CloseWindows();
                // The water window gets its own 1#楼 project under the water system, with the
                // default multiple.
                var window = Window(MenuEnum.Water, "给排水计算窗口");
                Pick(window, "供水", "钢塑复合管");
                Size(window, 1, "DN15");
                Enter(window, 0, "20");
                Formulas(window);
                var rules = Ancillary("bt_LoadData_Water", "tree_watertextureandspecification", "tree_waterposition");
                // For each of the first two pages the page is selected before its grid is read,
                // and row 0's multiple cell is returned.
                var shown = rules.Take(2).Select(page =>
                {
                    ((TabControl)page.Parent).SelectedTab = page;
                    return page.Text + "|" + All(page).OfType<DataGridView>().Single().Rows[0].Cells["multiple"].Value;
                }).ToArray();
                CalcWindowSteps.CloseWindows();
                return shown;
            });
            // Both pages show 1, the water project's multiple, and not the tray namesake's 2.
            Assert.Equal(new[] { "挖土方、回填土方、管道防腐|1", "管道刷油|1" }, multiples);
        }

        [Fact]
        public void Ancillary_works_saved_three_times_keep_one_project_and_sum_its_rows_once()
        {
            var (projects, summary) = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "20");
                // A size is added to the 管道刷油 material too, since the painting rows are saved
                // under one of its sizes.
                Pick(window, "附件", "管道刷油");
                Size(window, 1, "DN15");
                Formulas(window);
                // Page 1 is the painting page; it is selected and its first tree node ticked.
                var page = Ancillary("bt_LoadData_Water", "tree_watertextureandspecification", "tree_waterposition")[1];
                ((TabControl)page.Parent).SelectedTab = page;
                All(page).OfType<TreeView>().Single().Nodes[0].Checked = true;
                using (ProgramFixture.AnswerNotices())
                    for (int i = 0; i < 3; i++) All(page).OfType<Button>().Single().PerformClick();
                CalcWindowSteps.CloseWindows();
                var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
                RefreshSum(define);
                return (Rows("select name from tb_Project where name = '附属工程'"), Summary(define).Where(m => m.summaryname.Contains("刷油")).Select(m => m.summaryquantity).ToArray());
            });
            // The query for the project 附属工程 must return one row after three saves.
            Assert.Single(projects);
            // The summary shows 1.38 once; three saves adding rows would triple it.
            Assert.Equal(new[] { "1.38" }, summary);
        }

        [Fact]
        public void Ancillary_works_painting_saved_after_insulation_leaves_the_insulation_rows()
        {
            var rows = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "20");
                Pick(window, "附件", "管道刷油");
                Size(window, 1, "DN15");
                Formulas(window);
                var rules = Ancillary("bt_LoadData_Water", "tree_watertextureandspecification", "tree_waterposition");
                // Pages 3 and 1 are insulation and painting, in the order the earlier test
                // asserts.
                var (insulation, painting) = (rules[3], rules[1]);
                using (ProgramFixture.AnswerNotices())
                {
                    ((TabControl)insulation.Parent).SelectedTab = insulation;
                    // Node 1 of the insulation tree, 橡塑保温, and the page's only check box are
                    // ticked before the thickness is typed.
                    All(insulation).OfType<TreeView>().Single().Nodes[1].Checked = true;
                    All(insulation).OfType<CheckBox>().Single().Checked = true;
                    All(insulation).OfType<DataGridView>().Single().Rows[0].Cells["保温厚度"].Value = "20";
                    All(insulation).OfType<Button>().Single().PerformClick();
                    ((TabControl)painting.Parent).SelectedTab = painting;
                    All(painting).OfType<TreeView>().Single().Nodes[0].Checked = true;
                    All(painting).OfType<Button>().Single().PerformClick();
                }
                CalcWindowSteps.CloseWindows();
                return Rows("select t.name, s.name, w.calc from tb_Water w join tb_Texture t on t.ID = w.textureid join tb_Specifications s on s.ID = w.specificationsid where w.projectname = '附属工程' order by t.name");
            });
            // Both rows stay: 橡塑保温 at π(0.022+2.1×0.02+0.0082) × 20 ≈ 4.536, and the painting row
            // 1.38.
            Assert.Equal(new[] { "橡塑保温|管道保温后面积|4.536", "管道刷油|DN15|1.38" }, rows);
        }

        [Fact]
        public void Ancillary_works_insulation_thickness_between_table_thicknesses_takes_the_nearest_one()
        {
            var (thickness, rows) = ProgramFixture.Run(() =>
            {
                var window = Water();
                Enter(window, 0, "20");
                Formulas(window);
                var insulation = Ancillary("bt_LoadData_Water", "tree_watertextureandspecification", "tree_waterposition")[3];
                string shown;
                using (ProgramFixture.AnswerNotices())
                {
                    ((TabControl)insulation.Parent).SelectedTab = insulation;
                    All(insulation).OfType<TreeView>().Single().Nodes[1].Checked = true;
                    All(insulation).OfType<CheckBox>().Single().Checked = true;
                    var row = All(insulation).OfType<DataGridView>().Single().Rows[0];
                    // The value is read back at once, after the cell's own handlers have run.
                    row.Cells["保温厚度"].Value = "48";   // between the table's 45 and 50, nearer 50
                    shown = row.Cells["保温厚度"].Value as string;
                    All(insulation).OfType<Button>().Single().PerformClick();
                }
                CalcWindowSteps.CloseWindows();
                return (shown, Rows("select t.name, s.name, w.calc from tb_Water w join tb_Texture t on t.ID = w.textureid join tb_Specifications s on s.ID = w.specificationsid where w.projectname = '附属工程' order by t.name"));
            });
            // The cell now holds 50, the nearest table thickness to the 48 typed.
            Assert.Equal("50", thickness);
            Assert.Equal(new[] { "橡塑保温|管道保温后面积|8.494" }, rows);   // DN15 (Φ22) at 50 mm: π(0.022+2.1×0.05+0.0082) = 0.4247 m²/m, times 20 m
        }

        [Fact]
        public void Ancillary_works_open_the_ventilation_fan_and_duct_pages_on_the_ticked_rows_with_their_projects_multiple()
        {
            var pages = ProgramFixture.Run(() =>
            {
                var window = DuctTyped();
                // The fan group's material 风机 is picked and row 0 is typed with the fan's name and
                // the quantity 2.
                Pick(window, "风机", "风机");
                Ducts(window, (0, 0, "风机1"), (0, 2, "2"));
                Formulas(window);
                // Loaded first with the duct group alone; the fan group is ticked and the data
                // loaded again.
                Ancillary("bt_LoadData_Wind", "tree_windtextureandspecification");   // the 风管 group, the tree's first node
                // the 风机 group ticked beside it and loaded again
                var works = Application.OpenForms.Cast<Form>().Single(f => f.Name == "Frm_SubsidiaryWorks");
                Field<TreeView>(works, "tree_windtextureandspecification").Nodes["风机"].Checked = true;
                Call(works, "bt_LoadData", Field<Button>(works, "bt_LoadData_Wind"), EventArgs.Empty);
                // Each page is selected before it is read: 风机检查接线 by its quantity column, the
                // other pages by their formula column, each with project and multiple.
                string shown = string.Join(",", All(All(works).OfType<Frm_SetRule>().Single()).OfType<TabControl>().First().TabPages.Cast<TabPage>().Select(p =>
                {
                    ((TabControl)p.Parent).SelectedTab = p;
                    return p.Text + ":" + string.Join(";", All(p).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Select(r => r.Cells[p.Text == "风机检查接线" ? "工程量" : "计算式"].Value + "|" + r.Cells["项目名称"].Value + "|" + r.Cells["multiple"].Value));
                }));
                CalcWindowSteps.CloseWindows();
                return shown;
            });
            Assert.Equal("风机检查接线:2|1#楼|1,风管保温:6+1|1#楼|1,喷头:6+1|1#楼|1", pages);   // 喷头 takes the duct rows only
        }

        [Fact]
        public void Ancillary_works_save_the_outlet_and_valve_deduction_under_an_ancillary_project_of_the_system()
        {
            var rows = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
                Pick(window, "风口风阀", "70℃防火阀");
                Ducts(window, (0, 0, "500x320"), (0, 2, "3"));
                Formulas(window);
                var page = Ancillary("bt_LoadData_Wind", "tree_windtextureandspecification")[0];
                // 镀锌钢板 is ticked as the material the deduction is saved under.
                All(page).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().First(n => n.Text == "镀锌钢板").Checked = true;
                // Deduction edge 0.5 on the damper row of length 3 gives the expected 1.5.
                All(page).OfType<DataGridView>().Single().Rows[0].Cells["扣减边长"].Value = "0.5";
                using (ProgramFixture.AnswerNotices())
                    All(page).OfType<Button>().Single().PerformClick();
                CalcWindowSteps.CloseWindows();
                // Joining projects on both name and system ID shows the 附属工程 row belongs to a
                // project of the same system.
                return Rows("select p.name, w.calc, t.name, s.name from tb_Water w join tb_Project p on p.name = w.projectname and p.SystemID = w.SystemID join tb_Texture t on t.ID = w.textureid join tb_Specifications s on s.ID = w.specificationsid order by p.name");
            });
            Assert.Equal(new[] { "1#楼|3|70℃防火阀|500x320", "附属工程|1.5|镀锌钢板|500x320" }, rows);
        }

        [Fact]
        public void Ancillary_works_outlet_and_valve_deduction_of_two_sizes_saved_twice_keeps_each_size_and_makes_it_once()
        {
            var (rows, made) = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
                Pick(window, "风口风阀", "70℃防火阀");
                Ducts(window, (0, 0, "500x320"), (0, 2, "3"), (1, 0, "630x400"), (1, 2, "2"));
                Formulas(window);
                var page = Ancillary("bt_LoadData_Wind", "tree_windtextureandspecification")[0];
                All(page).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().First(n => n.Text == "镀锌钢板").Checked = true;
                var grid = All(page).OfType<DataGridView>().Single();
                // Both rows take 0.5: 3 × 0.5 = 1.5 and 2 × 0.5 = 1.
                foreach (DataGridViewRow row in grid.Rows) row.Cells["扣减边长"].Value = "0.5";
                using (ProgramFixture.AnswerNotices())
                    for (int i = 0; i < 2; i++) All(page).OfType<Button>().Single().PerformClick();
                CalcWindowSteps.CloseWindows();
                return (Rows("select w.calc, s.name from tb_Water w join tb_Texture t on t.ID = w.textureid join tb_Specifications s on s.ID = w.specificationsid where t.name = '镀锌钢板' order by s.name"),
                    Rows("select s.name from tb_Specifications s join tb_Texture t on t.ID = s.TextureID where t.name = '镀锌钢板' order by s.name"));
            });
            Assert.Equal(new[] { "1.5|500x320", "1|630x400" }, rows);
            Assert.Equal(new[] { "500x320", "630x400" }, made);
        }

        [Fact]
        public void Ancillary_works_save_the_duct_sprinkler_heads_under_an_ancillary_project_beside_the_sprinkler_systems_own()
        {
            Assert.Equal(new[] { "附属工程|3|附属工程", "附属工程|9.6|附属工程" }, SprinklerHeads("1", "1600x400", "6"));   // wider than 1200: 3 heads, 3 × 1600 × 2 / 1000 m of branch pipe
        }

        [Theory]
        [InlineData("1", new[] { "附属工程|3|附属工程", "附属工程|9.6|附属工程" }, "1600x400", "6", "500x320", "3")]   // the narrow duct's blank cells add no term
        [InlineData("2", new string[0], "500x320", "3")]                                                              // nor make an empty bracket times the multiple
        public void Ancillary_works_save_the_duct_sprinkler_heads_of_the_wide_ducts_of_a_project_only(string multiple, string[] rows, params string[] ducts)
        {
            // The multiple goes first in the array, followed by the duct cells in pairs, as
            // SprinklerHeads reads them.
            Assert.Equal(rows, SprinklerHeads(new[] { multiple }.Concat(ducts).ToArray()));
        }

        /// <summary>
        /// 1#楼 of the given multiple with each (size, length) duct of 镀锌钢板, its 喷头 page saved from 附属工程 beside a project
        /// of the sprinkler system's own: the sprinkler system's rows (project, formula, project found).
        /// </summary>
        static string[] SprinklerHeads(params string[] multipleAndDucts) => ProgramFixture.Run(a =>
            {
                // Run's argument a carries the values in, since the lambda must capture nothing to
                // cross into the program's domain.
                OpenNew();
                var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
                Pick(window, "风管", "镀锌钢板");
                // The cells are placed in pairs: for "1600x400","6","500x320","3" this gives
                // (0,0,1600x400), (0,2,6), (1,0,500x320), (1,2,3).
                Ducts(window, a.Skip(1).Select((value, i) => (i / 2, i % 2 * 2, value)).ToArray());
                Formulas(window);
                var project = BllInstance.Projectbll.GetSet().Single(p => p.name == "1#楼");
                // The multiple is set on the 1#楼 project and saved through Projectbll, not typed
                // in the window.
                project.Multiple = a[0];
                BllInstance.Projectbll.Save(project);
                // The sprinkler system is looked up by name among the 给排水 systems; First throws if
                // it is missing.
                var sprinkler = BllInstance.Systembll.GetSet("给排水").First(s => s.name == "自动喷淋系统");
                var works = Button(MenuEnum.AncillaryWorks, "Frm_SubsidiaryWorks");
                foreach (string tree in new[] { "tree_systemandproject", "tree_windtextureandspecification" }) Field<TreeView>(works, tree).Nodes[0].Checked = true;
                // the sprinkler system the heads are saved under holds a project of its own
                BllInstance.Projectbll.Save(new ProjectModel { ID = Guid.NewGuid().ToString(), name = "1#楼", SystemID = sprinkler.ID, Unit = "m", Multiple = "1" }, false);
                var load = Field<Button>(works, "bt_LoadData_Wind");
                var tabs = Field<TabControl>(works, "tabControl1");
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => All(p).Contains(load));
                Call(works, "bt_LoadData", load, EventArgs.Empty);
                // Single throws unless exactly one rule page is named 喷头.
                var page = All(All(works).OfType<Frm_SetRule>().Single()).OfType<TabControl>().First().TabPages.Cast<TabPage>().Single(p => p.Text == "喷头");
                ((TabControl)page.Parent).SelectedTab = page;
                using (ProgramFixture.AnswerNotices())
                    All(page).OfType<Button>().Single().PerformClick();   // 喷头末端 无吊顶 DN15 is ticked from the start
                CalcWindowSteps.CloseWindows();
                // The left join leaves the third column empty when the row's project has no match
                // in the system; the sprinkler ID is inserted into the SQL text as it stands.
                return Rows("select w.projectname, w.calc, p.name from tb_Water w left join tb_Project p on p.name = w.projectname and p.SystemID = w.SystemID where w.SystemID = '" + sprinkler.ID + "' order by w.calc");
            }, multipleAndDucts);

        [Fact]
        public void Ancillary_works_save_the_fire_damper_commissioning_under_the_shipped_系统调试_and_sum_it()
        {
            var (said, rows, summary) = ProgramFixture.Run(() =>
            {
                OpenNew();
                var window = Window(MenuEnum.Wind, "通风排烟计算窗口", "com_Enam_Ele_SelectedIndexChanged");
                Pick(window, "风口风阀", "70℃防火阀");
                Ducts(window, (0, 0, "500x320"), (0, 2, "3"));
                Formulas(window);
                // The page is picked by its text and selected before its tree is read.
                var page = Ancillary("bt_LoadData_Wind", "tree_windtextureandspecification").Single(p => p.Text == "防火阀调试");
                ((TabControl)page.Parent).SelectedTab = page;
                // Only 系统调试 is ticked, found by its text.
                All(page).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().Single(n => n.Text == "系统调试").Checked = true;
                using (var notices = ProgramFixture.AnswerNotices())
                {
                    All(page).OfType<Button>().Single().PerformClick();
                    CalcWindowSteps.CloseWindows();
                    var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
                    RefreshSum(define);
                    // Texts.Single throws unless exactly one notice was answered during the save.
                    return (notices.Texts.Single(), Rows("select w.projectname, w.name, w.calc, t.name from tb_Water w join tb_Texture t on t.ID = w.textureid join tb_Specifications s on s.ID = w.specificationsid where w.projectname = '附属工程'"),
                        Summary(define).Select(m => m.summaryname + "=" + m.summaryquantity).ToArray());
                }
            });
            Assert.Contains("保存通风排烟-防火阀调试数据完毕！", said);
            Assert.Equal(new[] { "附属工程|(1)|3|系统调试" }, rows);
            // The damper row's 3 is summed under 系统调试.
            Assert.Contains("系统调试 系统调试=3", summary);
        }

        [Fact]
        public void Ancillary_works_save_the_duct_insulation_twice_under_the_one_ancillary_project_of_the_system()
        {
            var (projects, summary) = ProgramFixture.Run(() =>
            {
                var window = DuctTyped();
                // A 橡塑保温 row of size 30 with formula 1 is added to the duct row from DuctTyped.
                Pick(window, "其他", "橡塑保温");
                Ducts(window, (0, 0, "30"), (0, 2, "1"));
                Formulas(window);
                var page = Ancillary("bt_LoadData_Wind", "tree_windtextureandspecification").Single(p => p.Text == "风管保温");
                ((TabControl)page.Parent).SelectedTab = page;
                // The thickness is typed before the material is ticked; the two saves follow.
                All(page).OfType<DataGridView>().Single().Rows[0].Cells["保温厚度"].Value = "30";
                All(page).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().Single(n => n.Text == "橡塑保温").Checked = true;
                using (ProgramFixture.AnswerNotices())
                {
                    All(page).OfType<Button>().Single().PerformClick();
                    All(page).OfType<Button>().Single().PerformClick();
                }
                CalcWindowSteps.CloseWindows();
                var define = (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
                RefreshSum(define);
                return (Rows("select name, SystemType from tb_Project where name = '附属工程'"), Summary(define).Select(m => m.summaryname + "=" + m.summaryquantity).ToArray());
            });
            // A single 附属工程 project after two saves, and of the ventilation system type.
            Assert.Equal(new[] { "附属工程|通风排烟" }, projects);   // 搜索 lists a system's projects of its type
            Assert.Contains("橡塑保温 30=1.34", summary);
        }

        [Fact]
        public void Ancillary_works_save_the_cable_slack_of_the_ticked_circuits_as_a_power_row_of_the_system()
        {
            var (shown, rows, said) = ProgramFixture.Run(() =>
            {
                // No answers any question raised while windows close; the finally closes them even
                // when a step throws, so they cannot break Single lookups in later tests.
                using (var notices = ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        // LightingBox and the Type and Click helpers come from CalcWindowSteps;
                        // row 0 takes a circuit, a cable name and the formula 100+20.
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        foreach (var (column, value) in new[] { ("回路", "WL1"), ("名称", "YJV-4*25"), ("计算式", "100+20") })
                            CalcWindowSteps.Type(grid, 0, column, value);
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        CalcWindowSteps.CloseWindows();
                        // The first page loaded from the electrical keyword tree is the cable
                        // slack page.
                        var page = Ancillary("bt_LoadData_Electrical", "tree_ElectricalKeyword")[0];
                        var row = All(page).OfType<DataGridView>().Single().Rows[0];
                        // The row's cells are read as text before saving; a null cell reads as
                        // empty.
                        var table = new[] { "项目名称", "名称", "计算式", "电缆松弛度", "工程量" }.Select(c => row.Cells[c].Value + "").ToArray();
                        var save = All(page).OfType<Button>().Single();
                        save.PerformClick();
                        save.PerformClick(); // the second save replaces the first one's row
                        return (table, Rows("select p.name, p.Multiple, e.ExtName, e.ExtCalc, e.Multiple from tb_Electrical e join tb_Project p on p.ID = e.ProjectID order by p.name"), notices.Texts.ToArray());
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // 100+20 = 120 at 2.50% gives the quantity 3.
            Assert.Equal(new[] { "请输入配电箱名1", "YJV-4*25", "100+20", "2.50%", "3" }, shown);
            // The slack row is saved under 附属工程 with 3 as its formula, beside the box's own row;
            // the second save leaves a single slack row.
            Assert.Equal(new[] { "请输入配电箱名1|1|YJV-4*25|100+20|1", "附属工程|1|YJV-4*25|3|1" }, rows);
            Assert.Contains(said, t => t.Contains("保存强电-电缆松弛度数据完毕"));
        }

        [Fact]
        public void Ancillary_works_cable_slack_set_to_zero_percent_leaves_the_row_without_a_quantity()
        {
            var shown = ProgramFixture.Run(() =>
            {
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    try
                    {
                        var power = CalcWindowSteps.LightingBox();
                        var grid = Field<DataGridView>(power, "dgv_data");
                        foreach (var (column, value) in new[] { ("回路", "WL1"), ("名称", "YJV-4*25"), ("计算式", "100+20") })
                            CalcWindowSteps.Type(grid, 0, column, value);
                        CalcWindowSteps.Click(power, "bt_Save_Click");
                        CalcWindowSteps.CloseWindows();
                        var page = Ancillary("bt_LoadData_Electrical", "tree_ElectricalKeyword")[0];
                        var row = All(page).OfType<DataGridView>().Single().Rows[0];
                        row.Cells["电缆松弛度"].Value = "0%";   // the grid's CellValueChanged refreshes the row
                        // Both cells are read back as text straight after the value is set.
                        return new[] { "电缆松弛度", "工程量" }.Select(c => row.Cells[c].Value + "").ToArray();
                    }
                    finally { CalcWindowSteps.CloseWindows(); }
            });
            // A zero slack leaves both cells empty, so no quantity is shown or saved for the row.
            Assert.Equal(new[] { "", "" }, shown);
        }
    }
}
