/*
 * Drives the main FormParent window through its menus, its tab context menu and its private
 * handlers, checking new, open, close, exit, backups, upgrade, file log, help, export and import.
 * Each test does its window work inside ProgramFixture.Run, returns a tuple of what it saw, and
 * asserts on that tuple afterwards. Dialogs and notices are answered by ProgramFixture.Answer
 * handlers and AnswerNotices scopes, which must be in place before the click that shows them. The
 * data source is the single SqliteHelper.Instance, so Value and the Bll calls act on whatever file
 * was opened or set last, and many tests close their tabs with TabMenu before returning.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ALRELIN._0._1;
using NPOI.HSSF.UserModel;
using Xunit;
using static Enterprise.Tests.ALRELIN01.Members;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>The main window's jobs: start, new/open/close files, backups, upgrade, file log, import, help, export.</summary>
    [Collection("Program")]
    public class MainWindowTests
    {
        /// <summary>
        /// The shared main window kept by the fixture; only the start-with-path and exit tests
        /// build a second FormParent of their own.
        /// </summary>
        static FormParent Main => ProgramFixture.Main;

        /// <summary>
        /// Each open file has a page here keyed by its full path and tagged with it, which Table
        /// and the ContainsKey checks rely on.
        /// </summary>
        static TabControl Tabs => Field<TabControl>(Main, "tabControl1");

        /// <summary>
        /// Looks up a menu item by its field name, such as 新建NToolStripMenuItem, rather than by its
        /// text.
        /// </summary>
        static ToolStripMenuItem Menu(string name) => Field<ToolStripMenuItem>(Main, name);

        /// <summary>
        /// Opens the paths one by one, in the given order, through the window's Open with a
        /// FileInfo each; no dialog is shown.
        /// </summary>
        static void Open(params string[] files) { foreach (var f in files) Call(Main, "Open", new FileInfo(f)); }

        /// <summary>
        /// Finds the tab by its key, the path; if that file has no tab the indexer gives null and
        /// the cast line fails.
        /// </summary>
        static DefineForm Table(string file) => (DefineForm)Tabs.TabPages[file].Controls[0];

        /// <summary>A project file made by this version of the program (as 新建 stamps it), so opening it asks nothing.</summary>
        static string NewFile()
        {
            // A fresh .ccza name in the temp folder, so each call gets its own file and the
            // backups that Bak matches by file name do not mix between tests.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ccza");
            File.Move(ProgramFixture.NewProjectFile(), file);
            // Switches the data source to the new file before writing, so the record below lands
            // in it; the caller's current file changes as a side effect.
            SqliteHelper.Instance.SetDataSourcePath(file);
            // This record also comes back as the first row of the file log in
            // The_file_log_lists_each_open_of_the_current_file.
            BllInstance.Fileinfobll.Add(new FileInfoModel("文件版本升级"));
            return file;
        }

        /// <summary>A value the current file keeps in tb_Dictionary.</summary>
        static object Value(string type, string key) => new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new MemoryStream(BllInstance.Dictionarybll.GetModel(type, key).value));

        /// <summary>
        /// Backups sit in the bak folder under the startup path and start with the file name
        /// without its extension plus an underscore: abc.ccza matches abc_*.
        /// </summary>
        static string[] Bak(string file) => Directory.GetFiles(Path.Combine(Application.StartupPath, "bak"), Path.GetFileNameWithoutExtension(file) + "_*");

        /// <summary>Answers Mono's file dialogs (a DialogForm whose owner is the FileDialog) with the given file name(s).</summary>
        internal static ProgramFixture.DialogAnswer Choose(string names) => ProgramFixture.Answer<Form>(f =>
        {
            // Only Mono's DialogForm is answered; null is returned in every case, and the dialog's
            // result comes from the openSaveButton click.
            if (f.GetType().Name != "DialogForm") return null;
            var dialog = Field<FileDialog>(f, "owner");
            // Several files are passed as one string of quoted paths separated by spaces, as the
            // multi-open test builds it.
            Field<ComboBox>(dialog, "fileNameComboBox").Text = names;
            Field<Button>(dialog, "openSaveButton").PerformClick();
            return null;
        });

        /// <summary>Clicks an item of the file tabs' context menu (关闭所有文件 closes what the test opened).</summary>
        static void TabMenu(string text = "关闭所有文件") => Call(Main, "contextMenuStrip_Click", Tabs.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text), EventArgs.Empty);

        [Fact]
        public void A_new_file_is_the_chosen_quota_template_with_the_chosen_trades_and_asks_for_no_upgrade()
        {
            // Makes new.ccza through 新建 with quota index 1 and the 给排水 trade chosen, reads its
            // tree and quota, reopens it, and then checks what a second 新建 dialog shows.
            var (path, quota, trades, reopened, notices, config) = ProgramFixture.Run(() =>
            {
                // Only the folder of a fixture project file is used, as the place where new.ccza
                // is made.
                string dir = Path.GetDirectoryName(ProgramFixture.NewProjectFile());
                (string, string, string[], string[], string[]) made;
                // Notices are recorded and answered No; none are expected, since a file made by
                // this version must not prompt for an upgrade.
                using (var notes = ProgramFixture.AnswerNotices(DialogResult.No))
                using (ProgramFixture.Answer<Frm_ChooseAllBigSystem>(c =>
                {
                    // Picks, among the chooser's panels, the tree whose root reads 给排水; Single
                    // fails if none or several match.
                    var water = c.Controls.Cast<Control>().SelectMany(p => p.Controls.OfType<TreeView>()).Single(t => t.Nodes[0].Text == "给排水");
                    var root = water.Nodes[0];
                    // The click lands on the root node's own bounds; the four systems asserted
                    // later are what this choice must yield.
                    Call(c, "treeView1_NodeMouseClick", water, new TreeNodeMouseClickEventArgs(root, MouseButtons.Left, 1, root.Bounds.X, root.Bounds.Y));
                    Call(c, "button1_Click", null, EventArgs.Empty);
                    return null;
                }))
                using (ProgramFixture.Answer<Frm_NewFile>(n =>
                {
                    // Acts only while the form has no result yet, so the fields are filled and the
                    // two buttons pressed once.
                    if (n.DialogResult != DialogResult.None) return null;
                    Field<TextBox>(n, "txt_filepath").Text = dir;
                    Field<TextBox>(n, "txt_filename").Text = "new";
                    // Quota index 1 must store 定额类型 as "13" in the new file.
                    Field<ComboBox>(n, "com_quotatype").SelectedIndex = 1;
                    // bt_ChooseSystem shows Frm_ChooseAllBigSystem, answered by the handler above,
                    // and must come before bt_CreateFile so the trades are in the file when it is
                    // made.
                    Field<Button>(n, "bt_ChooseSystem").PerformClick();
                    Field<Button>(n, "bt_CreateFile").PerformClick();
                    return null;
                }))
                {
                    Menu("新建NToolStripMenuItem").PerformClick();
                    // The file name is the txt_filename value plus .ccza in the chosen folder.
                    string file = Path.Combine(dir, "new.ccza");
                    string[] names = Table(file).GetNodes().Select(s => s.name).ToArray();
                    // Read right after creation, while the new file is still the data source.
                    string q = Value("文件", "定额类型") as string;
                    // Closing every tab and reopening shows the tree was saved into the file, not
                    // only held by the window.
                    TabMenu();
                    Open(file);
                    string[] again = Table(file).GetNodes().Select(s => s.name).ToArray();
                    TabMenu();
                    made = (file, q, names, again, notes.Texts.ToArray());
                }
                // a second 新建 in the same run shows the folder and name the first saved
                string shown = null;
                // The second dialog is cancelled at once; only its prefilled folder and name are
                // read, joined with | into one string for a single assertion.
                using (ProgramFixture.Answer<Frm_NewFile>(n =>
                {
                    shown = Field<TextBox>(n, "txt_filepath").Text + "|" + Field<TextBox>(n, "txt_filename").Text;
                    return DialogResult.Cancel;
                }))
                    Menu("新建NToolStripMenuItem").PerformClick();
                return (made.Item1, made.Item2, made.Item3, made.Item4, made.Item5, shown);
            });
            Assert.True(File.Exists(path));
            Assert.Equal("13", quota);
            // Order is ignored for the first read, but the reopened tree below must match it
            // exactly, order included.
            Assert.Equal(new[] { "排水系统", "消火栓系统", "给水系统", "自动喷淋系统" }.OrderBy(s => s), trades.OrderBy(s => s));
            Assert.Equal(trades, reopened);
            Assert.Empty(notices);
            // Expected prefill: the folder of the made file and the name new.
            Assert.Equal(Path.GetDirectoryName(path) + "|new", config);
        }

        [Fact]
        public void A_cancelled_new_file_dialog_is_disposed_so_the_collector_does_not_finalize_it()
        {
            bool disposed = ProgramFixture.Run(() =>
            {
                Frm_NewFile dialog = null;
                // Keeps the dialog instance and cancels it, so its state can be read after the
                // menu handler returns.
                using (ProgramFixture.Answer<Frm_NewFile>(n => { dialog = n; return DialogResult.Cancel; }))
                    Menu("新建NToolStripMenuItem").PerformClick();
                // If no Frm_NewFile was shown, dialog stays null and this line throws rather than
                // passing.
                return dialog.IsDisposed;
            });
            Assert.True(disposed);
        }

        [Fact]
        public void Started_with_a_path_the_main_window_opens_that_file()
        {
            var (file, tag, source) = ProgramFixture.Run(() =>
            {
                string path = NewFile();
                // A second window built with the path must have that file open and selected, and
                // set as the data source, by the time the constructor returns.
                using (var window = new FormParent(path))
                    return (path, Field<TabControl>(window, "tabControl1").SelectedTab.Tag, SqliteHelper.Instance.path);
            });
            Assert.Equal(file, tag);
            Assert.Equal(file, source);
        }

        [Fact]
        public void A_path_handed_over_by_a_second_start_opens_in_a_new_tab()
        {
            string file = ProgramFixture.Run(() =>
            {
                string path = NewFile();
                // Builds the nested Program+COPYDATASTRUCT by reflection and sets its lpData to
                // the path, as a second start of the program would hand it over.
                var type = typeof(FormParent).Assembly.GetType("ALRELIN._0._1.Program+COPYDATASTRUCT");
                object data = Activator.CreateInstance(type);
                type.GetField("lpData").SetValue(data, path);
                // The struct is copied into unmanaged memory so its pointer can travel as the
                // message's lParam.
                IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(type));
                Marshal.StructureToPtr(data, lParam, false);
                // 0x004A is the Win32 WM_COPYDATA message id; wParam is zero.
                var args = new object[] { Message.Create(Main.Handle, 0x004A, IntPtr.Zero, lParam) };
                // DefWndProc is invoked directly through reflection rather than the message being
                // posted to the window.
                typeof(FormParent).GetMethod("DefWndProc", Any).Invoke(Main, args);
                return path;
            });
            // The window opens the file once the message has been handled (from a worker thread, back on its own).
            for (int i = 0; i < 100 && !ProgramFixture.Run(f => Tabs.TabPages.ContainsKey(f), file); i++) System.Threading.Thread.Sleep(50);
            // Reads the result and closes every tab in the same Run, so the file does not stay
            // open for later tests.
            Assert.True(ProgramFixture.Run(f => { bool open = Tabs.TabPages.ContainsKey(f); TabMenu(); return open; }, file));
        }

        [Fact]
        public void Open_takes_several_files_from_the_dialog_and_one_from_the_recent_list_and_refuses_one_already_open()
        {
            var (files, tabs, recent, notices) = ProgramFixture.Run(() =>
            {
                string[] paths = { NewFile(), NewFile() };
                // Notices are recorded with no answer given; the duplicate refusal must be among
                // them.
                using (var notes = ProgramFixture.AnswerNotices())
                using (Choose(string.Join(" ", paths.Select(p => "\"" + p + "\""))))
                {
                    // The open dialog receives both quoted paths, so one dialog makes two tabs, in
                    // path order.
                    Menu("打开OToolStripMenuItem").PerformClick();
                    string[] opened = Tabs.TabPages.Cast<TabPage>().Select(p => p.Tag.ToString()).ToArray();
                    TabMenu();
                    // Recent entries are the 文件 menu's drop-down items whose Tag is a FileInfo;
                    // the first one for paths[0] is used.
                    var item = Menu("文件ToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().First(i => (i.Tag as FileInfo)?.FullName == paths[0]);
                    // Clicked twice: the first click opens the file, the second must be refused
                    // with a 不能重复打开 notice naming it, leaving one tab.
                    item.PerformClick();
                    item.PerformClick();
                    string[] fromList = Tabs.TabPages.Cast<TabPage>().Select(p => p.Tag.ToString()).ToArray();
                    TabMenu();
                    return (paths, opened, fromList, notes.Texts.ToArray());
                }
            });
            Assert.Equal(files, tabs);
            Assert.Equal(new[] { files[0] }, recent);
            Assert.Contains(notices, t => t.Contains("不能重复打开") && t.Contains(files[0]));
        }

        [Fact]
        public void A_recent_file_that_is_gone_is_refused_and_dropped_from_the_list()
        {
            var (listed, notices) = ProgramFixture.Run(() =>
            {
                string path = NewFile();
                Open(path);
                TabMenu();
                // The file is opened and closed first so it is in the recent list, then deleted;
                // LoadHistoryMenuItems rebuilds the menu so the stale entry is there to click.
                File.Delete(path);
                Call(Main, "LoadHistoryMenuItems");
                using (var notes = ProgramFixture.AnswerNotices())
                {
                    // Clicking the entry for the missing file must raise a 不存在 notice and drop it;
                    // the list is searched again straight after.
                    Menu("文件ToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().First(i => (i.Tag as FileInfo)?.FullName == path).PerformClick();
                    return (Menu("文件ToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Any(i => (i.Tag as FileInfo)?.FullName == path), notes.Texts.ToArray());
                }
            });
            Assert.False(listed);
            Assert.Contains(notices, t => t.Contains("不存在"));
        }

        [Fact]
        public void Closing_others_one_and_all_leaves_the_selected_file_as_the_data_source()
        {
            var (files, others, source, one, all) = ProgramFixture.Run(() =>
            {
                string[] paths = { NewFile(), NewFile(), NewFile() };
                Open(paths);
                // The middle file is made current by selecting its tab and focusing its table
                // before 关闭非当前文件 closes the other two.
                Tabs.SelectedIndex = 1;
                Table(paths[1]).Focus();
                TabMenu("关闭非当前文件(&W)");
                string[] left = Tabs.TabPages.Cast<TabPage>().Select(p => p.Tag.ToString()).ToArray();
                // After the others close, the data source must be the kept file, paths[1].
                string current = SqliteHelper.Instance.path;
                // paths[0] is reopened and made current, then 关闭当前文件 closes it; only paths[1] must
                // be left, and the data source must be back on it, hence the expected pair
                // files[1], files[1].
                Open(paths[0]);
                Table(paths[0]).Focus();
                TabMenu("关闭当前文件(&C)");
                string[] afterOne = Tabs.TabPages.Cast<TabPage>().Select(p => p.Tag.ToString()).Concat(new[] { SqliteHelper.Instance.path }).ToArray();
                // Reopening two more gives 关闭所有文件 three tabs to close; TabCount must end at 0.
                Open(paths[0], paths[2]);
                TabMenu();
                return (paths, left, current, afterOne, Tabs.TabCount);
            });
            Assert.Equal(new[] { files[1] }, others);
            Assert.Equal(files[1], source);
            Assert.Equal(new[] { files[1], files[1] }, one);
            Assert.Equal(0, all);
        }

        [Fact]
        public void Exit_saves_the_linked_drawings_into_each_open_file_and_deletes_the_temporary_files()
        {
            var (linked, tempGone) = ProgramFixture.Run(() =>
            {
                string path = NewFile();
                // A chooser built with "18" only supplies its tempfilepath, which is created empty
                // so that its deletion on exit can be seen.
                string temp = Field<string>(new Frm_ChooseAllBigSystem("18"), "tempfilepath");
                File.WriteAllText(temp, "");
                // Adds a drawing path to the shared IPCServer.cadfilelist; it is removed again
                // after the exit so later tests do not see it.
                IPCServer.cadfilelist.Add("/drawings/exit.dwg");
                // A separate window on path runs its FormClosing handler with every notice
                // answered Yes; it must store the drawing list into the open file and delete the
                // temporary file.
                using (ProgramFixture.AnswerNotices(DialogResult.Yes))
                using (var window = new FormParent(path))
                    Call(window, "FormParent_FormClosing", window, new FormClosingEventArgs(CloseReason.UserClosing, false));
                Main.Show();
                IPCServer.cadfilelist.Remove("/drawings/exit.dwg");
                // Sets the data source back to path before reading, since Value reads the current
                // file; CAD关联文件 comes back as a List<string>.
                SqliteHelper.Instance.SetDataSourcePath(path);
                return (((System.Collections.Generic.List<string>)Value("文件", "CAD关联文件")).ToArray(), !File.Exists(temp));
            });
            Assert.Contains("/drawings/exit.dwg", linked);
            Assert.True(tempGone);
        }

        [Fact]
        public void Opening_backs_the_file_up_and_the_timer_backs_it_up_again_only_when_it_changed()
        {
            var (onOpen, onTicks) = ProgramFixture.Run(() =>
            {
                string path = NewFile();
                Open(path);
                var table = Table(path);
                // Two ticks in a row with no edit in between; one （定时自动备份） backup is expected, so
                // the second tick must find nothing changed.
                Call(table, "timer_AutoSave_Tick", null, EventArgs.Empty);
                Call(table, "timer_AutoSave_Tick", null, EventArgs.Empty);
                TabMenu();
                string[] bak = Bak(path);
                // The open backup's name uses ASCII parentheses and the timed one's full-width
                // ones, so the two Contains checks count separate files.
                return (bak.Count(f => f.Contains("(打开文件备份).ccza.bak")), bak.Count(f => f.Contains("（定时自动备份）.ccza.bak")));
            });
            Assert.Equal(1, onOpen);
            Assert.Equal(1, onTicks);
        }

        [Fact]
        public void Clearing_backups_deletes_the_ticked_files_and_says_so_when_there_are_none()
        {
            var (left, notices) = ProgramFixture.Run(() =>
            {
                // Opening a file writes a backup, so the first clear has something to delete.
                Open(NewFile());
                TabMenu();
                using (var notes = ProgramFixture.AnswerNotices(DialogResult.Yes))
                using (ProgramFixture.Answer<Frm_ClearBak>(f => { Call(f, "bt_Delete_Click", null, EventArgs.Empty); return null; }))
                {
                    // The first click deletes through bt_Delete_Click, confirmed with Yes; the
                    // second finds the folder empty and must report 本地没有备份文件.
                    Menu("清理备份文件ToolStripMenuItem").PerformClick();
                    Menu("清理备份文件ToolStripMenuItem").PerformClick();
                    // Counts every .bak in the folder, including backups left by other tests, so
                    // all of them must be gone.
                    return (Directory.GetFiles(Path.Combine(Application.StartupPath, "bak"), "*.bak").Length, notes.Texts.ToArray());
                }
            });
            Assert.Equal(0, left);
            Assert.Contains(notices, t => t.Contains("本地没有备份文件"));
        }

        [Fact]
        public void A_file_of_another_version_is_upgraded_on_open_keeping_its_data_and_quota_and_is_then_current()
        {
            var (notices, kept, quota, backups, reopened) = ProgramFixture.Run(() =>
            {
                // A project file made with "18", which opening must treat as another version and
                // offer to upgrade.
                string path = ProgramFixture.NewProjectFile("18");
                SqliteHelper.Instance.SetDataSourcePath(path);
                // Stores a tree order holding one id as a BinaryFormatter blob; the import test
                // shows this is the id of 给水系统, the name the upgraded tree must still list.
                BllInstance.Dictionarybll.Save("系统树", "系统树顺序", Serialize(new System.Collections.Generic.List<string> { "7b1b2533-1b93-5115-83e1-ebe0d45a7cc1" }));
                using (var notes = ProgramFixture.AnswerNotices(DialogResult.Yes))
                {
                    // Yes accepts the upgrade prompt (文件与软件版本不一致).
                    Open(path);
                    string[] names = Table(path).GetNodes().Select(s => s.name).ToArray();
                    string q = Value("文件", "定额类型") as string;
                    TabMenu();
                    // Notices so far are counted so that only those after the reopen are kept; the
                    // reopen must ask nothing, and the upgrade menu must give the single notice
                    // 此文件已是最新版本。
                    int first = notes.Texts.Count;
                    Open(path);
                    Menu("数据文件版本升级ToolStripMenuItem").PerformClick();
                    TabMenu();
                    // The single upgrade must leave exactly one （升级文件备份） backup.
                    return (notes.Texts.ToArray(), names, q, Bak(path).Count(f => f.Contains("（升级文件备份）")), notes.Texts.Skip(first).ToArray());
                }
            });
            Assert.Contains(notices, t => t.Contains("文件与软件版本不一致"));
            Assert.Contains(notices, t => t.Contains("升级完毕"));
            Assert.Equal(new[] { "给水系统" }, kept);
            Assert.Equal("18", quota);
            Assert.Equal(1, backups);
            Assert.Contains("此文件已是最新版本。", Assert.Single(reopened));
        }

        /// <summary>
        /// Produces the BinaryFormatter bytes that Value reads back from tb_Dictionary.
        /// </summary>
        static byte[] Serialize(object o)
        {
            var stream = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, o);
            return stream.ToArray();
        }

        [Fact]
        public void The_file_log_lists_each_open_of_the_current_file()
        {
            var (file, rows) = ProgramFixture.Run(() =>
            {
                string path = NewFile();
                // NewFile wrote a 文件版本升级 record and this Open adds an 打开 one, so the log must hold
                // exactly these two rows in that order.
                Open(path);
                string[][] seen = null;
                using (ProgramFixture.Answer<Frm_FileInfoHistory>(f =>
                {
                    var grid = Field<DataGridView>(f, "dataGridView1");
                    seen = grid.Rows.Cast<DataGridViewRow>().Select(r => new[] { r.Cells["文件操作类型"].Value.ToString(), r.Cells["文件路径"].Value.ToString() }).ToArray();
                    return DialogResult.OK;
                }))
                    Menu("查看文件信息ToolStripMenuItem").PerformClick();
                TabMenu();
                return (path, seen);
            });
            Assert.Equal(new[] { new[] { "文件版本升级", file }, new[] { "打开", file } }, rows);
        }

        [Fact]
        public void Help_shows_the_release_notes_the_shortcuts_and_the_version()
        {
            var (releases, notices, version) = ProgramFixture.Run(() =>
            {
                string[] tabs = null;
                using (var notes = ProgramFixture.AnswerNotices())
                using (ProgramFixture.Answer<Frm_Update>(f => { tabs = Field<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray(); return DialogResult.OK; }))
                {
                    // 更新说明 shows Frm_Update; 快捷键说明 and 关于 show notices, read back as notices[0]
                    // and notices[1].
                    Menu("更新说明ToolStripMenuItem").PerformClick();
                    Menu("快捷键说明ToolStripMenuItem").PerformClick();
                    Menu("关于ToolStripMenuItem").PerformClick();
                    return (tabs, notes.Texts.ToArray(), Application.ProductVersion);
                }
            });
            // The newest notes carry the date of the day they are shown, then the 16 releases newest first.
            Assert.Equal(17, releases.Length);
            // The first tab's text begins with today's date as an 8-character yy.MM.dd string;
            // tabs 1 and 16 carry fixed release labels.
            Assert.Equal(new[] { DateTime.Now.ToString("yy.MM.dd"), "18.09.14.1525", "18.03.09.1409" }, new[] { releases[0].Substring(0, 8), releases[1], releases[16] });
            Assert.Contains("Ctrl+N\t新建文件", notices[0]);
            Assert.Contains("版本：" + version, notices[1]);
        }

        /// <summary>A new file with the water system 给水系统 in its tree, open in the main window.</summary>
        static string OpenWithWaterSystem()
        {
            string path = NewFile();
            Open(path);
            // Gives the tree a 给水系统 row so the exports have data; Single fails if that name is
            // missing or repeated.
            Table(path).AddSystem(BllInstance.Systembll.GetSet().Single(s => s.name == "给水系统"), false);
            return path;
        }

        [Fact]
        public void The_current_grid_exports_to_an_xls_file_with_its_visible_columns()
        {
            // The xls path is chosen outside Run and passed in, so the file can still be read
            // after Run returns.
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            var columns = ProgramFixture.Run(file =>
            {
                string path = OpenWithWaterSystem();
                // The grid is taken before the export so its visible headers can be compared with
                // the sheet's first row.
                var grid = Table(path).GetSelectDGV();
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                using (Choose(file))
                    Menu("导出当前数据至ExcelToolStripMenuItem").PerformClick();
                TabMenu();
                // Only visible columns count, in grid order; hidden ones must not reach the sheet.
                return grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToArray();
            }, xls);
            using (var stream = File.OpenRead(xls))
            {
                // In sheet 导出表, row 0 holds the headers and row 1 the first data row, where the 名称
                // column must read 给水系统.
                var sheet = new HSSFWorkbook(stream).GetSheet("导出表");
                Assert.Equal(columns, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                Assert.Equal("给水系统", sheet.GetRow(1).GetCell(Array.IndexOf(columns, "名称")).StringCellValue);
            }
        }

        [Fact]
        public void The_whole_file_exports_to_an_xls_file_with_a_sheet_per_table()
        {
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            var (tables, notices) = ProgramFixture.Run(file =>
            {
                string path = OpenWithWaterSystem();
                using (var notes = ProgramFixture.AnswerNotices(DialogResult.No))
                using (Choose(file))
                {
                    Menu("当前文件所有数据导出ExcelToolStripMenuItem").PerformClick();
                    // GetAllExcel may hold null tables; only the non-null ones must turn into
                    // sheets, one each.
                    string[] names = Table(path).GetAllExcel().Where(t => t != null).Select(t => t.TableName).ToArray();
                    TabMenu();
                    return (names, notes.Texts.ToArray());
                }
            }, xls);
            Assert.Contains(notices, t => t.Contains("导出完毕"));
            using (var stream = File.OpenRead(xls))
            {
                var book = new HSSFWorkbook(stream);
                Assert.Equal(tables.Length, book.NumberOfSheets);
                Assert.Contains(book.GetSheetAt(0).GetRow(1).Cells, c => c.StringCellValue == "给水系统");
            }
        }

        [Fact]
        public void Import_copies_the_ticked_projects_and_their_rows_from_another_file()
        {
            var (projects, rows, output) = ProgramFixture.Run(() =>
            {
                // The source file is the data source right after NewFile, so the project and its
                // two water rows go straight into it before target is made.
                string source = NewFile();
                var system = BllInstance.Systembll.GetSet().Single(s => s.name == "给水系统");
                BllInstance.Projectbll.Insert(new ProjectModel { ID = Guid.NewGuid().ToString(), name = "一层给水", SystemID = system.ID, systemType = "给排水" });
                foreach (string calc in new[] { "1+2", "3*4" })
                    BllInstance.Waterbll.Insert(new WaterModel("一层给水", system.ID, null, null) { ID = Guid.NewGuid().ToString(), name = "给水管", calc = calc });
                // Making target switches the data source to it, and Open shows it in Main.
                string target = NewFile();
                Open(target);
                string log = null;
                // The handler runs more than once: first, with no worker thread yet, it points
                // thatpath at source, loads it, ticks every root node and starts the copy; later
                // calls wait while the thread is alive, then read rich_output and close with OK.
                using (ProgramFixture.Answer<Frm_BlockStorage>(f =>
                {
                    var thread = Field<System.Threading.Thread>(f, "thread");
                    if (thread == null)
                    {
                        typeof(Frm_BlockStorage).GetField("thatpath", Any).SetValue(f, source);
                        Call(f, "LoadThatfile");
                        foreach (TreeNode node in Field<TreeView>(f, "treeview_that").Nodes) node.Checked = true;
                        Call(f, "bt_Copy_Click", null, EventArgs.Empty);
                        return null;
                    }
                    if (thread.IsAlive) return null;
                    log = Field<RichTextBox>(f, "rich_output").Text;
                    return DialogResult.OK;
                }))
                    Call(Main, "pictureBox_Click", new PictureBox { Tag = MenuEnum.BlockStorage }, EventArgs.Empty);
                // Read before TabMenu, while target is still the data source; rows are sorted so
                // the two calc values compare in a fixed order.
                var result = (BllInstance.Projectbll.GetSet().Select(p => p.SystemID + "/" + p.name).ToArray(), BllInstance.Waterbll.GetSet().Select(w => w.ProjectName + ":" + w.calc).OrderBy(c => c).ToArray(), log);
                TabMenu();
                return result;
            });
            // The copied project must keep the 给水系统 system id.
            Assert.Equal(new[] { "7b1b2533-1b93-5115-83e1-ebe0d45a7cc1/一层给水" }, projects);
            Assert.Equal(new[] { "一层给水:1+2", "一层给水:3*4" }, rows);
            Assert.Contains("导入完毕", output);
        }
    }
}
