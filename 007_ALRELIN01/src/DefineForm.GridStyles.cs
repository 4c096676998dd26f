/*
 * Keeps a system tree, a formula grid and several summary grids in step and styled. Renaming the
 * selected tree node also rewrites the CalcTableName cell of the first formula row whose tag
 * contains that node's tag. The loader methods fill the texturelist and list fields from the
 * business-layer instances. SetCss styles the formula and subsystem grids by row type and
 * calculation errors, and styles every other grid from name-keyed dictionaries, with the
 * reconciliation grid coloured per row by its SummaryModel. matchCode turns one item into a
 * WindModel holding a catalogue code and a count expression.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms; 

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        private void UpdateSystem(string newSystemName)
        {

            TreeNode selectedNode = treeView1.SelectedNode;
            // Only nodes with a non-empty Tag are renamed, because the tag is what links a node to
            // its formula row; a node without a tag leaves both the tree and the grid unchanged.
            if (selectedNode.Tag != null && !string.IsNullOrEmpty(selectedNode.Tag.ToString()))
            {
                // 修改节点的名称
                selectedNode.Name = newSystemName;
                selectedNode.Text = newSystemName;

                int frontrowindex = -1;
                foreach (DataGridViewRow row in dgv_计算式表.Rows)
                {
                    if (row.Cells["CalcTableName"].Tag != null && !string.IsNullOrEmpty(row.Cells["CalcTableName"].Tag.ToString()))
                    {
                        string tagstr = row.Cells["CalcTableName"].Tag.ToString();
                        string nodestr = selectedNode.Tag.ToString();
                        // Matching is by substring: the first row whose CalcTableName tag contains
                        // the node's tag anywhere wins, and the scan stops there, so at most one
                        // row is renamed.
                        int index = tagstr.IndexOf(nodestr);
                        if (index > -1)
                        {
                            frontrowindex = row.Index;
                            break;
                        }
                    }
                }
                // -1 means no row matched, so the node keeps its new name while the grid stays as
                // it was.
                if (frontrowindex != -1)
                    dgv_计算式表.Rows[frontrowindex].Cells["CalcTableName"].Value = newSystemName;
            }
        }

        /// <summary>
        /// 得到数据源对照表材质
        /// </summary>
        public void GetTextureList()
        {
            var bll = BllInstance.Texturebll;
            // The result replaces texturelist outright, whatever it held before.
            texturelist = bll.GetSet(null);
        }


        public void GetList(string id = null)
        {
            var bll = BllInstance.Waterbll;
            List<WaterModel.WaterViewModel> viewlist = bll.GetView(id);
            // A null view leaves the previous list in place, while an empty view replaces it with
            // an empty array.
            if (viewlist!= null )
            {
                this.list = viewlist.ToArray(); 
            }
        }


        /// <summary>
        /// 主要的DataGridView样式绘制（可用于所有DataGridView）
        /// </summary>
        /// <param name="dgvs"></param>
        private void SetCss(params DataGridView[] dgvs)
        {
            for (int i = 0; i < dgvs.Length; i++)
            {
                DataGridView dgv = (dgvs[i]);
                // These two grids share one column layout and are styled by the Type object stored
                // in each row's hidden type column; every other grid is styled from the
                // dictionaries in the else branch.
                if (dgv.Name=="dgv_计算式表"|| dgv.Name == "dgv_分系统明细表")
                {
                    if (dgv.ColumnCount == 0) continue;
                    dgv.Columns["编码"].Width = 100;
                    dgv.Columns["项"].Width = 35;
                    dgv.Columns["名称"].Width = 175;
                    dgv.Columns["部位"].Width = 100;
                    dgv.Columns["代号"].Width = 100;
                    dgv.Columns["计算式"].Width = 275;
                    dgv.Columns["结果"].Width = 55;
                    dgv.Columns["单位"].Width = 35;
                    dgv.Columns["展示信息"].Width = 100;
                    dgv.Columns["type"].Visible = false;
                    dgv.Columns["model"].Visible = false;
                    DataTable source = dgv.DataSource as DataTable;

                    // Grid rows are found through their DataTable row index, so each grid row must
                    // sit at the same position as its source row.
                    var rows = source.AsEnumerable().Where(predicate =>
                          predicate["结果"] != null && predicate["结果"].ToString() == "计算错误！"
                     ).Select(row => row);
                    
                    foreach (var row in rows)
                    {
                        dgv.Rows[source.Rows.IndexOf(row)].Cells["名称"].Style.BackColor = Color.Red;
                    }
                    // The colour rules run in order, and later rules overwrite earlier ones on the
                    // same cell. The error rule sets only the background, so a failed row keeps
                    // its type's text colour on a red background.
                    rows = source.AsEnumerable().Where(predicate => predicate["type"] == typeof(ProjectModel)).Select(row => row);
                    foreach (var row in rows)
                    {
                        dgv.Rows[source.Rows.IndexOf(row)].Cells["名称"].Style.ForeColor = Color.Black;
                    }
                    rows = source.AsEnumerable().Where(predicate => predicate["type"] == typeof(SystemModel)).Select(row => row);
                    foreach (var row in rows)
                    {
                        DataGridViewCellStyle style = dgv.Rows[source.Rows.IndexOf(row)].Cells["名称"].Style;
                        System.Drawing.Font font = new Font("宋体", 12, FontStyle.Bold);
                        style.Font = font;
                        dgv.Rows[source.Rows.IndexOf(row)].Cells["名称"].Style.ForeColor = Color.Red;
                    }


                    // This catch-all covers any other non-blank type. It also matches
                    // List<TextureModel> rows, which turn green here and then grey in the next
                    // rule.
                    rows = source.AsEnumerable().Where(predicate => predicate["type"] != typeof(ProjectModel) && predicate["type"] != typeof(SystemModel) && predicate["type"] != null && !string.IsNullOrEmpty(predicate["type"].ToString().Trim())).Select(row => row);
                    foreach (var row in rows)
                    {
                        dgv.Rows[source.Rows.IndexOf(row)].Cells["名称"].Style.ForeColor = Color.Green;
                    }

                    rows = source.AsEnumerable().Where(predicate => !string.IsNullOrEmpty(predicate["type"].ToString().Trim()) && predicate["type"] == typeof(List<TextureModel>)).Select(row => row);
                    foreach (var row in rows)
                    {
                        dgv.Rows[source.Rows.IndexOf(row)].Cells["名称"].Style.ForeColor = Color.Gray;
                        dgv.Rows[source.Rows.IndexOf(row)].DefaultCellStyle.Font = new Font("新宋体", 13, FontStyle.Bold);
                    }
                }
                else
                {
                    // A listed grid shows exactly the columns in its list, and every column that
                    // is not named is hidden.
                    if (showcolumnnameDics.ContainsKey(dgv.Name))
                    {
                        List<string> showList = showcolumnnameDics[dgv.Name];

                        foreach (DataGridViewColumn column in dgv.Columns)
                        {
                            column.Visible = showList.Contains(column.Name);
                        }
                    }

                    // Every column is reset here: listed columns become read-only and all others
                    // become editable, overriding any earlier ReadOnly setting.
                    if (prohibitionofmodificationnameDics.ContainsKey(dgv.Name))
                    {
                        List<string> showList = prohibitionofmodificationnameDics[dgv.Name];

                        foreach (DataGridViewColumn column in dgv.Columns)
                        {
                            column.ReadOnly = showList.Contains(column.Name);
                        }
                    }

                    foreach (DataGridViewColumn column in dgv.Columns)
                    {
                        // Header renames are keyed by column name alone, so one entry renames that
                        // column in every grid passed through this branch.
                        if (updatecolumnnameDics.ContainsKey(column.Name))
                        {
                            column.HeaderText = updatecolumnnameDics[column.Name];
                        }
                    }

                    foreach (DataGridViewRow row in dgv.Rows)
                    {
                        // Every grid in this branch needs a datatype column. SystemModel rows get
                        // a large red bold font, and all other rows, including blank ones, get
                        // small green text.
                        object obj = row.Cells["datatype"].Value;
                        if (obj != null && obj.ToString() == "SystemModel")
                        {
                            row.DefaultCellStyle.ForeColor = Color.Red;
                            row.DefaultCellStyle.Font = new Font("新宋体", 13, FontStyle.Bold);
                        }
                        else
                        {
                            row.DefaultCellStyle.ForeColor = Color.Green;
                            row.DefaultCellStyle.Font = new Font("新宋体", 9);
                        }

                    }

                    
                    if (dgv.Name ==this.dgv_对账分析表.Name)
                    {
                        // The index in the bound list is used as the grid row index. System rows
                        // and rows with no reconciliation quantity are skipped and keep the green
                        // styling set above.
                        var list = dgv.DataSource as BindingList<SummaryModel>; 
                        foreach (SummaryModel model in list)
                        {
                            if( model.datatype == "SystemModel" || string.IsNullOrEmpty(model.reconciliationothersquantity))
                            {    
                                continue;
                            }
                            else
                            {
                                // The row background comes from CalcReconciliations. The
                                // confirmation cell is recoloured only when
                                // IsReconciliationConfirmations returns a colour; otherwise it
                                // shows the row colour.
                                Color? color =  model.CalcReconciliations();
                                int rowindex = list.IndexOf(model);
                                dgv.Rows[rowindex].DefaultCellStyle.BackColor =  color.Value;
                                color = model.IsReconciliationConfirmations();
                                if ( color !=null  )
                                    dgv.Rows[rowindex].Cells["confirmationsquantity"].Style.BackColor = color.Value;
                            }
                        }
                    }
                }

                // Turning off sorting keeps grid row positions matching the source indexes used by
                // the lookups above.
                foreach (DataGridViewColumn column in dgv.Columns)
                {
                    dgv.Columns[column.Name].SortMode = DataGridViewColumnSortMode.NotSortable;
                }

                if (columnheaderbackcolorDics.ContainsKey(dgv.Name))
                {
                    foreach (var item in columnheaderbackcolorDics[dgv.Name])
                    {
                        // A header BackColor is only drawn once visual styles are off. Columns
                        // named in the dictionary but absent from this grid are skipped.
                        dgv.EnableHeadersVisualStyles = false;
                        if (dgv.Columns.Contains(item.Key))
                            dgv.Columns[item.Key].HeaderCell.Style = new DataGridViewCellStyle() { BackColor = item.Value };
                    }
                }
            }

        }

        private void matchCode(SystemModel model, WaterModel.WaterViewModel summodel, ref List<WindModel> list)
        {
            bool b = false;
            string caclstr = summodel.ExtCalc;
            // GetCalc evaluates the item's formula text to the result string da.
            string da = Calculator.Calculator.GetCalc(caclstr, ref b);
   

            // The code comes from the first row of the current quotatype table whose formula text
            // equals ExtCalc exactly. When no row matches, or the matched code is blank, the code
            // is an empty string.
            var targetdr = StaticHelper.CommunalTabledics[quotatype].Alltable.AsEnumerable().FirstOrDefault(dr =>
            {
                return dr["计算式"].ToString() == summodel.ExtCalc;
            });
            // The new entry is appended to the caller's list. Its count stays an expression rather
            // than a number: a result of 12.5 with no multiple gives "12.5*1", and the same result
            // with multiple 3 gives "12.5*3".
            list.Add(new WindModel()
            {
                code = targetdr != null && targetdr["编码"] !=null && !string.IsNullOrEmpty(targetdr["编码"].ToString().Trim()) ? targetdr["编码"].ToString() : "",
                name = summodel.ExtName,
                count=string.Format("{0}*{1}", da, string.IsNullOrEmpty(summodel.multiple)?"1":summodel.multiple)
            });
        }

    }
}
