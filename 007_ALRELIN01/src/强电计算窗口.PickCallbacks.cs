/*
 * Takes what the user picked in the drawing and applies it to the form's shared state: the current
 * tree node `thisnode`, the box tree and the `dgv_data` grid, whose DataSource is a DataTable with
 * a "model" column. A picked box name becomes a new `ElectricalBasicModel`. That model is appended
 * to the stored dictionary keyed by system ID and then section name, saved, and shown as a new
 * tree node. Picked circuit labels are written into the grid from the selected cell down, followed
 * by rows of summed values from `GetSum`. A picked start point is serialized into the selected
 * box's model.
 */
using AutoCAD;
using CADLocation;
using Jalrelio;
using Jalrelio.Windows.Messaging;
using MouseKeyboardActivityMonitor.WinApi;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.Caching;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// Delegate types that match the object-argument handlers, so a handler can be passed to
        /// BeginInvoke and run on the form's thread.
        /// </summary>
        private delegate void GetEleBoxDelegate(object obj);
        private delegate void GetLoopNameDelegate(object obj);
        private delegate void GetTextDelegate_Dgv(object obj);
        private delegate void GetTextDelegate_Txt(object obj);

        public void GetStartPointMethod(object obj)
        {
            // Anything other than a `SearchObject` is ignored; so is a pick made while the current
            // node carries no `ElectricalBasicModel`.
            var mess = obj as SearchObject;
            if (mess != null)
            {
                var model = thisnode.Tag as ElectricalBasicModel;
                if (model != null)
                {
                    btn_SetStartEnt.BackColor = Color_Exitst;
                    // The picked object is stored on the model in its serialized form, not as the
                    // live object.
                    model.startpoint = StaticHelper.OASetObject(mess);
                    thisnode.ImageKey = "file2.png";
                    // Afterwards only the second cell of the first row is selected and the grid
                    // has focus.
                    dgv_data.ClearSelection();
                    if (dgv_data.Rows.Count > 0 && dgv_data.ColumnCount > 0)
                    {
                        dgv_data.Rows[0].Cells[1].Selected = true;
                    }
                    dgv_data.Focus();
                }
            }
        }
        private void GetEleBoxName(object obj)
        {
            // BeginInvoke queues the handler on the form's thread and returns at once, so the
            // caller does not wait for the tree or database update.
            GetEleBoxDelegate de = GetEleBoxNameMethod;
            this.BeginInvoke(de, new object[] { obj });
        }
        private void GetEleBoxNameMethod(object obj)
        {
            if (obj == null) return;
            List<string> mess = obj as List<string>;
            if (mess == null) return;
            // The command key is set before the try block, so it is set even when the name turns
            // out empty or a duplicate.
            SetCADCommandkey(enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX);
            try
            {
                if (mess != null && mess.Count > 0)
                {
                    if (string.IsNullOrEmpty(mess.FirstOrDefault())) return;
                    // "系统图" is removed before "系统"; in the other order "AL1系统图" would become
                    // "AL1图" instead of "AL1".
                    string name = mess.FirstOrDefault().Replace("系统图", string.Empty).Replace("系统", string.Empty);
                    #region 判断是否存在相同名字配电箱
                    TreeNode loadDistributionNode = null;
                    // The new box goes under the current node if that node is itself a "系统图分部"
                    // section, otherwise under the current node's parent.
                    if (thisnode.Tag.ToString() == "系统图分部") loadDistributionNode = thisnode;
                    else loadDistributionNode = thisnode.Parent;
                    foreach (TreeNode node in loadDistributionNode.Nodes)
                    {
                        if (node.Text == name)
                        {
                            var result = NoticeBox.ShowBox("提示", "已存在相同名称的配电箱，是否继续添加？", MessageBoxButtons.YesNo);
                            // On Yes the search stops and the duplicate name is added anyway; on
                            // No nothing is changed or saved.
                            if (result == DialogResult.Yes) break;
                            else return;
                        }
                    }
                    #endregion
                    #region 判断是否获取到系统数据
                    string id = (com_System.SelectedItem as SystemModel).ID;
                    DictionaryModel dictionarymodel = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                    Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> jsonDic = StaticHelper.OAGetObject(dictionarymodel.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                    // These NullReferenceExceptions are thrown on purpose and land in the catch
                    // below, which only queues them through `OAEnqueue`, so nothing is added.
                    if (jsonDic == null || !jsonDic.ContainsKey(id)) throw new NullReferenceException("没有获取到系统，不能读取配电箱！");
                    if (!jsonDic[id].ContainsKey(loadDistributionNode.Text)) throw new NullReferenceException("没有获取到系统图分布数据，不能读取配电箱！");
                    #endregion   
                    ElectricalBasicModel model = new ElectricalBasicModel();
                    model.ID = Guid.NewGuid().ToString();
                    model.name = name;
                    model.Multiple = "1";
                    #region 计算图层内对象数量
                    int orderID = 1;
                    // Counts every stored box across all systems and sections, starting from 1.
                    // With 3 existing boxes the loop ends at 4, and the pre-increment below gives
                    // `orderID` 5.
                    foreach (var dicdata in jsonDic)
                    {
                        foreach (var dicnode in dicdata.Value)
                        {
                            foreach (var box in dicnode.Value) orderID++;
                        }
                    }
                    model.orderID = ++orderID;
                    #endregion
                    // Empty or blank height and reserve boxes fall back to "3" and "1.5".
                    model.layerHeight = string.IsNullOrEmpty(tx_Height.Text.Trim()) ? "3" : tx_Height.Text.Trim();                    
                    model.Retain = string.IsNullOrEmpty(tx_PreData.Text.Trim()) ? "1.5" : tx_PreData.Text.Trim();
                    jsonDic[id][loadDistributionNode.Text].Add(model);
                    // The whole dictionary is serialized back into the record and saved before the
                    // tree node exists, so a save exception leaves the tree unchanged.
                    dictionarymodel.value = StaticHelper.OASetObject(jsonDic);
                    BllInstance.Dictionarybll.Save(dictionarymodel);
                    TreeNode treenode = new TreeNode();
                    treenode.Name = string.Format("node_{0}", model.ID);
                    treenode.Text = name;
                    treenode.Tag = model;
                    loadDistributionNode.Nodes.Add(treenode);
                    treenode.ContextMenuStrip = contextMenuStrip_配电箱;
                    treenode.Checked = true;
                    thisnode = treenode;
                    this.tree_EleBox.SelectedNode = treenode;
                    tree_EleBox.ExpandAll();
                    // Calls the click handler directly, with `false` as sender, so the new box's
                    // data loads as if the user had clicked it.
                    this.tree_EleBox_NodeMouseClick(false, new TreeNodeMouseClickEventArgs(thisnode, MouseButtons.Left, 1, 0, 0));
                    // The red Save button marks unsaved changes in the grid.
                    bt_Save.BackColor = Color.Red;
                }
            }
            catch (Exception ex)
            {
                ex.OAEnqueue();
            }
        }
        /// <summary>
        /// 获取回路编号
        /// </summary>
        /// <param name="obj"></param>
        private void GetLoopName(object obj)
        {
            GetLoopNameDelegate de = GetLoopNameMethod;
            this.BeginInvoke(de, new object[] { obj });
        }
        private void GetLoopNameMethod(object obj)
        {
            List<string> mess = obj as List<string>;
            // The do/while(false) only allows an early `break` out of the block; the body runs
            // once.
            do
            {
                if (mess == null || mess.Count <= 0) break;
                if (dgv_data.SelectedCells.Count == 0) break;
                int CelllRowIndex = dgv_data.SelectedCells[0].RowIndex;
                int columnindex = dgv_data.SelectedCells[0].ColumnIndex;
                var model = thisnode.Tag as ElectricalBasicModel;
                var pat = @"\d+(\.\d+)?";
                var reg = new Regex(pat);
                var tbl = dgv_data.DataSource as DataTable;
                int indexs = -1;
                if (CelllRowIndex > -1)
                {
                    // Labels are written one per row, starting at the selected row. For example,
                    // selected row 2 with three labels fills rows 2, 3 and 4.
                    for (int i = 0; i < mess.Count; i++)
                    {
                        indexs = CelllRowIndex + i;
                        DataRow row = indexs < tbl.Rows.Count ? tbl.Rows[indexs] : null;
                        // In column 1 each label gets a freshly inserted row at that index,
                        // pushing existing rows down. In any other column the existing rows are
                        // overwritten.
                        if (columnindex == 1 || row == null)
                        {
                            row = tbl.NewRow();
                            tbl.Rows.InsertAt(row, indexs);
                        }
                        row[columnindex] = mess[i];
                        // `MatchCableHead` receives the row together with its one-based position.
                        if (columnindex == 1) MatchCableHead(row, indexs + 1, true);
                        // Each written row is linked to the current box through `TextureID` and
                        // gets a new ID and an `orderID` equal to its table index.
                        if (row["model"] == null || row["model"] == DBNull.Value)
                        {
                            row["model"] = new ElectricalModel { 
                                TextureID = model.ID,
                                ID=Guid.NewGuid().ToString(),
                                orderID = CelllRowIndex + i
                            };
                        }
                    }
                }
                if (columnindex == 1)
                {
                    dgv_data.ClearSelection();
                    dgv_data.Rows[CelllRowIndex].Cells[3].Selected = true;
                    dgv_data.CurrentCell = dgv_data.Rows[CelllRowIndex].Cells[3];
                    // The search box is filled with the circuit text of the first written row,
                    // converted by `OAConvertToDBC` and trimmed.
                    tx_Search.Text = dgv_data.Rows[CelllRowIndex].Cells["回路"].Value == null ? "" : dgv_data.Rows[CelllRowIndex].Cells["回路"].Value.ToString().OAConvertToDBC().Trim();
                }
                #region 添加数值
                try
                {
                    // `GetSum` works on all picked labels with the number pattern. Each result is
                    // written, in order of its first element, into the rows after the last label:
                    // the first element into column 1 and the second into column 4.
                    var sums = GetSum(mess.ToArray(), reg);
                    foreach (var sum in sums.OrderBy((predicate) => predicate[0]))
                    {
                        // `indexs` continues from the last label row, so with labels in rows 2–4
                        // the first sum goes to row 5. If nothing was selected it stays -1 and the
                        // sums start at row 0.
                        indexs++;
                        DataRow row = null;
                        // New rows are appended when the sums run past the end of the table.
                        if (indexs >= tbl.Rows.Count) { row = tbl.NewRow(); tbl.Rows.Add(row); }
                        if (row == null) row = tbl.Rows[indexs];
                        row[1] = sum[0];
                        row[4] = sum[1];
                        if (row["model"] == null || row["model"] == DBNull.Value)
                        {
                            row["model"] = new ElectricalModel
                            {
                                TextureID = model.ID,
                                ID = Guid.NewGuid().ToString(),
                                orderID = indexs
                            };
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while summing is shown as a message box; the labels already
                    // written stay in place.
                    StaticHelper.OAMsgBox(ex.Message);
                }
                DataRow lastrow = tbl.Rows[tbl.Rows.Count - 1];
                // A blank row is appended when the last row holds a model, so the table keeps a
                // trailing empty row.
                if (!string.IsNullOrEmpty(lastrow["model"].ToString())) tbl.Rows.Add();
                #endregion
                // The cursor moves to the load column of the first written row when the grid has
                // one, otherwise to the formula column.
                if (dgv_data.Columns.Contains("末端负荷"))
                {
                    dgv_data.Rows[CelllRowIndex].Cells["末端负荷"].Selected = true;
                    dgv_data.CurrentCell = dgv_data.Rows[CelllRowIndex].Cells["末端负荷"];
                }
                else
                {
                    dgv_data.Rows[CelllRowIndex].Cells["计算式"].Selected = true;
                    dgv_data.CurrentCell = dgv_data.Rows[CelllRowIndex].Cells["计算式"];
                }
            } while (false);
        }

        /// <summary>
        /// Private holder for a name and three integer scale values. All four are set by the
        /// constructor; `Scale_Inner` is kept in `scaleInner`.
        /// </summary>
        private class CableHead
        {
            private int scaleInner;

            public string Name { get; set; }

            public int Scale_Basic { get; set; }

            public int Scale_Loop { get; set; }

            public int Scale_Inner
            {
                get { return scaleInner; }
                set { scaleInner = value; }
            }

            public CableHead(string name, int scale_basic, int scale_loop, int scale_inner)
            {
                Name = name;
                Scale_Basic = scale_basic;
                Scale_Loop = scale_loop;
                Scale_Inner = scale_inner;
            }
        }
    }
}
