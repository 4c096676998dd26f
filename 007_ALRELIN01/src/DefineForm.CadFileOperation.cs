/*
 * Handles two tree menu actions on calculation systems: deleting a system and editing its data.
 * Both first map the system type to its calculation window type. They stop, and bring that window
 * to the front, while any instance of it is open. Deletion copies the SQLite database to a
 * timestamped backup before clearing the system and the summary data, then reloads the tree.
 * Editing opens a modal dialog and rebuilds the tree nodes only after it returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Jalrelio;
using System.IO;
using Transfer;
using EnumCollection;

namespace ALRELIN._0._1
{
    partial class DefineForm
    {
        private void 删除系统ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = this.treeView1.SelectedNode as TreeNode;
            // Only nodes tagged with a SystemModel react. Other nodes do nothing.
            SystemModel model = node.Tag as SystemModel;
            if (model != null)
            {
                Type t = null;
                switch (model.systemtype)
                {
                    case "给排水":
                        t = typeof(给排水计算窗口);
                        break;
                    case "通风排烟":
                        t = typeof(通风排烟计算窗口);
                        break;
                    case "桥架":
                        t = typeof(桥架和防雷接地计算窗口);
                        break;
                    case "外墙保温":
                        t = typeof(外墙保温计算窗口);
                        break;
                    case "灯具":
                        t = typeof(灯具计算窗口);
                        break;
                    case "弱电智能化":
                        t = typeof(弱电智能化计算窗口);
                        break;
                }
                // An unknown system type leaves t null, so the open-window check is skipped.
                if (t != null)
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.GetType() == t)
                        { NoticeBox.ShowBox($"请先关闭 {form.Name}！"); form.BringToFront(); return; }
                    }
                }
                if (NoticeBox.ShowBox("删除系统", string.Format("确定删除系统:\"{0}\"?", model.name), System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    var f = new FileInfo(SqliteHelper.Instance.path);
                    // The backup goes to the "bak" folder under the startup path. It is named
                    // after the database file without its extension, plus a timestamp down to
                    // ten-thousandths of a second. For example, "proj.db" becomes
                    // "proj_{timestamp}.ccza.bak".
                    var bakname = Path.Combine(Application.StartupPath, "bak", $"{f.Name.Replace(f.Extension, null)}_{DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ffff")}") + ".ccza.bak";
                    // The copy is made before any data is cleared, so a backup of the pre-deletion
                    // state always exists. An existing file with the same name is overwritten.
                    File.Copy(SqliteHelper.Instance.path, bakname, true);
                    BllInstance.Systembll.Clear(model);
                    // The summary is cleared with no argument, not just for this system.
                    BllInstance.Summarybll.Clear();
                    // The node is a child of the root, so it removes itself (Mono's root collection
                    // would leave it in place).
                    node.Remove();
                    SaveSystemOrder();
                    // The three grids are detached so they no longer show rows from before the
                    // deletion. LoadNode then repopulates the tree.
                    this.dgv_计算式表.DataSource = null;
                    this.dgv_分系统明细表.DataSource = null;
                    this.dgv_汇总表.DataSource = null;
                    LoadNode();
                    // The message shows the backup path relative to the startup folder.
                    NoticeBox.ShowBox($"删除完成，可在以下路径找回备份文件！ \n{ bakname.Replace(Application.StartupPath, null)}");
                }
            }
        }

        private void 修改该系统的数据到ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = this.treeView1.SelectedNode as TreeNode;
            SystemModel model = node.Tag as SystemModel;
            if (model != null)
            {
                Type t = null;
                switch (model.systemtype)
                {
                    case "给排水":
                        t = typeof(给排水计算窗口);
                        break;
                    case "通风排烟":
                        t = typeof(通风排烟计算窗口);
                        break;
                    case "桥架":
                        t = typeof(桥架和防雷接地计算窗口);
                        break;
                    case "外墙保温":
                        t = typeof(外墙保温计算窗口);
                        break;
                    case "灯具":
                        t = typeof(灯具计算窗口);
                        break;
                    case "弱电智能化":
                        t = typeof(弱电智能化计算窗口);
                        break;
                }
                if (t != null)
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.GetType().Equals(t)) { NoticeBox.ShowBox($"请先关闭 {form.Name}！"); form.BringToFront(); return; }
                    }
                }


                Frm_UpdateSystemData frm_UpdateSystemData = new Frm_UpdateSystemData(node.Tag as SystemModel);
                // Nothing is refreshed when the dialog is cancelled. AddNodes runs only after OK.
                DialogResult result = frm_UpdateSystemData.ShowDialog();
                frm_UpdateSystemData.Dispose();
                if (result != DialogResult.OK)
                    return;
                AddNodes();
            }
        }
    }
}
