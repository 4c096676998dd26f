/*
 * Fills a grouped, checkable ListView from a map of item keys to drawing paths, and opens the
 * checked drawings in AutoCAD on request. UpdateData builds one group per key and one row per
 * path. It marks each row as invalid, not loaded or loaded by comparing its path with the FullName
 * of every document AutoCAD has open. The context-menu handler reads those rows back, with the
 * full path in subitem 2 and the status in subitem 3, and opens each distinct unloaded path once.
 * Both methods treat a null DBFunction.app as AutoCAD not running, and both pass errors to
 * StaticHelper.LogException as warnings.
 */
using System.Collections.Generic;
using System.Windows.Forms;  
using System;

using AutoCAD;
using Microsoft.VisualBasic;
using System.Linq;
using System.IO;

namespace ALRELIN._0._1
{


  

    /// <summary>
    /// 技术交底Form类  DGV文件浏览类
    /// </summary>
    public partial class Dwg文件管理 : Form
    {
        #region 成员

        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 打开选择的图纸ToolStripMenuItem;
        private Panel panel1;
        private Button button1;
        /// <summary>
        /// Each row has four subitems in the column order Index, FileName, FilePath, FileState; the
        /// open handler reads the path from subitem 2 and the status from subitem 3, so this order
        /// must stay fixed.
        /// </summary>
        private ListView listView1;
        private ColumnHeader Index;
        private ColumnHeader FileName;
        private ColumnHeader FilePath;
        private ColumnHeader FileState;

        #endregion

        #region 方法
        public Dwg文件管理()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="dics"></param>
        public void UpdateData(Dictionary<string, List<string>> dics)
        {
            //清空内容
            listView1.Items.Clear();
            listView1.Groups.Clear();

            //清除列表的数据之后，恢复列宽
            for (int i = 0; i < listView1.Columns.Count; i++)
            {
                // A width of -1 makes each column fit its widest entry, dropping widths left over
                // from the previous data.
                listView1.Columns[i].Width = -1;
            }

            #region 判断cad应用程序处于非打开状态
            //判断cad应用程序处于非打开状态
            if (DBFunction.app == null)
            {
                this.listView1.BeginUpdate();     // 数据更新，UI暂时挂起，直到EndUpdate绘制控件，可以有效避免闪烁并大大提高加载速度  
                //采用循环 给列表添加内容
                foreach (KeyValuePair<string, List<string>> dic in dics)
                {
                    //添加分组
                    ListViewGroup group = new ListViewGroup("关联文件:" + dic.Key);
                    // Each dictionary key gets its own group, so the same path listed under two
                    // keys appears twice.
                    this.listView1.Groups.Add(group);

                    // Numbering restarts at 1 in every group and advances only for kept paths, so
                    // labels run 图纸1, 图纸2 with no gaps.
                    int ii = 1;
                    foreach (var item in dic.Value)
                    {
                        // Only paths with a backslash after the first character are listed;
                        // "A.dwg" or "\\A.dwg" gives IndexOf ≤ 0 and is skipped, while
                        // "D:\\Proj\\Part1.dwg" is shown with the name "Part1.dwg".
                        if (item.IndexOf("\\") > 0)
                        {
                            //提取连接的名称截取文件
                            string name = item.Split('\\').LastOrDefault().Trim();

                            ListViewItem lt = null;

                            // Without AutoCAD nothing can be loaded, so an existing file is marked
                            // not loaded and a missing one invalid.
                            if (File.Exists(item))
                            {
                                lt = new ListViewItem(new string[] { "图纸" + ii, name, item, "文件未加载" });
                            }
                            else
                            {
                                lt = new ListViewItem(new string[] { "图纸" + ii, name, item, "文件失效" });
                            }

                            // Every row starts checked, so the open command acts on all listed
                            // drawings unless the user unchecks them.
                            lt.Checked = true;
                            this.listView1.Items.Add(lt);
                            lt.Group = group;

                            ii++;
                        }
                    }
                }

                this.listView1.EndUpdate();  // 结束数据处理，UI界面一次性绘制。  
            }
            #endregion
            else
            {
                try
                {
                    //获取所有指定的Dwg图纸对象
                    AutoCAD.AcadDocuments dc = DBFunction.app.Documents;

                    // Holds the full paths of the open documents; documents with an empty FullName
                    // are left out, so they never match a row.
                    List<string> OpenFilePath = new List<string>();
                    //这里要预留异常的操作，因为在打开CAD过程中，List中已经存在对象，可能会有异常阻断！
                    foreach (AutoCAD.AcadDocument item in dc)
                    {
                        if (!string.IsNullOrEmpty(item.FullName))
                            OpenFilePath.Add(item.FullName);
                    }
                    // 下面我们进行视图处理

                    //浏览图纸文件信息                  
                    this.listView1.BeginUpdate();     // 数据更新，UI暂时挂起，直到EndUpdate绘制控件，可以有效避免闪烁并大大提高加载速度  

                    //采用循环 给列表添加内容
                    foreach (KeyValuePair<string, List<string>> dic in dics)
                    {
                        //添加分组
                        ListViewGroup group = new ListViewGroup("关联文件:" + dic.Key);
                        this.listView1.Groups.Add(group);

                        int ii = 1;
                        foreach (var item in dic.Value)
                        {
                            if (item.IndexOf("\\") > 0)
                            {
                                //提取连接的名称截取文件
                                string name = item.Split('\\').LastOrDefault().Trim();

                                ListViewItem lt = null;

                                if (File.Exists(item))
                                {
                                    // This is an exact, case-sensitive string match against
                                    // FullName, so a path that differs only in letter case counts
                                    // as not loaded.
                                    var ss = OpenFilePath.Find(pre => pre == item);

                                    if (ss == null)
                                    {
                                        lt = new ListViewItem(new string[] { "图纸" + ii, name, item, "文件未加载" });
                                    }
                                    else
                                    {
                                        lt = new ListViewItem(new string[] { "图纸" + ii, name, item, "文件已加载" });
                                    }
                                }
                                else
                                {
                                    lt = new ListViewItem(new string[] { "图纸" + ii.ToString(), name, item, "文件失效" });
                                }

                                lt.Checked = true;
                                this.listView1.Items.Add(lt);
                                lt.Group = group;

                                ii++;
                            }
                        }
                    }

                    this.listView1.EndUpdate();  // 结束数据处理，UI界面一次性绘制。  
                }
                catch (Exception ex)
                {
                    // Any failure, including a COM error while enumerating documents, is logged as
                    // a warning.
                    StaticHelper.LogException(ex,null,System.Diagnostics.EventLogEntryType.Warning);
                }

            }
                 
        }

        #region DGV自动行号 不需要自动采用 切换list 没有这个功能
        /// <summary>
        /// Paints a 1-based row number in each row header and moves it 3 pixels left per extra
        /// digit, e.g. row 10 prints "10" at X+7 and row 100 at X+4; the brush is disposed in
        /// finally even if drawing throws.
        /// </summary>
        private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            //获取当前的DGV对象
            var dgv = (DataGridView)sender;
            //按行头前景色创建画刷
            var sb = new System.Drawing.SolidBrush(dgv.RowHeadersDefaultCellStyle.ForeColor);
            try
            {
                //行号对齐方式
                e.Graphics.DrawString(Convert.ToString(e.RowIndex + 1, System.Globalization.CultureInfo.CurrentUICulture), (e.InheritedRowStyle.Font ?? dgv.Font), sb, e.RowBounds.Location.X + 10 - ((e.RowIndex + 1).ToString().Length - 1) * 3, e.RowBounds.Location.Y + 5);
            }
            finally
            {
                //资源释放
                if (sb != null) (sb as IDisposable).Dispose();
            }
        }
        #endregion

        #endregion

        #region 打开选择的图纸ToolStripMenuItem_Click 双击文件列表 打开这个CAD文件 --右键菜单
        /// <summary>
        /// Opens every checked, not yet loaded drawing in the running AutoCAD instance; if
        /// DBFunction.app is null it shows a notice and returns.
        /// </summary>
        private void 打开选择的图纸ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DBFunction.app == null)
            {
                NoticeBox.ShowBox("提示", "CAD未启动,请先启动CAD!");
                return;
            }

            try
            {
                //获取所有指定的Dwg图纸对象
                AutoCAD.AcadDocuments dc = DBFunction.app.Documents;

                List<string> OpenFilePath = new List<string>();
                //这里要预留异常的操作，因为在打开CAD过程中，List中已经存在对象，可能会有异常阻断！
                foreach (AutoCAD.AcadDocument item in dc)
                {
                    if (!string.IsNullOrEmpty(item.FullName))
                        OpenFilePath.Add(item.FullName);
                }

                //打开列表中勾选且未加载的图纸
                //先把未加载的图纸按路径分成首次出现和重复出现两个集合，只打开首次出现的，重复的只更新状态
                List<ListViewItem> loadItems = new List<ListViewItem>();
                // Later rows whose path already appears in loadItems go here, so each path is opened
                // at most once even when it is listed under several groups.
                List<ListViewItem> lNoLoad = new List<ListViewItem>();

                foreach (ListViewGroup item in this.listView1.Groups)
                {
                    foreach (ListViewItem lv in item.Items)
                    {
                        // Only "文件已加载" contains 已加载, so checked rows showing not loaded, invalid
                        // or "文件加载成功" all go on to the duplicate check.
                        if (lv.Checked)
                            if (lv.SubItems[3].Text.Contains("已加载"))
                                continue;
                            else
                            {
                                var ss = loadItems.Find(pre => pre.SubItems[2].Text == lv.SubItems[2].Text);
                                if (ss == null)
                                    loadItems.Add(lv);
                                else
                                    lNoLoad.Add(lv);
                            }
                    }
                }

                foreach (var str in loadItems)
                {
                    //打开指定的图纸文件
                    //2016年9月25日 11:21:00 增加异常判断
                    //这里要加一个异常处理，因为CAD加载图层太大 这个文件文件肯定是失效的，在AutoCAD中不会加载进来
                    //这样的话是应该有问题的 文件肯定是失效的 所以要在这里要加入一个异常判断

                    var ss = OpenFilePath.Find(pre => pre == str.SubItems[2].Text);
                    //如果在AutoCAD中没有已经打开这个图纸则执行打开图纸的操作（加一个判断）
                    string meg = "已加载";

                    // Paths already among the open documents are not opened again, which also
                    // covers rows marked 文件加载成功 by an earlier click.
                    if (ss == null)
                    {
                        // The second argument false asks for a writable open. If Open throws, for
                        // example for a missing file, the error is logged and the row keeps its
                        // old status.
                        try
                        {
                            ((AutoCAD.IAcadDocuments)dc).Open(str.SubItems[2].Text, false, System.Reflection.Missing.Value);
                            str.SubItems[3].Text = "文件加载成功";
                        }
                        catch (Exception ex)
                        {
                            StaticHelper.LogException(ex,null,System.Diagnostics.EventLogEntryType.Warning);
                            meg = "文件加载异常";
                        }
                    }
                }

                //重复的图纸只更新状态
                foreach (var str in lNoLoad)
                {
                    // Duplicate rows are not opened themselves; they take the status of the first
                    // row with the same path, since that row handled the open.
                    var first = loadItems.Find(pre => pre.SubItems[2].Text == str.SubItems[2].Text);
                    str.SubItems[3].Text = first.SubItems[3].Text;
                }


            }
            catch (Exception ex)
            {
                // Catches errors outside the per-file open, such as failing to enumerate AutoCAD
                // documents, and logs them as warnings.
                StaticHelper.LogException(ex,null,System.Diagnostics.EventLogEntryType.Warning);
            }
        }
        #endregion
    }
}
