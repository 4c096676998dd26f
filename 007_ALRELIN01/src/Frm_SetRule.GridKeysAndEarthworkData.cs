/*
 * Gives rule grids spreadsheet-style clear, copy and paste, and turns the shared rule tree and
 * rule grid into data for calculation. The key handler works on the selected cells of whichever
 * DataGridView raised the event, and uses column ReadOnly flags to decide what may change. The
 * readers find their controls by name anywhere below the panel and return null unless exactly one
 * match exists. The two tree readers collect what GetAllSelectedKeys returns under the 挖土方 or 管道防腐
 * branch. The two grid readers group the bound rule rows by system and then by project name,
 * collecting the excavation or the backfill amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        //就是类中不同类型的规则主界面控件同名命名方式需保持相同

        //文字剪贴板
        //a)Ctrl+C
        //b)Ctrl+X
        //c)Ctrl+V
        //d)Delete
        //e)Back
        #region DataGridViewConfig
        private void dgv_KeyDown(object sender,KeyEventArgs e)
        {
            // Each branch reads the grid from sender, so one handler can serve several grids; keys
            // other than Back, Delete, C and V are left alone.
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                {//清除选中单元格内容(只读单元格除外)
                    var dgv = sender as DataGridView;
                    if (dgv.SelectedCells != null)
                    {
                        // A cell counts as read-only only through its column's ReadOnly flag;
                        // per-cell ReadOnly settings are not consulted here or in paste.
                        List<int> readonlycolumnindexs = new List<int>();
                        foreach (DataGridViewColumn column in dgv.Columns)
                        {//查询只读列
                            if (column.ReadOnly)
                            {
                                readonlycolumnindexs.Add(column.Index);
                            }
                        }

                        List<int[]> notreadonlycellindexs = new List<int[]>();
                        foreach (DataGridViewCell cell in dgv.SelectedCells)
                        {//查询非只读单元格
                            if (!readonlycolumnindexs.Contains(cell.ColumnIndex))
                            {
                                notreadonlycellindexs.Add(new int[] { cell.RowIndex,cell.ColumnIndex });
                            }
                        }
                        foreach (var indexs in notreadonlycellindexs)
                        {//批量删除
                            // Cleared cells get DBNull.Value, which copy later writes out as an
                            // empty field.
                            dgv.Rows[indexs[0]].Cells[indexs[1]].Value = DBNull.Value;
                        }
                    }
                }
                break;
                case Keys.C:
                {
                    if (e.Control)
                    {
                        var dgv = sender as DataGridView;
                        if (dgv.SelectedCells == null || dgv.SelectedCells.Count == 0)break;//无选中单元格退出
                        List<int> allrowindexs = new List<int>();
                        List<int> allcolumnindexs = new List<int>();
                        //获得选中区域
                        foreach (DataGridViewCell cell in dgv.SelectedCells)
                        {
                            if (!allrowindexs.Contains(cell.RowIndex))allrowindexs.Add(cell.RowIndex);
                            if (!allcolumnindexs.Contains(cell.ColumnIndex))allcolumnindexs.Add(cell.ColumnIndex);
                        }
                        // Copy covers the bounding rectangle of the selection. For example, cells
                        // (2,1) and (4,3) give rows 4-2+1=3 and columns 3-1+1=3, so the result is
                        // a 3x3 block whose unselected positions stay empty.
                        int rows = allrowindexs.Max()-allrowindexs.Min()+1;
                        int columns = allcolumnindexs.Max()-allcolumnindexs.Min()+1;
                        if (rows==0||columns==0)break;
                        //生成容器
                        var dt = new DataTable();
                        for (int j = 0;j<columns;j++)
                        {//列
                            dt.Columns.Add("Columns"+j);
                        }
                        for (int j = 0;j<rows;j++)
                        {//行
                            dt.Rows.Add(dt.NewRow());
                        }

                        //存储视图内可见单元格至容器(忽略掉和区域外的单元格)
                        foreach (DataGridViewCell cell in dgv.SelectedCells)
                        {
                            // Hidden columns still take a slot in the rectangle, so they come out
                            // as empty fields and the other columns keep their positions.
                            if (!dgv.Columns[cell.ColumnIndex].Visible)continue;
                            // Offsets from the minimum row and column place each value; in the
                            // example above, cell (4,3) lands at table row 2, column 2.
                            dt.Rows[cell.RowIndex-allrowindexs.Min()][cell.ColumnIndex-allcolumnindexs.Min()] = cell.Value;
                        }
                        var sb = new StringBuilder();
                        foreach (DataRow row in dt.Rows)
                        {
                            var items = new List<string>();
                            for (int j = 0;j<dt.Columns.Count;j++)
                            {
                                items.Add(row[j]==null||row[j]==DBNull.Value?string.Empty:row[j].ToString());
                            }
                            // Fields are tab-separated and every row, including the last, ends
                            // with a line break, which is the layout paste splits on.
                            sb.Append(string.Join("\t",items));
                            sb.AppendLine();
                        }
                        StaticHelper.SetTextToClipboard(sb,true);
                        // Marking the event handled keeps the grid's built-in Ctrl+C handling from
                        // running after this one.
                        e.Handled = true;
                    }
                }
                break;
                case Keys.V:
                {
                    if (e.Control)
                    {
                        var dgv = sender as DataGridView;
                        if (dgv.SelectedCells == null) break;//无选中单元格退出
                        //检查文字剪贴板包含\n个数,决定将按几个单元格进行切分(就1个单元格则直接复制上去,这也满足了Excel的情况)
                        var text = Clipboard.GetText();
                        // Text with at most one newline and no tab is treated as a single value.
                        // Excel's one-cell copy "5\r\n" has one newline and no tab, and Trim
                        // reduces it to "5", which goes into every selected editable cell.
                        if (text.Count(predicate => predicate == '\n') <= 1 && text.Count(predicate => predicate == '\t') == 0)
                        {//就1个单元格则直接复制上去
                            foreach (DataGridViewCell cell in dgv.SelectedCells)
                            {
                                if (dgv.Columns[cell.ColumnIndex].ReadOnly)continue;
                                cell.Value=text.Trim();
                            }
                        }
                        else
                        {
                            //获得选中区域左上角单元格所在行列
                            int rowmin = int.MaxValue,columnmin = int.MaxValue;
                            // With an empty selection, rowmin stays int.MaxValue, so the row loop
                            // below exits at once and nothing is pasted.
                            foreach (DataGridViewCell cell in dgv.SelectedCells)
                            {
                                if (cell.RowIndex<rowmin)rowmin = cell.RowIndex;
                                if (cell.ColumnIndex<columnmin)columnmin = cell.ColumnIndex;
                            }

                            //存储剪贴板文字
                            int j = rowmin;
                            // A block paste starts at the selection's top-left cell whatever the
                            // selection size. For example, "1\t2\r\n3\t4\r\n" pasted at (0,1)
                            // fills (0,1)=1, (0,2)=2, (1,1)=3 and (1,2)=4; the empty piece after
                            // the last newline writes nothing.
                            foreach (var rowstring in text.Split('\n'))
                            {//按行确定
                                // Rows and columns that fall beyond the grid are dropped; no rows
                                // are added.
                                if (j>=dgv.Rows.Count)break;
                                int k = columnmin;
                                foreach (var columnstring in rowstring.Split('\t'))
                                {//按列确定
                                    if (k>=dgv.Columns.Count)break;
                                    // A read-only column still uses up its field because k
                                    // advances regardless, so later fields keep their columns.
                                    // Hidden columns are not skipped here, unlike in copy.
                                    if (!dgv.Columns[k].ReadOnly)
                                    {
                                        // Blank or whitespace fields leave the existing value in
                                        // place instead of clearing it; Trim also removes the \r
                                        // left when CRLF text is split on \n.
                                        if (!string.IsNullOrEmpty(columnstring.Trim()))
                                        {
                                            dgv.Rows[j].Cells[k].Value = columnstring.Trim();
                                        }
                                    }
                                    k++;
                                }
                                j++;
                            }
                        }
                        // Handled is set for every Ctrl+V that passes the null check, whether or
                        // not any cell changed.
                        e.Handled = true;
                    }
                }
                break;
            }
        }
        #endregion

        /// <summary>
        /// Returns null unless exactly one control with this name exists anywhere below the panel.
        /// Otherwise it gathers what GetAllSelectedKeys returns for each child of the 挖土方 branch
        /// and casts each item to string[], so items of another type become null entries.
        /// </summary>
        private List<string[]> GetPracticeAndRules_挖土方()
        {
            var QFind = Controls.Find("treeview_给排水-挖土方And回填土方And管道防腐",true);
            if (QFind.Length == 1)
            {
                var current = QFind.FirstOrDefault() as TreeView;
                var result = new List<string[]>();
                var objs = new List<object>();

                {
                    // The branch is looked up by node key, so the tree must hold a root node keyed
                    // 挖土方.
                    var treenodes = current.Nodes["挖土方"].Nodes;
                    foreach (TreeNode childnode in treenodes)
                    {
                        objs.AddRange(GetAllSelectedKeys(childnode));//得到节点及子节点集合
                    }
                }

                foreach (var t in objs)
                {
                    var value = t as string[];
                    result.Add(value);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Builds one entry per non-empty systemid, in order of first appearance in the bound list.
        /// Each entry holds one (项目名称, 挖方量 values, multiple) tuple per project name. Returns null
        /// when the grid is missing, duplicated, or not bound to a non-empty
        /// List&lt;RuleModel土方And回填And管道防腐&gt;.
        /// </summary>
        private List<Tuple<string,List<Tuple<string,List<string>,double>>>> GetData_挖土方()
        {
            var QFind = Controls.Find("dgv_给排水-挖土方And回填土方And管道防腐",true);
            if (QFind.Length == 1)
            {
                var current = QFind.FirstOrDefault() as DataGridView;
                var models = current.DataSource as List<RuleModel土方And回填And管道防腐>;
                if (models == null || models.Count == 0) return null;

                var result = new List<Tuple<string,List<Tuple<string,List<string>,double>>>>();
                foreach (var groupbysystemid in models.GroupBy(predicate => predicate.systemid))
                {
                    // Rows without a systemid belong to no system and are dropped.
                    if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                    int groupbysystemid_index = 0;
                    // GroupBy yields each key once, so this lookup finds nothing and a new entry
                    // is added for every group, with groupbysystemid_index pointing at it.
                    var value = result.FirstOrDefault(predicate => predicate.Item1==groupbysystemid.Key);//匹配或新增
                    if (value==null)
                    {
                        value = Tuple.Create(groupbysystemid.Key,new List<Tuple<string,List<string>,double>>());
                        result.Add(value);
                        groupbysystemid_index = result.IndexOf(value);
                    }
                    foreach (var model in groupbysystemid)
                    {
                        var rulelist = value.Item2;
                        var systemgroup = result[groupbysystemid_index];
                        
                        var dic = rulelist.FirstOrDefault(predicate => predicate.Item1==model.项目名称);//按规则项目名称分组
                        if (dic==null)
                        {
                            // multiple is taken from the first row with a given project name;
                            // later rows with that name only add amounts. For example, rows
                            // (S1,A,"2",m1), (S1,A,"3",m2) and (S1,B,"5",m3) give S1 →
                            // [(A,["2","3"],m1),(B,["5"],m3)].
                            dic = Tuple.Create(model.项目名称,new List<string>(),model.multiple);
                            rulelist.Add(dic);
                        }
                        dic.Item2.Add(model.挖方量);
                        // The new tuple reuses the same key and the same rulelist, so the stored
                        // entry holds exactly what the lines above built.
                        result[groupbysystemid_index] = Tuple.Create(systemgroup.Item1, rulelist);
                    }
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// Uses the same lookup and grouping as GetData_挖土方 over the same grid and rows, but
        /// collects 回填方量 instead of 挖方量, so both results share systems, project names and
        /// multiples.
        /// </summary>
        private List<Tuple<string,List<Tuple<string,List<string>,double>>>> GetData_回填土方()
        {
            var QFind = Controls.Find("dgv_给排水-挖土方And回填土方And管道防腐",true);
            if (QFind.Length == 1)
            {
                var current = QFind.FirstOrDefault() as DataGridView;
                var models = current.DataSource as List<RuleModel土方And回填And管道防腐>;
                if (models == null || models.Count == 0) return null;

                var result = new List<Tuple<string,List<Tuple<string,List<string>,double>>>>();
                foreach (var groupbysystemid in models.GroupBy(predicate => predicate.systemid))
                {
                    if (string.IsNullOrEmpty(groupbysystemid.Key)) continue;
                    int groupbysystemid_index = 0;
                    var value = result.FirstOrDefault(predicate => predicate.Item1==groupbysystemid.Key);//匹配或新增
                    if (value==null)
                    {
                        value = Tuple.Create(groupbysystemid.Key,new List<Tuple<string,List<string>,double>>());
                        result.Add(value);
                        groupbysystemid_index = result.IndexOf(value);
                    }
                    foreach (var model in groupbysystemid)
                    {
                        var rulelist = value.Item2;
                        var systemgroup = result[groupbysystemid_index];

                        var dic = rulelist.FirstOrDefault(predicate => predicate.Item1==model.项目名称);//按规则项目名称分组
                        if (dic==null)
                        {
                            dic = Tuple.Create(model.项目名称,new List<string>(),model.multiple);
                            rulelist.Add(dic);
                        }
                        dic.Item2.Add(model.回填方量);
                        result[groupbysystemid_index]=Tuple.Create(systemgroup.Item1, rulelist);
                    }
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// Mirrors GetPracticeAndRules_挖土方 on the same tree, reading the children of the node keyed
        /// 管道防腐 instead; that root node must exist.
        /// </summary>
        private List<string[]> GetPracticeAndRules_管道防腐()
        {
            var QFind = Controls.Find("treeview_给排水-挖土方And回填土方And管道防腐",true);
            if (QFind.Length == 1)
            {
                var current = QFind.FirstOrDefault() as TreeView;
                var result = new List<string[]>();
                var objs = new List<object>();

                {
                    var treenodes = current.Nodes["管道防腐"].Nodes;
                    foreach (TreeNode childnode in treenodes)
                    {
                        objs.AddRange(GetAllSelectedKeys(childnode));//得到节点及子节点集合
                    }
                }

                foreach (var t in objs)
                {
                    var value = t as string[];
                    result.Add(value);
                }
                return result;
            }
            return null;
        }
    }
}
