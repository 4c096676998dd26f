using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using NPOI.HSSF.UserModel;
using Xunit;
using static Enterprise.Tests.ALRELIN01.Members;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>The big table's jobs (systems, formula and detail tables, summary, reconciliation, bid sections), each on a project file of its own opened in the main window.</summary>
    [Collection("Program")]
    public class BigTableTests
    {
        /// <summary>A new 18 file with two water systems (给水: 1F ×1 and 2F ×2, DN20 3.5+2 and DN25 4*2; 排水: 1F DN25 10+5), opened in a tab; returns its DefineForm.</summary>
        static DefineForm OpenWaterFile()
        {
            string path = ProgramFixture.NewProjectFile();
            SqliteHelper.Instance.SetDataSourcePath(path);
            var systems = BllInstance.Systembll.GetSet();
            var pipe = BllInstance.Texturebll.GetModel("给排水", "供水", "PP-R管(冷水)");   // shipped in the template
            var specs = BllInstance.Specificationsbll.Save(pipe.ID, "DN20", "DN25");
            foreach (var (system, project, multiple, spec, calc) in new[] { ("给水系统", "1F", "1", 0, "3.5+2"), ("给水系统", "1F", "1", 1, "4*2"), ("给水系统", "2F", "2", 0, "3.5+2"), ("给水系统", "2F", "2", 1, "4*2"), ("排水系统", "1F", "1", 1, "10+5") })
            {
                string systemid = systems.First(s => s.name == system).ID;
                BllInstance.Projectbll.Save(new ProjectModel(Guid.NewGuid().ToString(), project, null, systemid, "给排水", "倍", multiple), false);
                BllInstance.Waterbll.Save(new WaterModel(project, systemid, pipe.ID, specs[spec].ID, Guid.NewGuid().ToString(), "水平管", calc, null, "1.1." + (spec + 1) + ".0", null, Sign.Default) { ID = Guid.NewGuid().ToString(), oprationType = OprationType.AutoMatic.ToString() });
            }
            using (ProgramFixture.AnswerNotices(DialogResult.No))
                Call(ProgramFixture.Main, "Open", new FileInfo(path));
            return (DefineForm)Field<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
        }

        static DataGridView Grid(DefineForm define, string name) => Field<DataGridView>(define, name);

        static string Rows(DataGridView dgv) => dgv.DataSource is BindingList<SummaryModel> list ? string.Join("|", list.Select(m => m.summaryname + "=" + m.summaryquantity)) : null;

        static void Select(DataGridView grid, params int[] rows)
        {
            grid.ClearSelection();
            foreach (int row in rows) grid.Rows[row].Cells[1].Selected = true;
        }

        static string[] Tree(DefineForm define) => Field<TreeView>(define, "treeView1").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        [Fact]
        public void A_system_added_from_the_menu_stays_empty_on_reopen_and_a_deleted_system_goes_with_its_data_once_its_window_is_closed()
        {
            var (added, reopened, deleted, left) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var water = Field<ToolStripMenuItem>(define, "添加系统ToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().First(m => m.Text == "给排水");
                water.DropDownItems.Cast<ToolStripItem>().First(m => m.Text == "消火栓系统").PerformClick();
                var shown = Tree(define);
                var tv = Field<TreeView>(define, "treeView1");
                tv.SelectedNode = tv.Nodes[0].Nodes["给水系统"];
                using (var refused = ProgramFixture.AnswerNotices(DialogResult.OK))
                {
                    Field<ToolStripMenuItem>(define, "删除系统ToolStripMenuItem").PerformClick();
                    Assert.Contains("请先关闭 给排水计算窗口！", refused.Texts.Single());
                }
                foreach (var form in Application.OpenForms.OfType<给排水计算窗口>().ToList()) form.Close();
                define.AddNodes();
                var again = Tree(define);
                tv.SelectedNode = tv.Nodes[0].Nodes["给水系统"];
                using (ProgramFixture.AnswerNotices(DialogResult.OK))
                    Field<ToolStripMenuItem>(define, "删除系统ToolStripMenuItem").PerformClick();
                var gone = Tree(define);
                define.AddNodes();
                return (shown, again, gone, string.Join(",", Tree(define).Concat(BllInstance.Waterbll.GetSet().Select(w => w.calc)).Concat(BllInstance.Projectbll.GetSet().Select(p => p.name))));
            });
            Assert.Equal(new[] { "给水系统", "排水系统", "消火栓系统" }, added);
            Assert.Equal(added, reopened);
            Assert.Equal(new[] { "排水系统", "消火栓系统" }, deleted);
            Assert.Equal("排水系统,消火栓系统,10+5,1F", left);
        }

        [Fact]
        public void Formula_table_and_detail_table_of_a_water_system_show_its_typed_rows()
        {
            var (formulas, details) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var tv = Field<TreeView>(define, "treeView1");
                tv.SelectedNode = tv.Nodes[0].Nodes["给水系统"];
                define.LoadNode();
                string Shown(string grid) => string.Join("|", Grid(define, grid).Rows.Cast<DataGridViewRow>().Select(r => (r.Cells["名称"].Value + " " + r.Cells["计算式"].Value + " " + r.Cells["结果"].Value).Trim()).Where(r => r != ""));
                return (Shown("dgv_计算式表"), Shown("dgv_分系统明细表"));
            });
            Assert.Equal("给水系统|PP-R管(冷水):DN20 3.5+2 5.50|PP-R管(冷水):DN20 3.5+2 5.50|PP-R管(冷水):DN25 4*2 8.00|PP-R管(冷水):DN25 4*2 8.00", formulas);
            Assert.Equal("给水系统|PP-R管(冷水) DN20 [1F][水平管]3.5+2 5.5|PP-R管(冷水) DN25 [1F][水平管]4*2 8|PP-R管(冷水) DN20 [2F]([水平管]3.5+2)*2 11|PP-R管(冷水) DN25 [2F]([水平管]4*2)*2 16", details);
        }

        /// <summary>The system the water window opened on (it is closed again).</summary>
        static string WaterWindowSystem()
        {
            var window = Application.OpenForms.OfType<给排水计算窗口>().Single();
            string system = (Field<ComboBox>(window, "com_St_Ele").SelectedItem as SystemModel).name;
            window.Close();
            return system;
        }

        [Fact]
        public void Double_clicking_a_system_row_of_the_formula_table_opens_the_water_window_on_that_system()
        {
            var system = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var tv = Field<TreeView>(define, "treeView1");
                tv.SelectedNode = tv.Nodes[0].Nodes["排水系统"];
                define.LoadNode();
                var grid = Grid(define, "dgv_计算式表");
                Select(grid, 0);
                typeof(DataGridView).GetMethod("OnCellDoubleClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 0) });
                return WaterWindowSystem();
            });
            Assert.Equal("排水系统", system);
        }

        [Fact]
        public void Open_small_table_from_the_tree_menu_opens_the_right_clicked_system_not_the_selected_one()
        {
            var system = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var tv = Field<TreeView>(define, "treeView1");
                tv.SelectedNode = tv.Nodes[0].Nodes["排水系统"];
                Call(define, "treeView1_NodeMouseClick", tv, new TreeNodeMouseClickEventArgs(tv.Nodes[0].Nodes["给水系统"], MouseButtons.Right, 1, 0, 0));
                Field<ToolStripMenuItem>(define, "打开小表ToolStripMenuItem").PerformClick();
                return WaterWindowSystem();
            });
            Assert.Equal("给水系统", system);
        }

        [Fact]
        public void Summary_menu_gets_regenerates_and_clears_the_summary_of_the_open_file()
        {
            var (got, tab, regenerated, saved, cleared, notices) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var main = ProgramFixture.Main;
                int Action(string item) { Call(main, "刷新汇总数据ToolStripMenuItem_Click", Field<ToolStripMenuItem>(main, item), EventArgs.Empty); return BllInstance.Summarybll.GetSet().Rows.Count; }
                using (var answer = ProgramFixture.AnswerNotices())
                {
                    Action("获取汇总数据ToolStripMenuItem");
                    var get = Rows(Grid(define, "dgv_汇总表"));
                    BllInstance.Summarybll.Clear();
                    int rows = Action("重新生成汇总数据ToolStripMenuItem");
                    var regen = Rows(Grid(define, "dgv_汇总表"));
                    int left = Action("清空对账分析表数据ToolStripMenuItem");
                    return (get, Field<TabControl>(define, "tabControl1").SelectedIndex, regen, rows, Rows(Grid(define, "dgv_汇总表")) + left, answer.Texts.ToArray());
                }
            });
            Assert.Equal("给水系统=|PP-R管(冷水) DN20=16.5|PP-R管(冷水) DN25=24|排水系统=|PP-R管(冷水) DN25=15", got);
            Assert.Equal(2, tab);
            Assert.Equal(got, regenerated);
            Assert.Equal(5, saved);
            Assert.Equal("0", cleared);
            Assert.Equal(new[] { "生成完毕，请获取汇总数据！", "清空完毕，请重新生成汇总数据！" }, notices.Select(t => t.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]));
        }

        [Fact]
        public void Summary_rows_marked_for_bid_sections_1_to_3_show_on_their_pages_stay_after_a_refresh_and_leave_them_when_cancelled()
        {
            var (pages, cancelled) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                define.RefreshSum();
                foreach (var (row, item) in new[] { (1, "分标段1ToolStripMenuItem"), (2, "分标段2ToolStripMenuItem"), (4, "分标段3ToolStripMenuItem") })
                {
                    Select(Grid(define, "dgv_汇总表"), row);
                    Field<ToolStripMenuItem>(define, item).PerformClick();
                }
                define.RefreshSum();
                var marked = new[] { "dgv_分标段1", "dgv_分标段2", "dgv_分标段3" }.Select(g => Rows(Grid(define, g))).ToArray();
                Select(Grid(define, "dgv_汇总表"), 1);
                Field<ToolStripMenuItem>(define, "取消分标段ToolStripMenuItem").PerformClick();
                return (marked, Rows(Grid(define, "dgv_分标段1")));
            });
            Assert.Equal(new[] { "给水系统=|PP-R管(冷水) DN20=16.5|排水系统=", "给水系统=|PP-R管(冷水) DN25=24|排水系统=", "给水系统=|排水系统=|PP-R管(冷水) DN25=15" }, pages);
            Assert.Equal("给水系统=|排水系统=", cancelled);
        }

        [Fact]
        public void The_whole_file_export_writes_each_table_on_a_sheet_of_its_own_and_a_bid_section_row_not_as_uncounted()
        {
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            ProgramFixture.Run(file =>
            {
                var define = OpenWaterFile();
                define.RefreshSum();
                Select(Grid(define, "dgv_汇总表"), 1);
                Field<ToolStripMenuItem>(define, "分标段1ToolStripMenuItem").PerformClick();
                define.RefreshSum();
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                using (MainWindowTests.Choose(file))
                    Field<ToolStripMenuItem>(ProgramFixture.Main, "当前文件所有数据导出ExcelToolStripMenuItem").PerformClick();
                return 0;
            }, xls);
            using (var stream = File.OpenRead(xls))
            {
                var book = new HSSFWorkbook(stream);
                var uncounted = book.GetSheet("未计部分汇总");
                Assert.Equal(new[] { "材质分类计算式", "系统分类计算式", "对账分析表", "未计部分汇总", "分标段1", "分标段2", "分标段3", "分标段汇总表" }, Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));
                Assert.Equal(new[] { "给水系统", "排水系统" }, Enumerable.Range(1, uncounted.LastRowNum).Select(r => uncounted.GetRow(r).GetCell(0).StringCellValue));
            }
        }
            [Fact]
        public void Reconciliation_one_click_spreads_the_confirmed_quantity_over_the_formulas_of_the_row()
        {
            var (summary, calcs) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                define.RefreshSum();
                var grid = Grid(define, "dgv_对账分析表");
                ((BindingList<SummaryModel>)grid.DataSource)[1].confirmationsquantity = "18";
                Select(grid, 1);
                using (ProgramFixture.AnswerNotices())
                using (ProgramFixture.Answer<Frm_ConfigCalc>(f => { Field<Button>(f, "bt_Save").PerformClick(); return f.DialogResult; }))
                    Field<ToolStripMenuItem>(define, "确认工程量一键调整到计算式ToolStripMenuItem").PerformClick();
                return (Rows(Grid(define, "dgv_汇总表")), string.Join(",", BllInstance.Waterbll.GetSet().Select(w => w.calc)));
            });
            Assert.Equal("给水系统=|PP-R管(冷水) DN20=18.01|PP-R管(冷水) DN25=24|排水系统=|PP-R管(冷水) DN25=15", summary);
            Assert.Equal("3.5+2+0.75,4*2,3.5+2+0.38,4*2,10+5", calcs);
        }

        [Fact]
        public void Go_to_line_selects_the_typed_row_of_the_formula_table()
        {
            var selected = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var grid = Grid(define, "dgv_计算式表");
                using (ProgramFixture.Answer<Frm_GotoLine>(f =>
                {
                    Field<TextBox>(f, "textBox1").Text = "5";
                    Field<Button>(f, "button1").PerformClick();
                    return f.DialogResult;
                }))
                    Call(define, "dgv_计算式表_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.G));
                return grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray();
            });
            Assert.Equal(new[] { 4 }, selected);
        }
    
        [Fact]
        public void Summary_rows_renamed_in_the_grid_and_moved_up_keep_name_and_place_after_a_refresh()
        {
            var (shown, refreshed) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                define.RefreshSum();
                var grid = Grid(define, "dgv_汇总表");
                grid.CurrentCell = grid.Rows[1].Cells["summaryname"];
                grid.BeginEdit(false);
                grid.EditingControl.Text = " 给水管DN20 ";
                grid.EndEdit();
                Select(grid, 2);
                Call(define, "bt_ToUp_Click", Field<Button>(define, "bt_ToUp"), EventArgs.Empty);
                var rows = Rows(grid);
                define.RefreshSum();
                return (rows, Rows(grid));
            });
            Assert.Equal("给水系统=|PP-R管(冷水) DN25=24|给水管DN20=16.5|排水系统=|PP-R管(冷水) DN25=15", shown);
            Assert.Equal(shown, refreshed);
        }

        [Fact]
        public void A_summary_row_renamed_in_the_grid_keeps_its_name_beside_a_chain_of_renames_in_another_system()
        {
            var (shown, refreshed) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var drain = BllInstance.Systembll.GetSet().First(s => s.name == "排水系统").ID;
                var renames = new Dictionary<string, Dictionary<string, string>> { { drain, new Dictionary<string, string> { { "PP-R管(冷水) DN32", "排水管" }, { "排水管", "排水立管" } } } };
                BllInstance.Dictionarybll.Save("汇总", "重命名", (byte[])TableToolsTests.Static("StaticHelper", "BinarySerialize", renames));
                define.RefreshSum();
                var grid = Grid(define, "dgv_汇总表");
                grid.CurrentCell = grid.Rows[1].Cells["summaryname"];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "给水管DN20";
                grid.EndEdit();
                var rows = Rows(grid);
                define.RefreshSum();
                return (rows, Rows(grid));
            });
            Assert.Equal("给水系统=|给水管DN20=16.5|PP-R管(冷水) DN25=24|排水系统=|PP-R管(冷水) DN25=15", shown);
            Assert.Equal(shown, refreshed);
        }
    
        [Fact]
        public void Hand_picked_codes_stay_after_a_refresh_until_deleted_or_cleared()
        {
            var (chosen, codes) = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                define.RefreshSum();
                var grid = Grid(define, "dgv_汇总表");
                string Codes() { define.RefreshSum(); return string.Join(",", ((BindingList<SummaryModel>)grid.DataSource).Select(m => m.code)); }
                var stages = new List<string>();
                // The shipped code table is empty: two codes of the water trade stand in for it during the test.
                var table = ((Dictionary<string, CommunalTable>)typeof(FormParent).Assembly.GetType("ALRELIN._0._1.StaticHelper").GetField("CommunalTabledics").GetValue(null))["18"].Alltable;
                var rows = new[] { "031001006001", "031001006002" }.Select(code => { var r = table.NewRow(); r["编码"] = code; r["系统"] = "给排水"; table.Rows.Add(r); return r; }).ToArray();
                var picked = new List<string>();
                foreach (int row in new[] { 1, 2 })
                {
                    Select(grid, row);
                    Field<ToolStripMenuItem>(define, "选择编码ToolStripMenuItem").PerformClick();
                    var choose = Application.OpenForms.OfType<Frm_ChooseCode>().Single();
                    var codes = Field<DataGridView>(choose, "dataGridView1");
                    codes.CurrentCell = codes.Rows[row - 1].Cells["编码"];
                    picked.Add(codes.CurrentCell.Value.ToString());
                    Call(choose, "bt_OK_Click", null, EventArgs.Empty);
                    choose.Close();
                }
                stages.Add(Codes());
                Select(grid, 1);
                Field<ToolStripMenuItem>(define, "删除选中编码ToolStripMenuItem").PerformClick();
                stages.Add(Codes());
                Field<ToolStripMenuItem>(define, "清空所有手选编码ToolStripMenuItem").PerformClick();
                stages.Add(Codes());
                foreach (var r in rows) table.Rows.Remove(r);
                return (picked.ToArray(), stages.ToArray());
            });
            Assert.Equal(new[] { "031001006001", "031001006002" }, chosen);
            Assert.Equal(new[] { ",031001006001,031001006002,,", ",,031001006002,,", ",,,," }, codes);
        }
    
        [Fact]
        public void Selected_formulas_of_the_formula_table_show_their_sum_in_the_status_bar_without_the_result_column()
        {
            var shown = ProgramFixture.Run(() =>
            {
                var define = OpenWaterFile();
                var grid = Grid(define, "dgv_计算式表");
                grid.ClearSelection();
                foreach (int row in new[] { 1, 2, 4 }) grid.Rows[row].Cells["计算式"].Selected = true;
                grid.Rows[5].Cells["结果"].Selected = true;
                Call(define, "dgv_Calc_MouseUp", grid, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                return Field<ToolStripLabel>(ProgramFixture.Main, "toolStripLabel1").Text;
            });
            Assert.Equal("合计：19,平均值:6.333333,有效数据:3条", shown);
        }
    
        [Fact]
        public void Index_search_lists_the_projects_by_system_and_narrows_them_to_the_typed_text()
        {
            var (all, found) = ProgramFixture.Run(() =>
            {
                OpenWaterFile();
                var button = Field<Control>(ProgramFixture.Main, "panel1").Controls.Cast<Control>().First(c => c.Tag is MenuEnum m && m == MenuEnum.Searcher);
                typeof(Control).GetMethod("OnClick", Any).Invoke(button, new object[] { EventArgs.Empty });
                var searcher = Application.OpenForms.OfType<Frm_Searcher>().Single();
                var tree = Field<TreeView>(searcher, "treeView1");
                IEnumerable<string> Paths(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { new string('-', n.Level) + n.Text }.Concat(Paths(n.Nodes)));
                var before = string.Join("|", Paths(tree.Nodes));
                Field<TextBox>(searcher, "txt_Search").Text = " 2F ";
                var after = string.Join("|", Paths(tree.Nodes));
                searcher.Close();
                return (before, after);
            });
            Assert.Equal("给排水|-给水系统|--1F|--2F|-排水系统|--1F", all);
            Assert.Equal("给排水|-给水系统|--2F|-排水系统", found);
        }
    
        [Fact]
        public void Regenerating_the_summary_of_a_file_without_systems_says_so_and_not_that_it_is_done()
        {
            var notices = ProgramFixture.Run(() =>
            {
                string path = ProgramFixture.NewProjectFile();
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    Call(ProgramFixture.Main, "Open", new FileInfo(path));
                using (var answer = ProgramFixture.AnswerNotices())
                {
                    Call(ProgramFixture.Main, "刷新汇总数据ToolStripMenuItem_Click", Field<ToolStripMenuItem>(ProgramFixture.Main, "重新生成汇总数据ToolStripMenuItem"), EventArgs.Empty);
                    return answer.Texts.ToArray();
                }
            });
            Assert.Contains("没有可以汇总的系统！", notices.Single());
        }
    }
}
