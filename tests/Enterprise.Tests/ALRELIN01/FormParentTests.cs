/*
 * Checks that FormParent's Open puts a new project file in the selected tab, tagged with its path
 * and holding one DefineForm, and makes that path SqliteHelper's data source; the values are
 * gathered inside ProgramFixture.Run and asserted outside it.
 */
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1;
using Xunit;
using static Enterprise.Tests.ALRELIN01.Members;

namespace Enterprise.Tests.ALRELIN01
{
    [Collection("Program")]
    public class FormParentTests
    {
        [Fact]
        public void Open_puts_the_project_file_in_a_tab_with_its_big_table_and_makes_it_the_data_source()
        {
            var (tag, table, source, path) = ProgramFixture.Run(() =>
            {
                string file = ProgramFixture.NewProjectFile();
                // Any notice shown while the file opens is answered No.
                using (ProgramFixture.AnswerNotices(DialogResult.No))
                    Call(ProgramFixture.Main, "Open", new System.IO.FileInfo(file));
                var tabs = Field<TabControl>(ProgramFixture.Main, "tabControl1");
                return (tabs.SelectedTab.Tag.ToString(), tabs.SelectedTab.Controls.Cast<Control>().Single().GetType().Name, SqliteHelper.Instance.path, file);
            });
            Assert.Equal(path, tag);
            Assert.Equal(nameof(DefineForm), table);
            Assert.Equal(path, source);
        }
    }
}
