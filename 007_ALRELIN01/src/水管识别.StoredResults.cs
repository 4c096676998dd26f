/*
 * Keeps a list of stored pipe recognition results, shows them in listView1 grouped by layer, and
 * writes the user's material and specification choices back into those result objects. UpdateData
 * decompresses and deserializes the list from a dictionary record, and SaveDictionary writes it
 * back under the same type and key. ReadRule and ApplyRule both set rule and interopRule from the
 * same fields; ApplyRule also stamps a height value onto every sprinkler block and then refreshes the
 * view. The double-click handlers collect entity handles from the grids and the results, and pass
 * them to DBFunction.func_Location so the drawing can show them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 水管识别
    /// </summary>
    public partial class 水管识别 : Form, IMessageFilter
    {
        #region 喷淋管识别
        #region 按钮功能

        /// <summary>
        /// Returns 0 for every incoming call, so COM treats it as handled.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// Returns 1 for every pending message, whatever the arguments are.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        /// <summary>
        /// Returns a fixed 1000 for every rejected call. Under the COM message-filter convention, a
        /// value of 100 or more means wait that many milliseconds and then retry.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            return 1000;
        }

        /// <summary>
        /// Assigns the clicked menu item's material to every pipe line in every loaded result, not
        /// just to the selected rows.
        /// </summary>
        private void item1_Click(object sender, EventArgs e)
        {
            // Gathers the lines from all three mark lists (differing, missing and same mark),
            // skipping any list that is null.
            List<CADLocation.WLine> wlines = new List<CADLocation.WLine>();
            foreach (var item in results)
            {
                foreach (var layer in item.Layers)
                {
                    foreach (var indicator in layer.windicators)
                    {
                        foreach (var linecollection in indicator.Lines)
                        {
                            if (linecollection.Value.Lines_DiffMark != null)
                                wlines.AddRange(linecollection.Value.Lines_DiffMark);
                            if (linecollection.Value.Lines_NullMark != null)
                                wlines.AddRange(linecollection.Value.Lines_NullMark);
                            if (linecollection.Value.Lines_SameMark != null)
                                wlines.AddRange(linecollection.Value.Lines_SameMark);
                        }
                    }
                }
            }
            // The menu item must carry a Tag, because its string becomes the TextureID.
            string title = (sender as ToolStripMenuItem).Text, id = (sender as ToolStripMenuItem).Tag.ToString();
            foreach (var item in wlines)
                item.TextureID = id;
            // The ids are written even when the title is empty; only the grid's first column is
            // left unchanged in that case.
            if (!string.IsNullOrEmpty(title))
            {
                foreach (DataGridViewRow row in dgv_WLine.Rows)
                    row.Cells[0].Value = title;
            }
        }

        /// <summary>
        /// Assigns the clicked menu item's head type to every head group in every loaded result,
        /// and shows it, with its id in the cell Tag, in every row of the head grid.
        /// </summary>
        private void item2_Click(object sender, EventArgs e)
        {
            string title = (sender as ToolStripMenuItem).Text, id = (sender as ToolStripMenuItem).Tag.ToString();
            foreach (var item in results)
            {
                foreach (var layer in item.Layers)
                {
                    foreach (var indicator in layer.windicators)
                    {
                        if (indicator.Blocks == null) continue;
                        foreach (var block in indicator.Blocks)
                            block.SpecificationName = title;
                    }
                }
            }
            foreach (DataGridViewRow row in dgv_block.Rows)
            {
                row.Cells["喷头规格"].Value = title;
                row.Cells["喷头规格"].Tag = id;
            }
        }
            #region 选择材质或规格
        /// <summary>
        /// 选择材质或规格
        /// </summary>
        /// <param name="dgv">dataGridView</param>
        /// <param name="columnname">要设置的列名</param>
        /// <param name="id">选择材质或规格的id</param>
        /// <param name="name">选择材质或规格的名称</param>
        private void ChooseTextureOrSpecifications(DataGridView dgv, string columnname, string id, string name)
        {
            // Copies the chosen id and name into the selected rows of one of three grids, then
            // pushes material and specification values into the matching objects in results.
            if (dgv.SelectedCells == null)
            {
                NoticeBox.ShowBox("没有选择数据，不能设置！"); return;
            }
            List<Tuple<object, string, string>> tuplelist = new List<Tuple<object, string, string>>();
            // Several selected cells can share a row, so row indexes are de-duplicated to process
            // each row once.
            List<int> rows = new List<int>();
            foreach (DataGridViewCell cell in dgv.SelectedCells)
                if (!rows.Contains(cell.RowIndex))
                    rows.Add(cell.RowIndex);

            string findtextureindex = string.Empty;
            string findscalaindex = string.Empty;
            // Picks which column holds the material id and which holds the specification, in order
            // of precedence; the grid must contain one of each.
            if (dgv.Columns.Contains("材质名称"))
                findtextureindex = "材质名称";
            else if (dgv.Columns.Contains("喷头名称"))
                findtextureindex = "喷头名称";
            if (dgv.Columns.Contains("喷头规格"))
                findscalaindex = "喷头规格";
            else if (dgv.Columns.Contains("识别管径"))
                findscalaindex = "识别管径";
            else
            {
                if (dgv.Columns.Contains("规格"))
                    findscalaindex = "规格";
            }
            foreach (int row in rows)
            {
                DataGridViewRow rowDGV = dgv.Rows[row];
                // The chosen value is written before the material and specification cells are read
                // back. So when columnname is the material column, the new id is what gets stored:
                // with columnname "材质名称" and id "12", textureid becomes "12".
                rowDGV.Cells[columnname].Tag = id;
                rowDGV.Cells[columnname].Value = name;
                // The row Tag holds what the row was filled from, used to match objects below: the
                // entity handle of a pipe row, the head group of a head row, the fitting of a
                // fitting row; every selected row must have one.
                object tag = dgv.Rows[row].Tag;
                string textureid = string.Empty;
                // The fitting grid has no material column.
                if (findtextureindex != string.Empty && rowDGV.Cells[findtextureindex].Tag != null)
                    textureid = rowDGV.Cells[findtextureindex].Tag.ToString();
                string specificationvalue = string.Empty;
                if (rowDGV.Cells[findscalaindex].Value != null)
                    specificationvalue = rowDGV.Cells[findscalaindex].Value.ToString();
                // Each tuple is (row Tag, material id, specification text), read from the row after
                // the update.
                tuplelist.Add(Tuple.Create(tag, textureid, specificationvalue));
            }
            List<Tuple<Type, object, Tuple<object, string, string>>> updatelist = new List<Tuple<Type, object, Tuple<object, string, string>>>();
            foreach (var result in results)
            {
                foreach (var layer in result.Layers)
                {
                    foreach (var indicator in layer.windicators)
                    {
                        foreach (var model in tuplelist)
                        {
                            if (dgv.Name == "dgv_WLine" && indicator.Lines != null)
                            {
                                foreach (var linecollection in indicator.Lines)
                                {
                                    // Looks up the line by the row's handle inside each line
                                    // collection of the indicator.
                                    CADLocation.WLine line = linecollection.Value.Find(model.Item1 as string);
                                    if (line != null)
                                        updatelist.Add(Tuple.Create(line.GetType(), line as object, model));
                                }
                            }
                            if (dgv.Name == "dgv_block" && indicator.Blocks != null)
                            {
                                // Only the head group the row was filled from is queued.
                                foreach (var block in indicator.Blocks)
                                    if (block == model.Item1)
                                        updatelist.Add(Tuple.Create(block.GetType(), block as object, model));
                            }
                            if (dgv.Name == "dgv_fitting" && indicator.Fits != null)
                            {
                                foreach (var fit in indicator.Fits)
                                {
                                    // Finds the fitting the row was filled from, queues it and
                                    // stops searching this indicator.
                                    if (fit != model.Item1) continue;
                                    updatelist.Add(Tuple.Create(fit.GetType(), fit as object, model));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Applies the queued updates by checking the runtime type recorded with each object.
            // Lines take both the material id and the detected mark, while blocks and fittings take
            // only the specification name.
            foreach (Tuple<Type, object, Tuple<object, string, string>> item in updatelist)
            {
                if (item.Item1 == typeof(CADLocation.WLine))
                {
                    CADLocation.WLine line = item.Item2 as CADLocation.WLine;
                    line.TextureID = item.Item3.Item2;
                    line.DetectedMark = item.Item3.Item3;
                }
                else if (item.Item1 == typeof(CADLocation.WaterBlockCollection))
                {
                    CADLocation.WaterBlockCollection block = item.Item2 as CADLocation.WaterBlockCollection;
                    block.SpecificationName = item.Item3.Item3;
                }
                else if (item.Item1 == typeof(CADLocation.Fitting))
                {
                    CADLocation.Fitting fit = item.Item2 as CADLocation.Fitting;
                    fit.Specific = item.Item3.Item3;
                }
            }
        }
            #endregion
        #region 读取规则

        /// <summary>
        /// 读取规则
        /// </summary>
        public void ReadRule()
        {
            // Loads the serialized rule from the path given by StaticHelper.ExtensionFilePath. A missing file or
            // an object of another type leaves the current rule and interopRule unchanged.
            object obj = SerializableHelp.Read(StaticHelper.ExtensionFilePath(ExtensionEnum.WaterRule));
            if (obj == null || !(obj is CADLocation.WaterRule))
                return;
            rule = obj as CADLocation.WaterRule;
            // interopRule is built from the same fields as rule, as in ApplyRule, so the two stay in
            // step.
            interopRule = new Transfer.WaterRule(rule.heights, rule.firstlevel, rule.secondlevel, rule.thirdlevel, rule.sizechange, rule.lengthchange, rule.selectchange, rule.selectLevel);
        }

        #endregion
        #region 呼叫更新数据
        /// <summary>
        /// 呼叫更新数据
        /// </summary>
        public void UpdateData()
        {
            // Reads the record stored under the same type and key that SaveDictionary writes.
            DictionaryModel model = BllInstance.Dictionarybll.GetModel("喷淋管识别数据", "喷淋管识别数据");
            if (model == null) return;
            if (model.value != null)
            {
                // The stored bytes are compressed, so they must be decompressed before
                // deserialization, which is the reverse of SaveDictionary.
                object obj = SerializableHelp.Read(CADLocation.DataHelp.Decompress(model.value));
                if (obj != null && obj is List<CADLocation.WResult>)
                {
                    List<CADLocation.WResult> list = obj as List<CADLocation.WResult>;
                    results = list;
                    listView1.BeginUpdate();
                    foreach (CADLocation.WResult item in results)
                    {
                        // result keeps the first loaded result and is only set when it is still
                        // null.
                        if (result == null)
                            result = item;
                        foreach (CADLocation.WLayers layer in item.Layers)
                        {
                            ListViewGroup group = new ListViewGroup();
                            // Layer scale is a numeric string. Above 1 it is appended to the group
                            // name, so layer "P1" with scale "2" becomes "P1[2倍]". A value that is
                            // not numeric throws here.
                            if (double.Parse(layer.Scale) > 1)
                                group.Name = layer.LayerName + "[" + layer.Scale + "倍]";
                            else
                                group.Name = layer.LayerName;
                            // Group tags hold layer handles and item tags hold indicator handles,
                            // which later selection code can use to find the matching objects.
                            group.Tag = layer.LayerHandle;
                            group.Header = group.Name;
                            group.HeaderAlignment = HorizontalAlignment.Center;
                            listView1.Groups.Add(group);
                            foreach (CADLocation.WIndicator indicator in layer.windicators)
                            {
                                ListViewItem litem = new ListViewItem();
                                litem.Text = indicator.Name;
                                litem.Tag = indicator.IndicatorHandle;
                                litem.Group = group;

                                listView1.Items.Add(litem);
                            }
                        }
                    }
                    listView1.EndUpdate();
                }
            }
        }

        #endregion
        #region 双击表格事件
        /// <summary>
        /// 单元格双击触发事件(查看水管线所在指示器周边)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Gathers the handles to show for the double-clicked cell and skips header cells,
            // where the row or column index is -1.
            List<string> handles = new List<string>();
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridViewRow row = dgv_WLine.Rows[e.RowIndex];
                // The sprinkler count cell stores its block handles as a List<string> in its Tag,
                // so those handles are located directly.
                if (dgv_WLine.Columns[e.ColumnIndex].HeaderText == "喷头数量")
                {
                    if (row.Cells[dgv_WLine.Columns[e.ColumnIndex].HeaderText].Tag != null)
                    {
                        handles.AddRange(row.Cells[dgv_WLine.Columns[e.ColumnIndex].HeaderText].Tag as List<string>);
                    }
                }
                else
                {
                    // Needs a selected node at level 1 or deeper; its text is used below as the
                    // key into the indicator's line collections.
                    if (selectnode != null && selectnode.Level >= 1 && row.Tag != null && results != null)
                    {
                        string indhandle = selectnode.Text;
                        CADLocation.WIndicator indicator = null;
                        if (row.Cells[6].Tag != null && row.Cells[5].Tag != null)
                        {
                            // The row's indicator and layer cells carry the indicator handle and
                            // the drawing handle, which are used to find the result and then the
                            // indicator across its layers.
                            string windhandle = row.Cells["Line_Windicator"].Tag.ToString();
                            string dochandle = row.Cells["Line_Layer"].Tag.ToString();
                            var result = results.Find(p => p.DwgHandle == dochandle);
                            if (result != null)
                            {
                                foreach (var layer in result.Layers)
                                {
                                    indicator = layer.windicators.Find(p => p.IndicatorHandle == windhandle);
                                    if (indicator != null)
                                        break;
                                }
                            }
                        }
                        if (indicator != null)
                        {
                            if (indicator.Lines.ContainsKey(indhandle))
                            {
                                CADLocation.LinesCollection lines = indicator.Lines[indhandle];
                                string linehandle = row.Tag.ToString();
                                CADLocation.WLine line= lines.Find(linehandle);
                                if (line != null)
                                {
                                    handles.Add(line.Handle);
                                    string colname = dgv_WLine.Columns[e.ColumnIndex].HeaderText;
                                    // Besides the line itself, the identified size column adds its
                                    // detected mark entity and the marked size column adds its
                                    // spec mark entity, when they are present.
                                    switch (colname)
                                    {
                                        case "材质名称":
                                            break;
                                        case "识别管径":
                                            if(!string.IsNullOrEmpty(line.DetectedMarkHandle))
                                                handles.Add(line.DetectedMarkHandle);
                                            break;
                                        case "标注管径":
                                            if(!string.IsNullOrEmpty(line.SpeMarkHandle))
                                                handles.Add(line.SpeMarkHandle);
                                            break;
                                        case "节点ID":
                                            break;
                                        case "长度":
                                            break;
                                        case "喷头数量":
                                            handles.Clear();
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Nothing is located when no handle was collected.
            if (handles.Count > 0)
                DBFunction.func_Location(handles);
        }
        #endregion
        #region 保存识别数据到数据库
        /// <summary>
        /// 保存识别数据到数据库
        /// </summary>
        private void SaveDictionary()
        {
            // Serializes and compresses results into the same record type and key that UpdateData
            // reads.
            DictionaryModel model = new DictionaryModel();
            model.type = "喷淋管识别数据";
            model.key = "喷淋管识别数据";
            {
                model.value = CADLocation.DataHelp.Compress(SerializableHelp.Save(results));
                BllInstance.Dictionarybll.Save(model);
            }
        }
        #endregion
        #region 获取规则高度
        /// <summary>
        /// Returns the value of the first heights entry whose key is not above height, so the order
        /// of rule.heights decides the match. With entries 3→0.5 then 2→0.4, a height of 2.5 gives
        /// "0.4". When no rule is given, or the matched key is not above zero (which is also what
        /// an empty match gives), "0.3" is returned.
        /// </summary>
        public string GetHeight(CADLocation.WaterRule rule, double height)
        {
            string value = "0.3";
            if (rule != null)
            {
                var maxmodel = rule.heights.FirstOrDefault(p => p.Key <= height);
                double max = maxmodel.Key;
                if (!(max > 0))
                    return value;
                value = maxmodel.Value.ToString();
            }
            return value;
        }
        #endregion
        #region 规则窗口OK触发事件
        /// <summary>
        /// 规则窗口OK触发事件
        /// </summary>
        /// <param name="obj"></param>
        private void ApplyRule(CADLocation.WaterRule obj)
        {
            // Handles the OK of the rule window: it replaces the rule, rebuilds interopRule and
            // recomputes block lengths.
            rule = obj;
            interopRule = new Transfer.WaterRule(this.rule.heights, rule.firstlevel, rule.secondlevel, rule.thirdlevel, rule.sizechange, rule.lengthchange, rule.selectchange, rule.selectLevel);
            if (results != null)
            {
                foreach (CADLocation.WResult result in results)
                {
                    foreach (CADLocation.WLayers layer in result.Layers)
                    {
                        // Computed once per layer from its Height string, which must parse as a
                        // number, and then written to every block in that layer.
                        string Send = GetHeight(rule, double.Parse(layer.Height));

                        foreach (CADLocation.WIndicator indicator in layer.windicators)
                        {
                            if (indicator.Blocks != null)
                            {
                                foreach (CADLocation.WaterBlockCollection block in indicator.Blocks)
                                {
                                    block.Length = Send;
                                }
                            }
                        }
                    }
                }
            }
            // Called with null sender and arguments to refresh the displayed data, so that handler
            // must not rely on them.
            listView1_SelectedIndexChanged(null, null);
        }
        #endregion
        #region 表格数据双击事件
        private void dataGridView3_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int rowindex = e.RowIndex;
            // The loop body always ends in break, so it runs at most once and acts as a guard that
            // skips the header row.
            while (rowindex > -1)
            {
                if (dataGridView3.Rows[rowindex].Tag != null)
                {
                    // The row Tag holds an entity handle; blank handles are ignored and a
                    // non-blank one is located on its own.
                    string text = dataGridView3.Rows[rowindex].Tag.ToString().Trim();
                    if (string.IsNullOrEmpty(text)) break;
                    List<string> list = new List<string>();
                    list.Add(text);
                    DBFunction.func_Location(list);
                }
                break;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
