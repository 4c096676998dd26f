/*
 * Keeps the formula rows typed into the calculation grid for each system and project in memory,
 * and puts them back when a component is reopened. RecordLastSpecifications copies specification
 * and formula pairs from the grid into ReserveSpecificationDics. ReadSpecification later appends
 * either those saved pairs or catalog specifications from specificationslist as new rows of a
 * DataView. AddThisTable parks the grid's DataView in tables, and ChangeButton reloads the
 * multiplier and allWaterList, merges the parked rows and changes tree icons.
 * ToLocationByViewModel moves the combo boxes, tree and grid to the entry in SelectedModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Jalrelio;
using EnumCollection;
using CADLocation;
using static ALRELIN._0._1.通风排烟计算窗口;
using static Jalrelio.CalculatingStation;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 通风排烟计算窗口
    /// </summary>
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        #region 处理事件
        #region 处理保存上一条结构计算式
        /// <summary>
        /// 修改上一条结构规格数据到内存中，保存至保存列中
        /// </summary>
        void ReadSpecification(DataView view)
        {
            /*判断操作的节点类型，用于主体段落还是基础节点段落引用子段落，不同节点类型，应引用不同规格清单*/
            string[] strings = "风机,风机箱,空调器,防虫网,方形散流器,圆形散流器,侧球形喷口,旋流风口,筒形喷口,橡塑保温,玻璃棉保温,系统调试,风漏光、风测试,防火阀等调试,风机箱的检查接线,风机盘管的检查接线,刚性防水套管,密闭穿墙管,挡烟垂壁,防火卷帘门,防火门,温度感应器,检查、测定孔,密闭穿墙管 Ⅰ型,密闭穿墙管  Ⅱ型,密闭穿墙管 Ⅲ型,密闭穿墙管填塞,YF型自动防爆排气阀门,FCS防爆超压排气阀门,手动密闭阀门,人防其他部件".Split(',');

            // Components whose name is not in the list get rows rebuilt from formulas saved in
            // memory, and listed ones get catalog rows further below. FirstOrDefault returns null
            // when nothing matches, so a null result means the name is not listed.
            if (strings.FirstOrDefault(predicate => predicate == selectedTexture.name) == null)
            {
                // The saved store is keyed first by the system combo text and then by the project
                // combo text. If either key is missing, nothing is added, but the filter is still
                // cleared before returning.
                if (ReserveSpecificationDics.ContainsKey(com_St_Ele.Text) && ReserveSpecificationDics[com_St_Ele.Text].ContainsKey(com_Enam_Ele.Text))
                {

                    // Filtering runs over an array copy, so the loop walks a snapshot rather than
                    // the list held in the dictionary.
                    Specifications[] s = new Specifications[ReserveSpecificationDics[com_St_Ele.Text][com_Enam_Ele.Text].Count];
                    ReserveSpecificationDics[com_St_Ele.Text][com_Enam_Ele.Text].CopyTo(s);
                    // Only entries recorded under the currently selected system ID and project
                    // name are kept.
                    var reserved = s.ToList().Where(predicate => predicate.systemid == (com_St_Ele.SelectedItem as SystemModel).ID && predicate.projectname == com_Enam_Ele.Text);
                    foreach (var item in reserved)
                    {
                        // Single quotes are doubled so a specification containing a quote still
                        // forms a valid RowFilter literal. The filter only checks whether a row
                        // with this trimmed specification already exists.
                        view.RowFilter = $"trim(规格)='{item.specifications.Trim().Replace("'", "''")}'";
                        // A row is added only when none exists yet, CalcIsNull reports false and
                        // the specification is not blank, so repeated calls do not duplicate rows.
                        if (view.Count == 0 && !item.CalcIsNull() && !string.IsNullOrEmpty(item.specifications.Trim()))
                        {
                            // Column 0 gets the specification and column 3 a WaterModel tied to
                            // the project, system ID and component ID. The specification ID is
                            // null because these rows have no catalog entry.
                            DataRow dataRow = view.Table.NewRow();
                            dataRow[0] = item.specifications.Trim();
                            WaterModel model = new WaterModel(com_Enam_Ele.Text, (com_St_Ele.SelectedItem as SystemModel).ID, selectedTexture.ID, null);
                            dataRow[3] = model;
                            view.Table.Rows.Add(dataRow);
                            continue;
                        }
                    }
                }
                // Clearing the filter restores the full view; otherwise the grid would show only
                // the last looked-up specification.
                view.RowFilter = string.Empty;
                return;
            }
            // These are the catalog rows for the current component. The array is sized by one
            // Where query and filled by a second one, so both must see the same list.
            SpecificationsModel[] ts = new SpecificationsModel[specificationslist.Where(predicate => predicate.TextureID == selectedTexture.ID).Count()];
            specificationslist.Where(predicate => predicate.TextureID == selectedTexture.ID).ToList().CopyTo(ts);
            foreach (SpecificationsModel t in ts)
            {
                // The column value is matched exactly against the trimmed catalog name, and an
                // existing row skips the entry.
                view.RowFilter = $"规格='{t.name.Trim().Replace("'", "''")}'";
                if (view.Count != 0)
                {
                    continue;
                }
                // Blank catalog names are skipped so no empty specification row is created.
                if (string.IsNullOrEmpty(t.name.Trim()))
                {
                    continue;
                }
                DataRow dataRow = view.Table.NewRow();
                dataRow[0] = t.name.Trim();
                // Catalog rows carry the catalog entry ID and take its orderID as positionindex.
                WaterModel model = new WaterModel(com_Enam_Ele.Text, (com_St_Ele.SelectedItem as SystemModel).ID, selectedTexture.ID, t.ID);
                model.positionindex = t.orderID;
                dataRow[3] = model;
                view.Table.Rows.Add(dataRow);
            }
            view.RowFilter = string.Empty;
            return;
        }

        /// <summary>
        /// 保存上一条选中结构集合信息，用于计算表格中规格修改计算影响。
        /// </summary>
        void RecordLastSpecifications()
        {
            // Components named here are not recorded. Only other components have their grid
            // formulas stored for ReadSpecification to restore.
            string[] strings = "风机,空调器,防虫网,圆形、流线形散流器,刚性防水套管,密闭穿墙管,橡塑保温,带铝箔离心玻璃棉管壳保温,系统调试,风漏光、风测试,防火阀等调试,风机箱的检查接线,风机盘管的检查接线,旋流风口,侧球形喷口,筒形喷口,防火卷帘,木质防火门,钢质防火门,吸顶式温度感应器,挡烟垂壁".Split(',');

            // Nothing is recorded before any node has been selected.
            if (lastSelectedNode == null)
                return;

            //判断最后选择的节点存储位子，用于判断主体结构还是基础结构，不同结构使用不同的计算项目。
            bool flag = !strings.Contains(lastSelectedNode.Text);

            // Only a grid bound to a DataView is read; any other data source records nothing.
            if (flag)
            {
                //转换Datatable
                if (dgv_Calc.DataSource is DataView view)
                {

                    // The loop runs over the underlying table, not the view, so rows hidden by a
                    // current RowFilter are recorded too.
                    var allrows = view.Table.AsEnumerable().Select(a => a).ToList();

                    allrows.ForEach(a =>
                    {
                        Specifications specificationmodel = null;
                        #region 记录规格
                        // A row with an empty or whitespace specification stops here. Returning
                        // from the lambda skips just this row, as continue would in a loop.
                        var x = a["规格"];
                        if (x != null && !string.IsNullOrEmpty(x.ToString().Trim())) { }
                        else
                            return;

                        x = x.ToString().Trim();

                        // AllReserveSpecifications collects each non-blank specification once,
                        // even when the row has no formula.
                        if (!AllReserveSpecifications.Contains(x.ToString()))
                            AllReserveSpecifications.Add(x.ToString());
                        #endregion
                        #region 记录结构规格清需要用到的相关信息
                        // A blank formula stops the row before any dictionary key is created, so
                        // empty rows never add keys.
                        var column = a["计算式"];
                        if (column == null || string.IsNullOrEmpty(column.ToString().Trim()))
                            return;

                        //如果字典中没有包含此键则添加，用于保存对应工程之下对应结构的规格清单。
                        if (!ReserveSpecificationDics.ContainsKey(com_St_Ele.Text))
                        {
                            ReserveSpecificationDics.Add(com_St_Ele.Text, new Dictionary<string, List<Specifications>>());
                        }
                        if (!ReserveSpecificationDics[com_St_Ele.Text].ContainsKey(com_Enam_Ele.Text))
                            ReserveSpecificationDics[com_St_Ele.Text].Add(com_Enam_Ele.Text, new List<Specifications>());

                        if (a["计算式"] == null || a["计算式"] == System.DBNull.Value || string.IsNullOrEmpty(a["计算式"].ToString()))
                            return;

                        // The record binds the system ID, the project name, the trimmed
                        // specification and the raw formula value.
                        specificationmodel = new Specifications((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text, x.ToString(), a["计算式"]);

                        // An entry with the same specification already stored for this system and
                        // project is left unchanged.
                        var itemTwo = ReserveSpecificationDics[com_St_Ele.Text][com_Enam_Ele.Text].FirstOrDefault(b => b.specifications == specificationmodel.specifications);

                        if (itemTwo == null)
                            ReserveSpecificationDics[com_St_Ele.Text][com_Enam_Ele.Text].Add(specificationmodel);

                        #endregion
                    });
                }
            }
        }
        #endregion
        #region 处理是否有计算影响
        /// <summary>
        /// 通过选择的ViewModel移动计算界面到相应的位置
        /// </summary>
        void ToLocationByViewModel()
        {
            // Nothing happens without a SelectedModel. Its system is loaded first so its type can
            // be checked.
            if (SelectedModel != null)
            {
                #region 找到条目所在的系统，若为通风排烟，则更改当前系统设置，选择相应的工程并移动到对应结构上。

                var ThisSystem = BllInstance.Systembll.GetModel(SelectedModel.SystemID);

                // Only entries whose system type is 通风排烟 move the window; other entries leave it
                // untouched.
                if (SelectedModel != null && ThisSystem.systemtype == "通风排烟")
                {
                    #region 更改选择的系统
                    // Selects the combo item whose name equals the trimmed SystemName. If none
                    // matches, the current selection stays.
                    for (int i = 0; i < com_St_Ele.Items.Count; i++)
                    {
                        if (SelectedModel.SystemName.Trim() == (com_St_Ele.Items[i] as SystemModel).name)
                        {
                            com_St_Ele.SelectedIndex = i;
                            break;
                        }
                    }
                    #endregion
                    #region 更改选择的工程
                    // The project is chosen the same way, comparing trimmed text on both sides.
                    for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
                    {
                        if (SelectedModel.ProjectName.Trim() == com_Enam_Ele.Items[i].ToString().Trim())
                        {
                            com_Enam_Ele.SelectedIndex = i;
                            break;
                        }
                    }
                    #endregion
                    #region 更改选择的结构
                    if (SelectedModel != null)
                    {
                        // The tree is searched only two levels deep (roots, then their children).
                        // thisNode is reset first so that a miss leaves it null.
                        treeview_texture.CollapseAll();
                        thisNode = null;
                        foreach (TreeNode item in treeview_texture.Nodes)
                        {
                            foreach (TreeNode node in item.Nodes)
                            {
                                if ((node.Tag as TextureModel).ID == SelectedModel.TextureID)
                                {
                                    thisNode = node;
                                    thisNode.Parent.Expand();
                                    selectedTexture = node.Tag as TextureModel;
                                    treeview_texture.SelectedNode = node;
                                    break;
                                }
                            }
                            // The inner break only leaves the child loop, so this check ends the
                            // outer loop once a node is found.
                            if (thisNode != null)
                            {
                                break;
                            }
                        }
                        // A left click on the found node is simulated so the grid loads through
                        // the normal click handler.
                        treeview_texture_NodeMouseClick(treeview_texture, new TreeNodeMouseClickEventArgs(thisNode, MouseButtons.Left, 1, 0, 0));
                    }
                    #endregion
                    #region 定位到实体
                    if (SelectedModel != null)
                        foreach (DataGridViewRow row in dgv_Calc.Rows)
                        {
                            // Rows are matched through the WaterModel in the model column, and the
                            // first row with the same SpecificationsID is selected.
                            if (dgv_Calc.Columns.Contains("model"))
                            {
                                if (row.Cells["model"].Value != null)
                                {
                                    if (row.Cells["model"].Value is WaterModel model)
                                    {
                                        if (model.SpecificationsID == SelectedModel.SpecificationsID)
                                        {
                                            dgv_Calc.ClearSelection();
                                            row.Selected = true;
                                            // Scrolls so the row sits ten rows below the top. For
                                            // example, row 25 puts row 15 first, while any row
                                            // under 20 leaves the grid at the top.
                                            dgv_Calc.FirstDisplayedScrollingRowIndex = row.Index >= 20 ? row.Index - 10 : 0;
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    #endregion
                }
                #endregion
            }
        }
        #endregion
        #region 处理快捷操作按钮
        /// <summary>
        /// 改变按钮状态
        /// </summary>
        /// <returns></returns>
        bool ChangeButton(bool flag = true)
        {
            #region 更新最大排序号
            // Refreshes positionIndex from the business layer for the current system ID and
            // trimmed project text.
            positionIndex = BllInstance.Waterbll.GetMaxID((com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text.Trim());
            #endregion
            #region 更新倍数
            List<ProjectModel> models = BllInstance.Projectbll.GetSet(new string[] { (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text.Trim() });
            // A null result throws, while an empty list falls back to the defaults below.
            if (models == null)
            {
                throw new NullReferenceException("系统为空!");
            }
            // The multiplier comes from the first project record, or is 1 when there is none. The
            // Tag holds the deserialized Multiplelocation, or null.
            txt_Multiple.Text = models.Count > 0 ? models.FirstOrDefault().Multiple.ToString() : "1";
            txt_Multiple.Tag = models.Count > 0 ? StaticHelper.DeSerialize(models.FirstOrDefault().Multiplelocation) : null;

            #endregion
            #region 更新清单
            allWaterList = BllInstance.Waterbll.GetSet(new string[] { (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text });


            specificationslist = BllInstance.Specificationsbll.GetSpecificationBySystemName("通风排烟");



            if (allWaterList == null)
            {
                allWaterList = new List<WaterModel>();
            }
            /*本工程计算式影响*/
            foreach (var item in tables)
            {
                // Parked grids are merged only for components with no stored entries yet, and only
                // when they belong to the current project and system ID. Stored data therefore
                // always takes precedence over parked grids.
                WaterModel model = allWaterList.FirstOrDefault(a =>
                {
                    return a.TextureID == item.Key.ID;
                });

                if (model != null)
                {
                    continue;
                }
                else
                {
                    if (com_Enam_Ele.Text != item.Key.projectName || (com_St_Ele.SelectedItem as SystemModel).ID != item.Key.systemID)
                    {
                        continue;
                    }

                    // The filter runs on a copy of the table so the grid's own view is not
                    // refiltered. Only rows with both a step and a formula are taken.
                    DataView view = item.Value.Table.Copy().DefaultView;
                    view.RowFilter = "步骤<>'' and 计算式<>''";
                    foreach (var each in view)
                    {
                        WaterModel Eachmodel = (each as DataRowView).Row["model"] as WaterModel;

                        if (allWaterList == null)
                        {
                            allWaterList = new List<WaterModel>();
                        }

                        // An entry with the same SpecificationsID is removed first, so the grid's
                        // model replaces it and each specification appears once.
                        WaterModel model1 = allWaterList.FirstOrDefault(a =>
                        {
                            return Eachmodel != null && Eachmodel.SpecificationsID != null && a.SpecificationsID == Eachmodel.SpecificationsID;
                        });

                        if (model1 != null)
                        {
                            allWaterList.Remove(model1);
                        }

                        if (Eachmodel != null)
                            allWaterList.Add(Eachmodel);
                    }
                }

            }

            // A typed project name not yet in the list is added to the combo; blank names are not
            // added.
            string name = com_Enam_Ele.Text;
            if (!com_Enam_Ele.Items.Contains(com_Enam_Ele.Text.Trim()) && !string.IsNullOrEmpty(name.Trim()))
                com_Enam_Ele.Items.Add(name);
            #endregion

            #region 更新结构颜色
            // Passing false skips this step. Each child node is reset to file1.png and switched to
            // file2.png when allWaterList has an entry for its component.
            if (flag)
            {
                if (!treeview_texture.IsDisposed)
                    foreach (TreeNode root in treeview_texture.Nodes)
                    {
                        foreach (TreeNode item in root.Nodes)
                        {

                            item.ImageKey = "file1.png";
                            TextureModel texture = item.Tag as TextureModel;

                            if (allWaterList.Exists(a =>
                            {
                                return a.TextureID == texture.ID;
                            }))
                                item.ImageKey = "file2.png";
                        }
                    }
            }
            #endregion

            return true;
        }
        #endregion
        #region 处理表格计算中数据
        /// <summary>
        /// 添加表格临时存储数据。
        /// 注意：表格中数据对象不应为临时对象，而应为外部对象，即使用此方法时，数值不变化。
        /// </summary>
        void AddThisTable()
        {
            // Without a selected component nothing is parked, but the console output and the list
            // reload below still run.
            if (selectedTexture != null)
            {
                #region 记录数据对象准备

                var projectName = new
                {
                    projectName = com_Enam_Ele.Text
                };

                // A blank project name parks nothing.
                if (!string.IsNullOrEmpty(projectName.projectName.Trim()))
                {
                    KeyValuePair<TextureModel, DataView> pair;

                    // A clone is used as the key so later changes to selectedTexture do not alter
                    // keys already in tables.
                    TextureModel texturemodel = StaticHelper.cloneobj(selectedTexture);
                    texturemodel.projectName = com_Enam_Ele.Text.Trim();

                    // This needs a previously chosen system and a bound grid. tables is matched on
                    // component ID, project name and system ID, so it keeps one grid per component
                    // of each project.
                    if (lastSelectSystem != null && dgv_Calc.DataSource != null)
                    {
                        pair = tables.FirstOrDefault(a =>
                        {
                            return a.Key.ID == texturemodel.ID && a.Key.projectName == texturemodel.projectName && a.Key.systemID == texturemodel.systemID;
                        });


                        // An existing entry for this component is replaced by the current
                        // DataView, which is stored itself rather than copied.
                        if (pair.Key != null)
                        {
                            tables.Remove(pair.Key);

                            if (!string.IsNullOrEmpty(com_Enam_Ele.Text.Trim()))
                                tables.Add(texturemodel, dgv_Calc.DataSource as DataView);
                        }
                        else
                        {
                            // New entries are stamped with lastSelectSystem's ID and the raw combo
                            // text, which replaces the trimmed name set above.
                            texturemodel.systemID = lastSelectSystem.ID;
                            texturemodel.projectName = projectName.projectName;
                            pair = tables.FirstOrDefault(a =>
                            {
                                return a.Key.ID == texturemodel.ID && a.Key.projectName == texturemodel.projectName && a.Key.systemID == texturemodel.systemID;
                            });

                            if (pair.Key == null)
                                tables.Add(texturemodel, dgv_Calc.DataSource as DataView);
                        }
                    }
                }
                #endregion
            }
            #region 输出控制台
            // Writes each key in tables to the console between two marker lines.
            Console.WriteLine("【Clear Console .】");

            foreach (var item in tables)
            {
                Console.WriteLine(item.Key);
            }
            Console.WriteLine("【Over .】");
            #endregion
            #region 更新清单

            // allWaterList is reloaded from stored entries only, so the rows ChangeButton merged
            // from parked grids are dropped until ChangeButton runs again.
            allWaterList = BllInstance.Waterbll.GetSet(new string[] {
                (com_St_Ele.SelectedItem as SystemModel).ID,
                com_Enam_Ele.Text
            });
            #endregion
        }
        #endregion
        #endregion
    }
}
