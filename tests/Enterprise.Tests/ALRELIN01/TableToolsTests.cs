using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ALRELIN._0._1;
using Xunit;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>
    /// The table tools of the big table and the menus, each opened as the program opens it, on a project file of
    /// its own opened in the main window.
    /// </summary>
    [Collection("Program")]
    public class TableToolsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static T F<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);

        static object Static(string type, string name, params object[] args) =>
            typeof(FormParent).Assembly.GetType("ALRELIN._0._1." + type).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(null, args);

        /// <summary>A new project file opened in the main window, with a project in each named system; its big table.</summary>
        static DefineForm OpenNew(params string[] systems)
        {
            string file = ProgramFixture.NewProjectFile();
            using (ProgramFixture.AnswerNotices(DialogResult.No))
                typeof(FormParent).GetMethod("Open", Any, null, new[] { typeof(FileInfo) }, null).Invoke(ProgramFixture.Main, new object[] { new FileInfo(file) });
            var define = (DefineForm)F<TabControl>(ProgramFixture.Main, "tabControl1").SelectedTab.Controls[0];
            foreach (var name in systems)
            {
                var system = BllInstance.Systembll.GetSet().First(s => s.name == name);
                BllInstance.Projectbll.Save(new ProjectModel { ID = Guid.NewGuid().ToString(), name = name + "项目", SystemID = system.ID, Unit = "m", Multiple = "1" });
            }
            define.AddNodes();
            return define;
        }

        static string[] Tree(DefineForm define) => define.GetNodes().Select(s => s.name).ToArray();

        [Fact]
        public void Order_systems_moves_a_system_up_and_the_tree_takes_the_saved_order()
        {
            var (before, after, saved) = ProgramFixture.Run(() =>
            {
                var define = OpenNew("给水系统", "排水系统", "通风系统");
                string[] tree = Tree(define);
                using (ProgramFixture.Answer<Frm_OrderSystem>(f =>
                {
                    var list = F<ListBox>(f, "listBox1");
                    list.SelectedIndex = list.Items.Count - 1;
                    F<Button>(f, "bt_MoveUp").PerformClick();
                    F<Button>(f, "bt_Save").PerformClick();
                    return f.DialogResult;
                }))
                    F<ToolStripMenuItem>(define, "调整系统顺序ToolStripMenuItem").PerformClick();
                var order = (List<string>)Static("StaticHelper", "emw", BllInstance.Dictionarybll.GetModel("系统树", "系统树顺序").value);
                return (tree, Tree(define), order.Select(id => BllInstance.Systembll.GetModel(id).name).ToArray());
            });
            Assert.Equal(new[] { "给水系统", "排水系统", "通风系统" }, before);
            Assert.Equal(new[] { "给水系统", "通风系统", "排水系统" }, after);
            Assert.Equal(after, saved);
        }

        [Fact]
        public void System_merge_settings_merge_two_systems_under_one_name_and_split_them_again()
        {
            var (merged, split) = ProgramFixture.Run(() =>
            {
                var define = OpenNew("给水系统");
                string Edit(bool merge)
                {
                    using (ProgramFixture.Answer<Frm_SystemMergeSettings>(f =>
                    {
                        var grid = (DataGridView)F<TabControl>(f, "tabControl1").SelectedTab.Controls[0];
                        grid.ClearSelection();
                        grid.Rows[0].Cells[0].Selected = grid.Rows[1].Cells[0].Selected = true;
                        F<Button>(f, merge ? "bt_merge" : "bt_split").PerformClick();
                        if (merge) grid.Rows[0].Cells["name"].Value = "给排水合并";
                        F<Button>(f, "bt_Save").PerformClick();
                        return f.DialogResult;
                    }))
                        F<ToolStripMenuItem>(define, "合并大系统汇总ToolStripMenuItem").PerformClick();
                    var merges = (Dictionary<string, List<string[]>>)Static("StaticHelper", "emw", BllInstance.Dictionarybll.GetModel("汇总", "大系统合并").value);
                    return string.Join(";", merges["给排水"].Select(m => m[0] + "=" + string.Join(",", m[1].Split(',').Select(id => BllInstance.Systembll.GetModel(id).name))));
                }
                return (Edit(true), Edit(false));
            });
            Assert.Equal("给排水合并=给水系统,排水系统", merged);
            Assert.Equal("", split);
        }

        [Fact]
        public void Calculator_of_the_toolbar_works_out_a_typed_formula_and_says_when_it_cannot()
        {
            var results = ProgramFixture.Run(() =>
            {
                OpenNew();
                var button = F<Control>(ProgramFixture.Main, "panel1").Controls.Cast<Control>().First(c => c.Tag is MenuEnum m && m == MenuEnum.CalcTool);
                typeof(Control).GetMethod("OnClick", Any).Invoke(button, new object[] { EventArgs.Empty });
                var tool = Application.OpenForms.OfType<Frm_CalcTool>().Single();
                var box = F<TextBox>(tool, "txt_Calc");
                var shown = new List<string>();
                foreach (var formula in new[] { "([一层]3.5+2*1.2)*2[倍]", "3+" })
                {
                    box.Text = formula;
                    shown.Add(F<TextBox>(tool, "txt_Result").Text);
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
                using (ProgramFixture.Answer<Frm_Update>(f =>
                {
                    var tabcontrol = F<TabControl>(f, "tabControl1");
                    pages = tabcontrol.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                    lines = tabcontrol.TabPages[1].Controls.OfType<ListBox>().Single().Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    return DialogResult.OK;
                }))
                    Call(ProgramFixture.Main, "更新说明ToolStripMenuItem_Click", null, EventArgs.Empty);
                return (pages, lines);
            });
            Assert.True(tabs.Length > 10);
            Assert.Equal("18.09.14.1525", tabs[1]);
            Assert.Equal("Bug修复:", first[0]);
        }
    }
}
