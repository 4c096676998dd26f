/*
 * Clears the backups in StartupPath\bak: lists the .bak files with their size and time, newest
 * first, and deletes the ticked ones (all are ticked at first). OK is returned when a file was
 * deleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_ClearBak : Form
    {
        /// <summary>
        /// Resolved once per form against the startup folder; deletion later uses the full paths
        /// built from it.
        /// </summary>
        private string bakpath = Path.Combine(Application.StartupPath, "bak");

        public Frm_ClearBak()
        {
            InitializeComponent();
            LoadFiles();
        }

        private void LoadFiles()
        {
            listView1.Items.Clear();
            // Without the folder the list stays empty and the title keeps its designer text.
            if (!Directory.Exists(bakpath)) return;
            long total = 0;
            // The extension is lower-cased before comparing, so a file ending in .BAK is listed
            // too.
            foreach (var file in new DirectoryInfo(bakpath).GetFiles().Where(f => f.Extension.ToLower() == ".bak").OrderByDescending(f => f.LastWriteTime))
            {
                // Integer division rounds the size down, so a 1500-byte file shows as 1 KB and
                // anything under 1024 bytes as 0 KB.
                var item = new ListViewItem(new[] { file.Name, (file.Length / 1024).ToString() + " KB", file.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss") });
                // The delete handler reads this full path back from Tag.
                item.Tag = file.FullName;
                item.Checked = true;
                listView1.Items.Add(item);
                total += file.Length;
            }
            // The byte total becomes MB with at most two decimals, e.g. 3145728 bytes shows as 3
            // MB.
            this.Text = string.Format("清理备份文件（{0}个，{1:0.##} MB）", listView1.Items.Count, total / 1024.0 / 1024.0);
        }

        private void ck_All_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView1.Items) item.Checked = ck_All.Checked;
        }

        private void bt_Delete_Click(object sender, EventArgs e)
        {
            var files = listView1.CheckedItems.Cast<ListViewItem>().Select(item => item.Tag.ToString()).ToList();
            if (files.Count == 0) return;
            if (NoticeBox.ShowBox(null, string.Format("是否删除选中的{0}个备份文件？", files.Count), MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            // If one delete throws, the files after it stay and the list is not reloaded.
            foreach (var file in files) File.Delete(file);
            LoadFiles();
            DialogResult = DialogResult.OK;
        }
    }
}
