/*
 * Reacts to requests from the quantity-takeoff window, such as a layer change, a copied system, a
 * toolbox measurement, a texture move or addition, a locate request, formula replacement and
 * cable-head splitting, by updating the state behind the form. Most methods share a few pieces:
 * the texture tree, whose selected node (thisnode) decides what dgv_data shows; the in-memory
 * tables keyed by basic model; weakCurrentBasicList; and the BllInstance data layer. Methods that
 * edit the current system without saving paint bt_Save red as an unsaved marker. toolsAction and
 * the cable-head split work on the first selected grid cell's row, so a cell must be selected
 * first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Jalrelio.Windows.Messaging;
using CADLocation;
using System.Text.RegularExpressions;
namespace ALRELIN._0._1
{
    public partial class 弱电智能化计算窗口 : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// 电气设备材质修改事件
        /// </summary>
        /// <param name="obj">电气设备计算参数</param>
        private void electricBasicAction(ElectricalBasicModel obj)
        {
            //当前节点
            var model = thisnode.Tag as WeakCurrentBasicModel;
            // Only layer slots 4 to 6 are copied, and they also go into pipeLayer at positions 0
            // to 2, so slot 5 lands in pipeLayer[1].
            for (int i = 4; i < 7; i++)
            {
                model.layers[i] = obj.layers[i];
                pipeLayer[i-4] = obj.layers[i];
            }
            // The entry is replaced by removing it and adding it, which moves it to the end of the
            // list. If no entry has this ID, nothing is removed and the model is still added.
            weakCurrentBasicList.Remove(weakCurrentBasicList.FirstOrDefault(db => db.ID == model.ID));
            weakCurrentBasicList.Add(model);
            // KeyValuePair is a struct, so when no table matches, FirstOrDefault returns a pair
            // whose Key is null, and the null check below catches that.
            var table = tables.FirstOrDefault(db => db.Key.ID == model.ID);
            var keymodel = table.Key;
            if (keymodel != null)
            {
                table = new KeyValuePair<WeakCurrentBasicModel, DataTable>(model, table.Value);
                tables.Remove(keymodel);
                tables[model] = table.Value;
            }
            bt_Save.BackColor = System.Drawing.Color.Red;
        }
        /// <summary>
        /// 复制系统
        /// </summary>
        /// <param name="type">复制系统类型</param>
        /// <param name="systemmodel">复制的系统参数</param>
        private void CopyAction(string type, SystemModel systemmodel)
        {
            // When the copied system's ID is already in the combo box, the rebinding below is
            // skipped and that system is only reselected.
            var models = com_System.DataSource as SystemModel[];
            var data = models.ToList();
            var model = data.FirstOrDefault(db => db.ID == systemmodel.ID);
            var name = com_System.SelectedText;
            if (model == null)
            {
                // The handler is detached so that clearing and rebinding the data source does not
                // fire selection changes halfway through.
                com_System.SelectedIndexChanged -= new System.EventHandler(this.com_System_SelectedIndexChanged);
                com_System.DataSource = null;
                model = systemmodel;
                data.Add(model);
                com_System.DataSource = data.ToArray();
                com_System.DisplayMember = "name";
                com_System.ValueMember = "ID";
                com_System.SelectedText = name;
                com_System.SelectedIndexChanged += new System.EventHandler(this.com_System_SelectedIndexChanged);
                // The new system is announced only when it was newly added, tagged "AddSystem",
                // together with instancePath.
                messenger.Send(new Message<object[]>(new object[] { instancePath, model }), "AddSystem");
            }
            com_System_SelectedIndexChanged(null, null);
            if (com_System.Items.Count > 0)
            {
                // The copied system, whether newly added or already present, is selected.
                com_System.SelectedItem = model;
            }
        }
        /// <summary>
        /// 工具箱量取功能
        /// </summary>
        /// <param name="text">量取的值</param>
        /// <param name="_dbresultlist">量取的图元</param>
        private void toolsAction(string text, List<DBResult> _dbresultlist)
        {
            var obj = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value;
            var obj2 = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value;
            // The formula is split on '+' and checked for an exact term match. For example,
            // "3+12.5" with text "12.5" asks before adding, but "312.5" does not.
            if (obj2.ToString().Split('+').Contains(text.Trim()))
            {
                var dr = NoticeBox.ShowBox(null, string.Format("计算式中存在“{0}”,是否继续追加？", text), MessageBoxButtons.YesNo, null);
                if (dr == DialogResult.No)
                    return;
            }
            var model = obj as WeakCurrentModel;
            if (model == null)
            {
                model = new WeakCurrentModel();
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["model"].Value = model;
            }

            // The location holds a serialized three-item array, and only item 2, a dictionary from
            // source name to picked drawing items, is changed here. Any other items are kept as
            // they were.
            var array = new object[3];//序列化后的场景对象
            var dic = new Dictionary<string, List<DBResult>>();//工具箱量取值包含的图元ID

            if (model.location != null)//location为空的话不反序列化
            {
                array = StaticHelper.DeserializeObject(model.location) as object[];
                dic = array[2] as Dictionary<string, List<DBResult>>;
                if (dic == null) dic = new Dictionary<string, List<DBResult>>();
            }
            if (!dic.ContainsKey("工具箱量取"))
            {
                dic.Add("工具箱量取", new List<DBResult>());
            }
            // New results are added to earlier ones, so repeated measurements keep adding to the
            // same "工具箱量取" list.
            dic["工具箱量取"].AddRange(_dbresultlist);
            array[2] = dic;
            model.location = StaticHelper.SerializeObject(array);
            if (dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value != null && !string.IsNullOrEmpty(dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString().Trim()))
            {
                var cell = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"];
                // Stray '+' signs are trimmed from both sides before joining. For example, "12.5+"
                // joined with "+4" becomes "12.5+4" rather than "12.5++4".
                cell.Value = dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value.ToString().Trim('+')
                    + "+" + text.Trim('+');//之后加“+”

            }
            else
            {
                dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex].Cells["计算式"].Value = text.Trim('+');
            }
        }
        /// <summary>
        /// 材质迁移
        /// </summary>
        /// <param name="oldtexturemodel">当前材质</param>
        /// <param name="newtexturemodel">被迁移到的材质</param>
        private void TransferTextureAction(TextureModel oldtexturemodel, TextureModel newtexturemodel)
        {
            // A texture can be moved only when the current system has no automatic records under
            // it. Both the basic and the data records are then repointed to the new texture ID.
            var systemid = (com_System.SelectedItem as SystemModel).ID;
            var weakcurrentModelList = BllInstance.Weakcurrentbll.GetList(systemid, OprationType.AutoMatic);
            weakcurrentModelList = weakcurrentModelList.Where(db => db.TextureID == oldtexturemodel.ID).ToList();//获取数据中的系统中某一材质下所有的设备信息
            //判断某一材质下是否有设备信息
            if (weakcurrentModelList.Count <= 0)
            {
                //将系统中某一材质下的材质id更新为被迁移到的材质id
                BllInstance.Weakcurrentbasicbll.UpdateTexture(systemid, oldtexturemodel.ID, newtexturemodel.ID);
                //更新数据
                BllInstance.Weakcurrentbll.UpdateTexture(systemid, oldtexturemodel.ID, newtexturemodel.ID);
                //查询在内存中是否存在，存在则删除
                var table = tables.Keys.FirstOrDefault(db => db.TextureID == oldtexturemodel.ID);
                if (table != null)
                {
                    // The cached table for the old texture is dropped, which lets the grid be
                    // cleared.
                    tables.Remove(table);
                }
                //清空工程量表
                dgv_data.DataSource = null;
                //降低原形的显示级别
                var np = tree_Texture.Nodes.Find(string.Format("node_{0}", oldtexturemodel.ID), true);
                // TreeNodeCollection.Find returns an empty array rather than null when nothing
                // matches, so the Count check is the one that matters.
                if (np != null && np.Count() > 0)//在tree_Texture控件的节点集合查找key与字符串匹配的节点
                    np.FirstOrDefault().ImageKey = "file1.png";
                //增大父级的显示级别
                var nf = tree_Texture.Nodes.Find(string.Format("node_{0}", newtexturemodel.ID), true);
                if (nf != null && nf.Count() > 0)
                    nf.FirstOrDefault().ImageKey = "file2.png";
            }
            else
                NoticeBox.ShowBox(string.Format("材质\"{0}\"下有数据，不能迁移", oldtexturemodel.name), null);
        }
        /// <summary>
        /// 材质添加修改逻辑
        /// </summary>
        /// <param name="model"></param>
        private void AddAndUpdateTextureAction(TextureModel model)
        {
            // A blank or whitespace-only name does nothing.
            if (string.IsNullOrEmpty(model.name.Trim()))
                return;
            var texture = BllInstance.Texturebll.GetModel(model.systemName,model.textureType, model.name);//根据名称查询
            //没有查到新增材质
            if (texture == null)
            {
                texture = StaticHelper.CloneObject(model);
                // The new texture's order comes from the "弱电智能化" textures. At
                // least one must exist, because Max throws on an empty sequence. For example,
                // orderIDs 1, 3 and 7 give 8.
                var textures = BllInstance.Texturebll.GetSet("弱电智能化");
                if (textures == null) throw new NullReferenceException("没有材质");
                //设置初始的值
                texture.ID = Guid.NewGuid().ToString();
                texture.orderID = textures.Max(predicate => predicate.orderID) + 1;
                texture.typeorderid = textures.FirstOrDefault().typeorderid;
                BllInstance.Texturebll.Save(texture);
            }
            // If a child node of this texture type already carries the texture's ID, the method
            // stops before the node is built and before the common-texture setting is updated.
            var typeNode = tree_Texture.Nodes[model.textureType];//材质树的顶级节点
            foreach (TreeNode node in typeNode.Nodes)//遍历材质树下的所有子节点
            {
                var tag = node.Tag as WeakCurrentBasicModel;
                if (tag != null && tag.TextureID == texture.ID)//识别出来的ID已存在
                {
                    return;
                }
            }
            var newNode = new TreeNode();
            SetContextMenu(typeNode, texture, newNode, null);
            // The "CommonTextureWeakCurrent" setting is a comma-joined list of texture IDs. The ID
            // is added only if it is missing, so repeated calls do not duplicate it. For example,
            // "a,b" plus c is saved as "a,b,c".
            var commontexts = BllInstance.Configbll.GetValue("CommonTextureWeakCurrent").Split(',').ToList();//当前字段值（常用材质的字段 字段类型为 材质id用“,”拼接起来的字符串）
            if (!commontexts.Contains(texture.ID) && !string.IsNullOrEmpty(texture.ID))//常用字段不存在识别出来的材质ID
                commontexts.Add(texture.ID);
            BllInstance.Configbll.Save("CommonTextureWeakCurrent", string.Join(",", commontexts), "常用材质");
        }
        /// <summary>
        /// 定位工程里面某个图元对象和规格
        /// </summary>
        /// <param name="textureid">材质id</param>
        /// <param name="specificationname">规格id</param>
        private void ToLocationAction(string textureid, string specificationname)
        {
            var nds = tree_Texture.Nodes.Find(string.Format("node_{0}", textureid), true);//在tree_Texture控件的节点集合查找key与字符串匹配的节点
            if (nds == null || nds.Length == 0) return;
            var nd = nds.FirstOrDefault();//得到匹配的节点
            // If the node is already selected, the method returns before the row search, so no
            // specification row is selected.
            if (tree_Texture.SelectedNode == nd) return;
            if (nd.Parent != null)//如果有父节点
            {
                tree_Texture.CollapseAll();//折叠所有的树节点
                nd.Parent.ExpandAll();//所有由该节点扩展的树节点都会扩展
            }
            tree_Texture.SelectedNode = nd;//用匹配的节点替换所选择的节点
            this.thisnode = nd;
            thisParentNode = null;
            // The tree's Return-key handler is called directly, with thisnode and thisParentNode
            // set just above, to load the node's table before the rows are searched.
            tree_Texture_KeyDown(tree_Texture, new KeyEventArgs(Keys.Return));//拉取
            if (!dgv_data.Columns.Contains("规格")) return;
            foreach (DataGridViewRow row in dgv_data.Rows)
            {
                if (row.Cells["规格"].Value != null)
                {
                    // Only the first row whose specification text matches exactly is selected.
                    if (row.Cells["规格"].Value.ToString() == specificationname)//匹配图元的规格
                    {
                        dgv_data.ClearSelection();//清空dgv_data当前所有的选中行或单元格
                        row.Selected = true;//设置dgv_data当前行选中
                        dgv_data.CurrentCell = row.Cells[0];//设置dgv_data当前单元格
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 替换
        /// </summary>
        /// <param name="list"></param>
        private void ReplaceAction(List<List<object>> list)
        {
            var tb = dgv_data.DataSource as DataTable;
            foreach (var dlist in list)
            {
                // Each entry is read by position: item 1 is the texture ID, item 2 the order ID
                // and item 3 the new formula. Item 0 is not used.
                var texture_id = dlist[1].ToString();//材质id
                var orderid = dlist[2].ToString();//序列id(如果没有序列id的话是“匹配项”材质)
                var formula = dlist[3].ToString();//计算式
                foreach (DataRow item in tb.Rows)//dgv_data（工程量表）所有行数
                {
                    var o = item["model"];
                    // An empty DataRow cell holds DBNull rather than null, so the 'as' cast on the
                    // next line is what skips empty model cells.
                    if (o == null) continue;
                    var model = o as ElectricalModel;
                    if (model == null) continue;
                    if (model.TextureID == texture_id && model.OrderID == orderid)
                    {
                        // Both the shown formula and the model's ExtCalc are set so that they
                        // agree. Only the first matching row is changed for each entry.
                        item["计算式"] = formula;
                        model.ExtCalc = formula;
                        break;
                    }
                }
            }
        }
        private void 电缆头重新计算ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgv_data.SelectedCells.Count == 0)
                return;
            var rowindex = dgv_data.SelectedCells[0].RowIndex;
            var texts = new List<string>();
            for (int i = 0; i < dgv_data.RowCount; i++)
            {
                // Every non-blank value in column 1 of the grid is collected, not only the
                // selected row, and passed to GetSum along with a pattern for integers or decimals
                // such as "12" or "3.5".
                if (dgv_data.Rows[i].Cells[1].Value != null && !string.IsNullOrEmpty(dgv_data.Rows[i].Cells[1].Value.ToString().Trim()))
                    texts.Add(dgv_data.Rows[i].Cells[1].Value.ToString());
            }
            var pattern = @"\d+(\.\d+)?";
            var rgx = new Regex(pattern);
            var strs = GetSum(texts.ToArray(), rgx);
            var tbdata = dgv_data.DataSource as DataTable;
            if (tbdata == null) return;
            for (int i = 0; i < strs.Count; i++)
            {
                // One blank row is inserted per result at the selected position. For example, with
                // row 5 selected and two results, new rows take positions 5 and 6 and the old row
                // 5 moves to 7. The grid row index is used as a DataTable position, so this
                // assumes the grid shows rows in table order.
                tbdata.Rows.InsertAt(tbdata.NewRow(), rowindex + i);
            }
            foreach (var item in strs.OrderBy(predicate => predicate[0]))
            {
                // Results are written in order of their first element. The first element fills 名称
                // and the last fills 计算式.
                tbdata.Rows[rowindex]["名称"] = item.FirstOrDefault();
                tbdata.Rows[rowindex]["计算式"] = item.LastOrDefault();
                rowindex++;
            }
            bt_Save.BackColor = System.Drawing.Color.Red;
        }

        private void button7_Click(object sender, EventArgs e)
        {
            // Only one "回路识别设置" window is kept. An open one is focused instead of creating a
            // second.
            var forms = Application.OpenForms;
            foreach (var item in forms)
            {
                var form = item as Form;
                if (form.Name == "回路识别设置")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 回路识别设置();
            frm.TopMost = true;
            frm.Show();
        }
        /// <summary>
        /// 将编辑值改为保存值
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        public void EditToSaveValue(int rowIndex, int columnIndex)
        {
            if (dgv_data.SelectedCells.Count > 0)
            {
                // The end-edit handler is run for the given cell as if the user had finished
                // editing it. BeginEdit(false) then reopens the current cell without selecting its
                // text. Nothing happens when no cell is selected.
                dgv_data_CellEndEdit(dgv_data, new DataGridViewCellEventArgs(columnIndex, rowIndex));
                dgv_data.BeginEdit(false);
            }
        }

        private void 弱电智能化计算窗口_Activated(object sender, EventArgs e)
        {
            // The form is handed to BasicCADFunc.SetForm each time the window is activated.
            BasicCADFunc.SetForm(this);
        }
    }
}
