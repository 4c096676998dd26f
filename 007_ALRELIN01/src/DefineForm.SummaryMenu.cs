/*
 * Menu handlers for the summary grid and the bid-section grids. Picking a code opens or reuses one
 * code-chooser window, and deleting or clearing codes goes through SetChooseCode or
 * ClearChooseCode before the grid is redrawn or rebuilt with RefreshSum. Restoring adjustments
 * first backs up the comparison table if rows would be lost, then deletes the stored merge, rename
 * and move entries and recomputes. Every bid-section handler follows one pattern:
 * GetSubsectionlist turns the selected rows of a source grid into (systemids, name) pairs, then
 * SetSubsection marks them on a target grid or ClearSubsection removes their marks.
 */
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using NPOI.SS.Formula;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Windows.Forms;
using Action = System.Action;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        private void 选择编码ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the row of the first selected cell is used, even when several rows are
            // selected.
            if (this.dgv_汇总表 == null || dgv_汇总表.SelectedCells == null || dgv_汇总表.SelectedCells.Count == 0)
                return;
            // The grid is assumed to be bound to a BindingList of SummaryModel; the indexer below
            // relies on row indices matching list positions.
            var rows = dgv_汇总表.DataSource as BindingList<SummaryModel>;
            var model = rows[dgv_汇总表.SelectedCells[0].RowIndex];
            // At most one chooser window is kept: an open one is moved to this row's code and
            // system type instead of a second being opened.
            foreach (Form item in Application.OpenForms)
            {
                if (item is Frm_ChooseCode)
                {
                    (item as Frm_ChooseCode).ToLocation(model.code, model.systemtype);
                    return;
                }
            }
            Frm_ChooseCode frm = new Frm_ChooseCode(model.code, model.systemtype);
            // Codeaction is the callback the chooser uses to hand a picked code back to this
            // control.
            frm.action = Codeaction;
            frm.Show();
        }


        private void 删除选中编码ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (dgv_汇总表.SelectedCells != null)
            {
                // Several selected cells can share a row, so row indices are collected without
                // duplicates before each model is cleared once.
                List<int> rowlist = new List<int>();
                foreach (DataGridViewCell item in dgv_汇总表.SelectedCells)
                {
                    if (!rowlist.Contains(item.RowIndex))
                        rowlist.Add(item.RowIndex);
                }
                var modes = dgv_汇总表.DataSource as BindingList<SummaryModel>;
                foreach (var rowindex in rowlist)
                {
                    var model = modes[rowindex];
                    // The code is cleared on the bound model and, through SetChooseCode with a
                    // null code, in the stored choices for that system, ids and original name.
                    model.code = null;
                    SetChooseCode(model.systemtype, model.systemids, model.originalname, null);
                }
            }
            // Repaints the grid so the cleared codes show; this runs even when nothing was
            // cleared.
            dgv_汇总表.Refresh();
        }

        private void 清空所有手选编码ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // rowindex ends as the lowest selected row for the scroll below; since 0 also means
            // "not set", selecting rows 7 and 3 gives 3.
            int rowindex = 0;
            List<int> rowiList = new List<int>();
            if (dgv_汇总表.SelectedCells != null)
            {
                foreach (DataGridViewCell item in dgv_汇总表.SelectedCells)
                {
                    if (rowindex == 0 || rowindex > item.RowIndex)
                        rowindex = item.RowIndex;
                    if (!rowiList.Contains(item.RowIndex))
                        rowiList.Add(item.RowIndex);
                }
            }
            BllInstance.Summarybll.CancelCorrespondences();

            // ClearChooseCode drops the hand-picked codes and RefreshSum rebuilds the grid, which
            // loses the selection, so the row indices gathered above are reselected afterwards.
            ClearChooseCode();

            RefreshSum();
            dgv_汇总表.ClearSelection();
            foreach (var v in rowiList)
            {
                dgv_汇总表.Rows[v].Selected = true;
            }
            // A low row is scrolled to the top; a lower one is shown with ten rows above it, e.g.
            // row 35 makes row 25 the first displayed.
            dgv_汇总表.FirstDisplayedScrollingRowIndex = rowindex <= 20 ? rowindex : rowindex - 10;
        }

        private void 合并大系统汇总ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var formBigsystemsetting = new Frm_SystemMergeSettings();
            // Totals are recomputed only when the merge settings dialog is confirmed.
            if (formBigsystemsetting.ShowDialog() == DialogResult.OK)
            {
                RefreshSum();
            }
        }

        private void 汇总表定位到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no document node (a child of the root) selected, the first document is checked,
            // selected and highlighted yellow so Location2CAD has a target; with no documents
            // nothing happens.
            if (treeView1.SelectedNode == null || treeView1.SelectedNode.Parent == null)
            {
                if (treeView1.Nodes[0].Nodes.Count == 0)
                    return;
                var node = treeView1.Nodes[0].Nodes[0];
                node.Checked = true;
                treeView1.SelectedNode = treeView1.Nodes[0].Nodes[0];
                var doc = treeView1.SelectedNode;
                doc.BackColor = Color.Yellow;
            }
            Location2CAD(dgv_汇总表);
        }

        private void 还原调整ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var list1 = BllInstance.Summarybll.GetList();
            var tsmsg = string.Empty;
            if (list1 == null || list1.Count == 0)
                return;
            // ix counts rows matching HasReconciliationOthersQuantity and nx counts rows whose datatype is "Manual"; either
            // being nonzero means data would be lost by the restore.
            var ix = list1.Count(HasReconciliationOthersQuantity);
            var nx = list1.Count(predicate => predicate.datatype == "Manual");

            // The comparison table is read before anything is deleted, so the backup holds the
            // adjusted state.
            var g = GetComparisonExcelData();
            var filename = new FileInfo(SqliteHelper.Instance.path);
            // The backup name is the database file name without its extension plus a timestamp
            // down to ten-thousandths of a second, e.g. x.db gives bak\x_<timestamp>.et under the
            // startup folder; nfname is the same path relative to that folder, shown to the user.
            string stamp = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ffff");
            string fname = string.Format(@"{0}\bak\{1}_{2}.et", Application.StartupPath, Path.GetFileNameWithoutExtension(filename.Name), stamp);
            var nfname = string.Format(@"bak\{0}_{1}.et", Path.GetFileNameWithoutExtension(filename.Name), stamp);
            if (ix > 0 && nx > 0)
            {
                tsmsg = string.Format("检测到对账分析表中有{0}条B单位工程量的数据和{1}个新名称 已被还原，可在以下文件中找回！\n{2}", ix, nx, nfname);
            }
            else if (ix > 0)
            {
                tsmsg = string.Format("检测到对账分析表中有{0}条B单位工程量的数据已被还原，可在以下文件中找回！\n{1}", ix, nfname);
            }
            else if (nx > 0)
                tsmsg = string.Format("检测到对账分析表中有{0}个新名称已被还原，可在以下文件中找回！\n{1}", nx, nfname);
            // The backup file is written only when there is something to recover.
            if (ix > 0 || nx > 0)
                ExcelOperation.WriteExcel(fname, new DataTable[] { g });
            // The stored system merges, renames and moves under the summary group are deleted and
            // the summary data cleared, so RefreshSum rebuilds the table from the unadjusted data.
            BllInstance.Dictionarybll.Delete("汇总", "大系统合并");
            BllInstance.Dictionarybll.Delete("汇总", "重命名");
            BllInstance.Dictionarybll.Delete("汇总", "上下移动");
            BllInstance.Summarybll.Clear();
            RefreshSum();
            if (!string.IsNullOrEmpty(tsmsg))
                NoticeBox.ShowBox(tsmsg);
        }

        private void 分标段1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //获取汇总表的所有分界点
            var list = GetSubsectionlist(dgv_汇总表);
            //转换到第一分段
            SetSubsection(dgv_分标段1, list);
        }

        private void 分标段2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //获取汇总表的所有分界点
            var list = GetSubsectionlist(dgv_汇总表);
            //转换到第二分段
            SetSubsection(dgv_分标段2, list);
        }

        private void 分标段3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //获取汇总表的所有分界点
            var list = GetSubsectionlist(dgv_汇总表);
            //转换到第三分段
            SetSubsection(dgv_分标段3, list);
        }

        /// <summary>
        /// Rows of the comparison table are marked as the third bid section.
        /// </summary>
        private void toolStripMenuItem40_Click(object sender, EventArgs e)
        {
            //获取对账分析表的所有分界点
            var list = GetSubsectionlist(dgv_对账分析表);
            //转换到第三分段
            SetSubsection(dgv_分标段3, list);
        }

        /// <summary>
        /// The marks of the rows selected in the comparison table are removed.
        /// </summary>
        private void toolStripMenuItem41_Click(object sender, EventArgs e)
        {
            //获取对账分析表的所有分界点
            var list = GetSubsectionlist(dgv_对账分析表);
            //取消分段
            ClearSubsection(list);
        }


        private void 标记为分标段3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //获取第一分段的分界点
            var list = GetSubsectionlist(dgv_分标段1);
            //设置为标记为第三个分段
            SetSubsection(dgv_分标段3, list);
        }

        private void toolStripMenuItem15_Click(object sender, EventArgs e)
        {
            //获取第三分段的分界点
            var list = GetSubsectionlist(dgv_分标段3);
            //设置为标记为第一个分段
            SetSubsection(dgv_分标段1, list);
        }

        private void toolStripMenuItem16_Click(object sender, EventArgs e)
        {
            //获取第三分段的分界点
            var list = GetSubsectionlist(dgv_分标段3);
            //转换到第二分段
            SetSubsection(dgv_分标段2, list);
        }

        private void 取消分标段ToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            var list = GetSubsectionlist(dgv_分标段3);
            //取消分段
            ClearSubsection(list);
        }

        private void toolStripMenuItem17_Click(object sender, EventArgs e)
        {
            //获取分标段汇总表的分界点
            var list = GetSubsectionlist(dgv_分标段汇总表);
            //转换到第一分段
            SetSubsection(dgv_分标段1, list);
        }

        private void toolStripMenuItem19_Click(object sender, EventArgs e)
        {
            //获取分标段汇总表的分界点
            var list = GetSubsectionlist(dgv_分标段汇总表);
            //取消分段
            ClearSubsection(list);
        }



        /// <summary>
        /// 获取当前选区构成的分界点区域
        /// </summary>
        private List<string[]> GetSubsectionlist(DataGridView dgv)
        {
            // An empty selection yields an empty list, so the following Set or Clear call changes
            // nothing.
            if (dgv.SelectedCells.Count > 0)
            {
                var rowdata = new List<int>();
                foreach (DataGridViewCell item in dgv.SelectedCells)
                {
                    if (!rowdata.Contains(item.RowIndex))
                        rowdata.Add(item.RowIndex);
                }
                var sm = dgv.DataSource as BindingList<SummaryModel>;
                var list = new List<string[]>();

                // Each selected row contributes its own (systemids, originalname) pair, so a
                // merged row also covers the names joined into it.
                foreach (int j in rowdata)
                {
                    var model = sm[j];
                    string[] arr = new string[2];
                    arr[0] = model.systemids;
                    arr[1] = model.originalname;
                    list.Add(arr);
                    // Joined names get the row's systemids; a name already in the list under any
                    // system is skipped, e.g. row (A, P) joining [Q, P] yields (A, P) and (A, Q).
                    if (model.joinnamelist != null)
                    {
                        foreach (var s in model.joinnamelist)
                        {
                            var old = list.FirstOrDefault(o => o[1] == s);
                            if (old == null)
                            {
                                old = new string[2];
                                old[0] = model.systemids;
                                old[1] = s;
                                list.Add(old);
                            }
                        }
                    }
                }
                // Pairs come in the order the selected cells were enumerated, not sorted by row.
                return list;
            }
            else
                return new List<string[]>();
        }
    }
}
