/*
 * Takes detection results of drawing layers and branch-pipe markers, fills in default materials
 * and specifications, and shows them as list-view groups (one per layer) with one item per marker.
 * Measured pipe segments are added under the marker selected in the list and the diameter mark
 * selected in the tree, and each segment also gets a row in the dgv_WLine grid. Supplementary
 * detections are numbered, then merged into the stored result with the same Guid. The entry points
 * called from outside (MeasureWaterLength, Append) marshal onto the form's UI thread with
 * BeginInvoke, and the shared results list is only changed there or in GetFitting.
 */
using CADLocation;
using Jalrelio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using static System.Windows.Forms.LinkLabel;

namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        #region 测量水管长度
        #region 批量标注管径
        /// <summary>
        /// 批量标注管径的过程
        /// </summary>
        /// <param name="obj">编辑内容的描述对象</param>
        private void MeasureWaterLengthMethod(object obj)
        {
            // Runs on the UI thread through MeasureWaterLength. It quietly ignores anything other
            // than a finished DBResult that has at least two handles.
            if (obj == null) return;
            DBResult argu = obj as DBResult;
            if (argu == null) return;
            if (argu.state != DBResultState.已完成 ||
             argu.Handles == null || argu.Handles.Count < 2) return;
            // Creates the list on first use so the loops below can run. With an empty list nothing
            // is added.
            if (results == null) results = new List<WResult>();
            // selectitem and selectnode are the current list and tree selections. Without a list
            // selection the measurement has no place to go.
            if (selectitem == null) return;
            ListViewItem selectitem1 = selectitem;
            ListViewGroup group = selectitem1.Group;
            // The group Tag holds a layer handle and the item Tag holds a marker handle, both set
            // in Detected. They are matched against the stored results below.
            if (selectitem1.Tag == null || group.Tag == null) return;
            string Grouphandle = group.Tag.ToString();
            string Indicatorhandle = selectitem1.Tag.ToString();
            foreach (WResult result in results)
            {
                List<WLayers> layers = result.Layers;
                foreach (var layer in layers)
                {
                    // Layers are matched by handle here, while Detected merges layers by name and
                    // scale.
                    if (layer.LayerHandle != Grouphandle) continue;
                    foreach (var indicator in layer.windicators)
                    {
                        if (indicator.IndicatorHandle != Indicatorhandle) continue;
                        if (selectnode == null) continue;
                        TreeNode node = selectnode;
                        var key = node.Text;
                        // The selected tree node's text must be a key of the marker's Lines
                        // dictionary. Otherwise the measurement is dropped for that marker.
                        if (!indicator.Lines.ContainsKey(key)) continue;
                        //添加子线条
                        var linecollection = indicator.Lines[key];
                        if (linecollection.Lines_SameMark == null)
                            linecollection.Lines_SameMark = new List<WLine>();
                        // Handles[0] is used as the line and Handles[1] as the diameter mark. Both
                        // ends get the literal "null" because a measured segment has no connection
                        // endpoints.
                        WLine newline = new WLine();
                        // double.Parse throws if Result is not a number in the current culture.
                        newline.Length = double.Parse(argu.Result);
                        newline.Handle = argu.Handles[0];
                        newline.TextureID = defaultlineID;
                        newline.DetectedMark = key;
                        newline.DetectedMarkHandle = argu.Handles[1];
                        newline.StartGuid = "null";
                        newline.EndGuid = "null";
                        linecollection.Lines_SameMark.Add(newline);

                        // The material name is looked up from the default line ID so that the grid
                        // shows a name rather than an ID.
                        string texturename = string.Empty;
                        if (!string.IsNullOrEmpty(newline.TextureID))
                            texturename = alltexturelist.FirstOrDefault(
      predicate => predicate.ID == newline.TextureID).name;
                        //添加列表条目
                        var index = dgv_WLine.Rows.Add(new object[7]
                            {
        texturename,
       newline.DetectedMark,
       newline.SpeMark,
       newline.Length.ToString("0.###"),
       0,
      "",
      ""
                            });
                        // measurecolor marks the two diameter cells of manually measured rows.
                        dgv_WLine.Rows[index].Cells["识别管径"]
     .Style.BackColor = this.measurecolor;
                        dgv_WLine.Rows[index].Cells["标注管径"]
.Style.BackColor = this.measurecolor;
                        dgv_WLine.Rows[index].Cells["喷头数量"].Tag = null;
                        // Cell 5 carries the marker handle, cell 6 the document tag and the row
                        // Tag the line handle, so later code can trace a row back to its source.
                        dgv_WLine.Rows[index].Cells[5].Tag = indicator.IndicatorHandle;
                        dgv_WLine.Rows[index].Cells[6].Tag = argu.DocTag;
                        dgv_WLine.Rows[index].Tag = newline.Handle;
                        dgv_WLine.FirstDisplayedScrollingRowIndex = index;
                        // Stops at the first matching marker in this layer. The outer loops still
                        // continue over the other layers and results.
                        break;
                    }
                }
            }
        }

        #endregion

        private delegate void MeasureWaterLengthDelegate(object obj);

        /// <summary>
        /// BeginInvoke queues the work on the UI thread and returns at once. This lets a caller on
        /// another thread hand over results without touching controls directly.
        /// </summary>
        private void MeasureWaterLength(object obj)
        {
            MeasureWaterLengthDelegate mla2 = MeasureWaterLengthMethod;
            this.BeginInvoke(mla2, new object[] { obj });
        }
        #endregion

        #region 检测水管长度
        /// <summary>
        /// 图层和支管的检测过程
        /// </summary>
        /// <param name="obj">检测结果</param>
        public void Detected(object obj)
        {
            // Ignores anything that is not a WResult.
            if (obj == null) return;
            if (!(obj is WResult)) return;
            WResult argu = obj as WResult;
            if (argu == null)
            {
                return;
            }
            foreach (var layer in argu.Layers)
            {
                List<WIndicator> wIndicators = layer.windicators;
                foreach (var windicator in wIndicators)
                {
                    #region 水管流程
                    foreach (var block in windicator.Blocks)
                    {
                        // Every block first gets this default material name. It is replaced below
                        // if the block has no texture ID and the 喷淋 table is used.
                        block.texturename = "喷头末端";

                        if (string.IsNullOrEmpty(block.SpecificationName))
                        {
                            // A missing specification name takes the entry with the lowest orderID
                            // among the specifications of the default block material.
                            block.SpecificationName = allspecificationlist.OrderBy(
                                predicate => predicate.orderID)
                                .FirstOrDefault(predicate => predicate.TextureID == this.defaultblockID).name;
                        }
                        if (string.IsNullOrEmpty(block.textureid))
                        {
                            // Uses the first row of the 喷淋 table as the default material, so that
                            // table must have at least one row. Column 0 is the ID and column 1
                            // the name.
                            DataRow row = ds.Tables["喷淋"].Rows[0];
                            block.textureid = row[0].ToString();
                            block.texturename = row[1].ToString();
                        }
                        if (string.IsNullOrEmpty(block.specificationid))
                        {
                            DataRow row = ds.Tables["喷淋"].Rows[0];
                            // Looks for the row of that same material whose column 2 is "DN25" and
                            // takes its column 3 as the specification ID. If no such row exists,
                            // the specification stays empty.
                            var item = ds.Tables["喷淋"].AsEnumerable()
                                .FirstOrDefault(predicate =>
                                    predicate[0].ToString() == row[0].ToString() &&
                                    predicate[2].ToString() == "DN25");
                            if (item != null)
                            {
                                block.specificationname = "DN25";
                                block.specificationid = item[3].ToString();
                            }
                        }
                    }
                    //将默认的ID和名称更改
                    foreach (var em in windicator.Lines)
                    {
                        // Every pipe segment in all three mark groups is reset to the default line
                        // material, even one that already had a material.
                        foreach (var em2 in em.Value.Lines_DiffMark)
                            em2.TextureID = defaultlineID;
                        foreach (var em2 in em.Value.Lines_NullMark)
                            em2.TextureID = defaultlineID;
                        foreach (var em2 in em.Value.Lines_SameMark)
                            em2.TextureID = defaultlineID;
                    }
                    #endregion
                }
            }
            if (results == null) results = new List<WResult>();
            //判断添加的文件是否已经添加
            WResult wresult = results.Find(predicate => predicate.Guid == argu.Guid);
            if (wresult == null)
            {
                results.Add(argu);
                // result tracks the most recently added new result. It is not updated on a merge.
                result = argu;
                //将图层添加到列表中
                if (argu != null && argu.Layers != null)
                {
                    // BeginUpdate and EndUpdate stop the list from redrawing for each added group
                    // and item.
                    listView1.BeginUpdate();
                    foreach (WLayers layer in argu.Layers)
                    {
                        ListViewGroup group = new ListViewGroup();
                        // A scale above 1 is shown in the header: layer "P" with Scale "2" becomes
                        // "P[2倍]". Scale must parse as a number, or double.Parse throws.
                        if (double.Parse(layer.Scale) > 1) group.Name =
         layer.LayerName + $"[{layer.Scale}倍]";
                        else group.Name = layer.LayerName;
                        // This handle is what MeasureWaterLengthMethod compares against
                        // LayerHandle.
                        group.Tag = layer.LayerHandle;
                        group.Header = group.Name;
                        group.HeaderAlignment = HorizontalAlignment.Center;
                        listView1.Groups.Add(group);
                        foreach (WIndicator wIndic in layer.windicators)
                        {
                            ListViewItem listitem = new ListViewItem()
                            {
                                Text = wIndic.Name,
                                Tag = wIndic.IndicatorHandle,
                                Group = group,
                            };
                            listView1.Items.Add(listitem);
                        }
                    }
                    listView1.EndUpdate();
                }
            }
            else
            {
                List<WLayers> layers = argu.Layers;
                foreach (WLayers item in layers)
                {
                    //寻找已保存的图层
                    var needBlock = wresult.Layers.Find(predicate =>
                        predicate.LayerName == item.LayerName &&
                        predicate.Scale == item.Scale);
                    if (needBlock != null)
                    {
                        ListViewGroup group = null;
                        // Finds the existing list group by the stored layer's handle. If none
                        // matches, group stays null and new items are added without a group.
                        foreach (ListViewGroup em in listView1.Groups)
                        {
                            if (em.Tag.ToString() == needBlock.LayerHandle)
                            {
                                group = em;
                                break;
                            }
                        }
                        foreach (var windicator in item.windicators)
                        {
                            var find = needBlock.windicators.Find(predicate => predicate.Name == windicator.Name);
                            // A marker with an existing name replaces the stored one in the data
                            // only. The list keeps its existing item, and no duplicate entry is
                            // made.
                            if (find != null)
                            {
                                needBlock.windicators.Remove(find);
                                needBlock.windicators.Add(windicator);
                            }
                            else
                            {
                                needBlock.windicators.Add(windicator);
                                ListViewItem listitem = new ListViewItem()
                                {
                                    Text = windicator.Name,
                                    Tag = windicator.IndicatorHandle,
                                    Group = group,
                                };
                                listView1.Items.Add(listitem);
                            }
                        }
                    }
                    else
                    {
                        //添加图层
                        wresult.Layers.Add(item);
                        ListViewGroup group = new ListViewGroup();
                        if (double.Parse(item.Scale) > 1) group.Name =
         item.LayerName + $"[{item.Scale}倍]";
                        else group.Name = item.LayerName;
                        group.Tag = item.LayerHandle;
                        group.Header = group.Name;
                        group.HeaderAlignment = HorizontalAlignment.Center;
                        listView1.Groups.Add(group);
                        foreach (var windicator in item.windicators)
                        {
                            ListViewItem listitem = new ListViewItem()
                            {
                                Text = windicator.Name,
                                Tag = windicator.IndicatorHandle,
                                Group = group,
                            };
                            listView1.Items.Add(listitem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole results list with the one passed in. Anything held before is dropped
        /// from further lookups.
        /// </summary>
        public void GetFitting(object obj)
        {
            if (obj == null) return;
            if (!(obj is List<WResult>)) return;
            results = obj as
List<WResult>;
        }
        /// <summary>
        /// 添加支管命令的响应过程:在结果检测的过程.
        /// </summary>
        /// <param name="obj">支管标记或检测结果</param>
        public void AppendMethod(object obj)
        {
            // A single marker is placed into every layer of every stored result, and any marker
            // with the same name is removed first. The same object ends up shared by all those
            // layers.
            if (obj != null && obj is WIndicator && results != null)
            {
                var win = obj as WIndicator;
                if (win == null) return;
                foreach (var result in results)
                {
                    foreach (var layer in result.Layers)
                    {
                        //删除相同的标注信息
                        var find = layer.windicators.Find(predicate => predicate.Name == win.Name);
                        if (find != null)
                        {
                            layer.windicators.Remove(find);
                        }
                        layer.windicators.Add(win);
                    }
                }
            }
            else if (obj != null && obj is WResult)
            {
                var result = obj as WResult;
                if (result != null && results != null)
                {
                    WResult result1 = null;
                    // Finds the stored result with the same Guid, which is the one the
                    // supplementary detection will be merged into.
                    foreach (var t in results)
                    {
                        if (t.Guid == result.Guid)
                        {
                            result1 = t;
                            break;
                        }
                    }

                    //得到初始的编写支管数
                    int lastNumber = 0;
                    if (result1 != null)
                    {
                        if (result1.Layers != null)
                        {
                            foreach (var layer in result1.Layers)
                            {
                                foreach (var indicator in layer.windicators)
                                {
                                    if (indicator.Name.Contains("补充识别"))
                                    {
                                        var replace = indicator.Name.Replace("补充识别", "").Trim();
                                        // Only names whose remainder after removing "补充识别" parses
                                        // as an integer count. "补充识别 3" gives 3.
                                        if (int.TryParse(replace, out var content))
                                        {
                                            lastNumber = Math.Max(lastNumber, content);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (var layer in result.Layers)
                    {
                        foreach (var indicator in layer.windicators)
                        {
                            // Each incoming marker gets the next number appended to its name. With
                            // lastNumber at 3, a name X becomes X4 and the next X5. Numbering only
                            // happens when results already exists.
                            indicator.Name += ++lastNumber;
                        }
                    }
                }
                // Hands the renamed result to Detected, which applies the defaults and adds it or
                // merges it into the list.
                Detected(obj);
            }
        }
        #endregion

        private delegate void AppendDelegate(object obj);

        /// <summary>
        /// Like MeasureWaterLength, this queues AppendMethod on the UI thread so callers on other
        /// threads never touch the controls.
        /// </summary>
        public void Append(object obj)
        {
            AppendDelegate a = new AppendDelegate(AppendMethod);
            this.BeginInvoke(a, new object[] { obj });
        }
    }
}
