/*
 * Shows pop-up details over lists and builds the water export view for this control. When the
 * hovered row in the column-style list carries a circuit, showColumnStyle reads every weak-current
 * record from the database, keeps those matching that row's project and circuit, and fills
 * listView1 with seven equipment columns. showMessage builds a temporary text box on the parent
 * form, sizes and places it from the list's column widths, and lets Enter, Escape or a
 * context-menu item remove it. getImportExportWater loads the sheets named by fileStrings[1],
 * turns each water row into a view model with readable names, registers per-column sort keys and
 * hands the ordered list on for display.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using EnumCollection;
using Jalrelio;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    { 
      
        private partial class TypeModel
        { 
            /// <summary>
            /// The setter is public but the getter is private, so only TypeModel's own code can
            /// read this value; sign follows the same rule.
            /// </summary>
            public string systemid { set; private get;}
            public string systemname { get; set; }
            /// <summary>
            /// showColumnStyle compares this value against WeakCurrentModel.TextureID, not against
            /// a project field.
            /// </summary>
            public string projectid { get; set; }
            public string projectname { get; set; }

            /// <summary>
            /// The circuit key: showColumnStyle does nothing unless it is non-empty, and it must
            /// equal WeakCurrentModel.loop for a record to be listed.
            /// </summary>
            public string loop { get; set; }
            public string name { get; set; }
            public string sign {set;private get;}
            public List<string> calcs { set; get; }
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="name"></param>
            public TypeModel(string name,string calc,string sign)
            {
                this.name = name;
                // The list is created only when calcs has not been set yet, so the calc passed to
                // the constructor has a list to go into.
                if (calcs == null) calcs = new List<string>();
                Add(calc);
                SetSign(sign);
            }
             

        }

   
 
        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="model"></param>
        private void showColumnStyle(object model)
        {
            // Any other argument, or a TypeModel without a circuit, leaves listView1 exactly as it
            // was.
            if (model != null && model is TypeModel && (model as TypeModel).loop != null && !string.IsNullOrEmpty((model as TypeModel).loop))
            {
                try
                {
                    List<WeakCurrentModel> weakcurrentmodelist = null;
                    DataTable weakcurrentmodel_select = null;
                    // Reads the whole table on every call; the filtering by project and circuit
                    // happens in memory below.
                    weakcurrentmodel_select =  F_55_DBLink.getAllDateTable("SELECT * FROM WeakCurrentModel");
                    // When the table has no rows the list stays null, so the method ends at the
                    // next check without touching listView1.
                    if (weakcurrentmodel_select.Rows.Count > 0) weakcurrentmodelist = Transfer.transfers.fromdatatabletomodellist<WeakCurrentModel>(weakcurrentmodel_select);
              

                    if (weakcurrentmodelist != null)
                    {
                        // Keeps rows matching both keys; with projectid "P1" and loop "L2", only
                        // records whose TextureID is "P1" and whose loop is "L2" survive.
                        List<WeakCurrentModel> electricalmodellist_linq = (from result in weakcurrentmodelist where result.TextureID == (model as TypeModel).projectid && result.loop == (model as TypeModel).loop select result).ToList();

                        if (electricalmodellist_linq != null && electricalmodellist_linq.Count > 0)
                        {
                            // The list is rebuilt only while the row under the mouse is still the
                            // one stored in columnRowIndex, so a hover that has moved on leaves
                            // listView1 unchanged.
                            int rowindex = listViewColumnStyle.HotItem.Index;
                            if (rowindex == columnRowIndex)
                            {
                                listView1.Visible = true;
                                // Clearing items and columns first keeps repeated hovers from
                                // stacking old rows under new ones.
                                listView1.Items.Clear();
                                listView1.Columns.Clear();
                                if (listView1.Columns.Count == 0)
                                {
                                    // Builds seven headers in a fixed order, each using its text
                                    // as both key and caption; the order must match the sub-items
                                    // added per record below.
                                    for (int ind = 0; ind < 7; ind++)
                                    {
                                        if (ind == 0)
                                            listView1.Columns.Add("名称", "名称");
                                        if (ind == 1)
                                            listView1.Columns.Add("型号规格", "型号规格");
                                        if (ind == 2)
                                            listView1.Columns.Add("单位", "单位");
                                        if (ind == 3)
                                            listView1.Columns.Add("数量", "数量");
                                        if (ind == 4)
                                            listView1.Columns.Add("电压", "电压");
                                        if (ind == 5)
                                            listView1.Columns.Add("功率", "功率");
                                        if (ind == 6)
                                            listView1.Columns.Add("钢管", "钢管");
                                    }
                                } 
                                // Each record becomes one row: EquipmentName fills the first
                                // column and the six sub-items follow the header order.
                                foreach (WeakCurrentModel item in electricalmodellist_linq)
                                {
                                    ListViewItem lvtemp = new ListViewItem();
                                    lvtemp.Text = item.EquipmentName;
                                    lvtemp.SubItems.Add(item.Specifications);
                                    lvtemp.SubItems.Add(item.Units);
                                    // EquipmentNumber is what fills the quantity column.
                                    lvtemp.SubItems.Add(item.EquipmentNumber);
                                    lvtemp.SubItems.Add(item.Voltage);
                                    lvtemp.SubItems.Add(item.Power);
                                    lvtemp.SubItems.Add(item.MetalTube);
                                    listView1.Items.Add(lvtemp);
                                }
                            }

                        }

                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged, so listView1 can stay visible with the rows
                    // added before the failure.
                    Log.WriteLogs.WriteText(ex.Message);
                }
            }
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        private void hideColumnStyle()
        {
            // Hides without clearing; the next showColumnStyle call clears and refills the list
            // anyway.
            listView1.Visible = false;
        }
        /// <summary>
        /// Both setters are public and both getters private, so these values can be read only
        /// inside StyleModel.
        /// </summary>
        [Serializable]
        private class StyleModel
        {
            public int columnindex { set; private get; }
            public System.Drawing.Color backcolor { set; private get; }

        }
        //活动支线
        private void treeViewHover(object obj)
        {
        
        }
 

        /// <summary>
        /// 添加一个文本控件
        /// </summary>
        /// <param name="showmsg"></param>
        private void showMessage(string showmsg)
        {
            try
            {
                // A new box is built on every call; its fixed name lets later calls find earlier
                // boxes with Controls.Find.
                System.Windows.Forms.TextBox showmsgtextBox = new System.Windows.Forms.TextBox();
                Form pForm = this.HBParentControl(typeof(Form)) as Form;//获取父级的Form
                showmsgtextBox.Text = showmsg;
                showmsgtextBox.Name = "textBoxdaiyong";
                //添加鼠标左键选中文字，右键复制的功能
                System.Windows.Forms.ContextMenu cm = new System.Windows.Forms.ContextMenu();
                System.Windows.Forms.MenuItem item = new System.Windows.Forms.MenuItem("复制(隐藏)");
                // The handler copies the selected text, or the whole text when nothing is
                // selected, to the clipboard and then removes the box from MyParentControl's controls.
                item.Click += delegate(object sender, EventArgs e)
                 {
                     string copytext = showmsgtextBox.SelectionLength > 0 ? showmsgtextBox.SelectedText : showmsgtextBox.Text;
                     if (!string.IsNullOrEmpty(copytext)) Clipboard.SetText(copytext);
                     (MyParentControl as Form).Controls.Remove(showmsgtextBox);
                     this.BeginInvoke((MethodInvoker)delegate { showmsgtextBox.Dispose(); cm.Dispose(); });

                 };
                cm.MenuItems.Add(item);
                showmsgtextBox.ContextMenu = cm;
                showmsgtextBox.Visible = true;
                // Width grows 24 pixels per unit of inside plus 3, so inside 2 gives 51, and the
                // stretched width below becomes 153.
                showmsgtextbox_width = inside * 24 + 3;//原始大小
               
                showmsgtextBox.Width = showmsgtextbox_width;
                showmsgtextbox_width1 = showmsgtextBox.Width * 3;//可延伸大小

                // One list row tall plus a pixel; GetItemRect(0) throws when listView has no
                // items, and that exception ends up in the log.
                showmsgtextBox.Height = (listView.GetItemRect(0).Height + 1);
                //避免弹出ListView2列表框的竖状滚动条
                if (pForm.Width - 20 < listView2.Width + showmsgtextBox.Width)
                {
                    listView2.Width = pForm.Width * 4 / 7;
                }

                //中部的位置的计算不用翻
                int colmsgnumber = 0;
                // For the first column the box sits to the left of listView, leaving room for a
                // vertical scroll bar, and is clamped at 0.
                if (inside == 1)
                {
                    colmsgnumber = inside;
                    showmsgtextBox.Left = (listView.Left - showmsgtextBox.Width - SystemInformation.VerticalScrollBarWidth) > 0 ?
                        (listView.Left - showmsgtextBox.Width - SystemInformation.VerticalScrollBarWidth) : 0;//当前列-文本框的宽度，大于0时，否则减0
                }
                else
                {
                    // Sums the widths of columns 0 to inside-1; with inside 3 and widths 80, 100
                    // and 60 this gives 240, so a 75-wide box with a 17-pixel scroll bar gets Left
                    // 240 - 75 - 17 = 148.
                    colmsgnumber = 0;//从第一列到当前列之间的宽度
                    foreach (System.Windows.Forms.ColumnHeader clm in listView.Columns)
                    {
                        if (clm.Index >= 0 && clm.Index <= inside - 1)
                        {
                            colmsgnumber += clm.Width;
                        }
                    }
                    showmsgtextBox.Left = (colmsgnumber - showmsgtextBox.Width - SystemInformation.VerticalScrollBarWidth) >= 0 ?
                        (colmsgnumber - showmsgtextBox.Width - SystemInformation.VerticalScrollBarWidth) : 0;
                }
                // Placed two list-row heights down from the top of the form.
                showmsgtextBox.Top = (listView.GetItemRect(0).Height) * 2;
                //第一次点击当前的离ListView.Left边界的距离；当拖过本次点击后，再点击时，60是自己认为的调整值好看
                if (Math.Abs(showmsgtextBox.Width + showmsgtextBox.Height - pointms_x) < 60)
                {
                    showmsgtextBox.Text = showmsg;
                    showmsgtextBox.Width = showmsgtextbox_width1;
                    //重新设置位置，以免超出显示区
                    if ((showmsgtextBox.Width - 5 - SystemInformation.VerticalScrollBarWidth) < colmsgnumber)
                    {
                        showmsgtextBox.Left = colmsgnumber - showmsgtextBox.Width - 5 - SystemInformation.VerticalScrollBarWidth;
                    }
                    else
                    {
                        showmsgtextBox.Left = showmsgtextBox.Left;
                    }
                    showmsgtextBox.Focus();
                }
                else
                {
                    // Otherwise the last box found under the shared name is removed from
                    // MyParentControl, and the new box is still added below, so each such call
                    // replaces the previous one.
                    if (pForm.Controls.Find("textBoxdaiyong", true).Length > 0)
                    {
                        Control textbox = pForm.Controls.Find("textBoxdaiyong", true)[pForm.Controls.Find("textBoxdaiyong", true).Length - 1];
                        (MyParentControl as Form).Controls.Remove(textbox);
                    }
                }
                // Enter and Escape both close the box by removing it; every other key is left to
                // the text box.
                showmsgtextBox.KeyDown += delegate (object sender, KeyEventArgs e)
                 {
                     switch (e.KeyCode)
                     {
                         case Keys.Return:
                             {
                                 (MyParentControl as Form).Controls.Remove(showmsgtextBox);
                                 this.BeginInvoke((MethodInvoker)delegate { showmsgtextBox.Dispose(); cm.Dispose(); });
                                 break;
                             }
                         case Keys.Escape:
                             {
                                 (MyParentControl as Form).Controls.Remove(showmsgtextBox);
                                 this.BeginInvoke((MethodInvoker)delegate { showmsgtextBox.Dispose(); cm.Dispose(); });
                                 break;
                             }
                     }
                 };
                // BringToFront keeps the box drawn above the list it overlaps.
                pForm.Controls.Add(showmsgtextBox);
                showmsgtextBox.BringToFront();
            }
            catch (Exception ex)
            {
                Log.WriteLogs.WriteText(ex.Message);
            }
        }

        private void creatViewSum()
        {
            try
            {
                // The summary is built from levels taken from the selected tree node's Tag and
                // from the sheet result for usingfilevalue; this control is passed along as the
                // third argument.
                publickKindsofDevices.creatViewSum(
                    publickKindsofDevices.getLevelsMar(hbTreeViewNodeSelect.Tag), sheetManage.getSheetResult(publickKindsofDevices.usingfilevalue), this);

            }
            catch (Exception ex)
            {
                Log.WriteLogs.WriteText(ex.Message);
            }
        }
        /// <summary>
        /// 导出水
        /// </summary>
        private void getImportExportWater()
        { 
            try
            {
                // Every sheet below is keyed by the file name of fileStrings[1] without its
                // extension, and each table passes through its switch method before being turned
                // into models.
                DataTable systemdt = sheetManage.getSheetSystems(Path.GetFileNameWithoutExtension(fileStrings[1]));
                systemdt = sheetManage.switchSystemTable(systemdt);
                // Systems, textures and specifications are stored in fields; the project list is
                // local and serves only the lookups in this method.
                allsystemlist = Transfer.transfers.fromdatatabletomodellist<SystemModel>(systemdt);
                //项目
                DataTable projectsdt = sheetManage.getSheetProjects(Path.GetFileNameWithoutExtension(fileStrings[1]));
                projectsdt = sheetManage.switchProjectTable(projectsdt);
                List<ProjectModel> allprojectlist = Transfer.transfers.fromdatatabletomodellist<ProjectModel>(projectsdt); 
                //SpecificationsModel类型
                DataTable specificationstypedt = sheetManage.getSheetSpecificationsType(Path.GetFileNameWithoutExtension(fileStrings[1]));
                specificationstypedt = sheetManage.switchSpecificationsTypeTable(specificationstypedt);

                //材质类型 sheetManage.getSheetTextures
                DataTable texturetypedt = sheetManage.getSheetTexturesType(Path.GetFileNameWithoutExtension(fileStrings[1]));
                texturetypedt = sheetManage.switchTextureTypeTable(texturetypedt);

                //CalculateResultType 类型
                DataTable calculateresulttypedt = sheetManage.getSheetCalculateResultType(Path.GetFileNameWithoutExtension(fileStrings[1]));
                calculateresulttypedt = sheetManage.switchsheetManage_CalculateResultType(calculateresulttypedt);

                DataTable alltexturedt = sheetManage.getSheetTextures(Path.GetFileNameWithoutExtension(fileStrings[1]));
                alltexturedt = sheetManage.switchTextureTable(alltexturedt);
                alltexturelist = Transfer.transfers.fromdatatabletomodellist<TextureModel>(alltexturedt);

                DataTable allspecificationsdt = sheetManage.getSheetSpecifications(Path.GetFileNameWithoutExtension(fileStrings[1]));
                allspecificationsdt = sheetManage.switchSpecificationsTable(allspecificationsdt);
                allspecificationslist = Transfer.transfers.fromdatatabletomodellist<SpecificationsModel>(allspecificationsdt);
                //取水导出结果
                DataTable export_dt = sheetManage.getSheetdefinesWaterExport(Path.GetFileNameWithoutExtension(fileStrings[1]));
                List<WaterModel.WaterViewModel > export_list = new List<WaterModel.WaterViewModel>();
                export_dt = sheetManage.switchwaterTable(export_dt);
                // Each water row becomes one view model, keeping the source row in its WaterModel
                // property.
                List<WaterModel> waterexport_list = Transfer.transfers.fromdatatabletomodellist<WaterModel>(export_dt);

                foreach (WaterModel item in waterexport_list)
                {
                    WaterModel.WaterViewModel viewmodel = new WaterModel.WaterViewModel();

                    viewmodel.WaterModel = item;
                    // Codes 0, 1 and 2 map to no, yes and solar participation; any other value
                    // leaves IsConsider unset.
                    if (item.isconsider == 0) viewmodel.IsConsider = "否";
                    if (item.isconsider == 1) viewmodel.IsConsider = "是";
                    if (item.isconsider == 2) viewmodel.IsConsider = "参与太阳能";
                    TextureModel teleamodel = null;
                  
                    // A texture named "A" of type "B" shows as "A(B)"; a set ID with no matching
                    // texture leaves TextureName unset, while an empty ID gives "".
                    if (item.TextureID != null && item.TextureID != Guid.Empty.ToString())
                    { 
                        teleamodel = alltexturelist.FirstOrDefault(result => result.ID == item.TextureID);
                        if ( teleamodel != null )
                        {
                            viewmodel.TextureName = teleamodel.name + "(" + teleamodel.textureType + ")";
                        }
                    }
                    else
                    {
                        viewmodel.TextureName = "";
                    }
                    
                    SystemModel sysmodel1 = null;
                    // The name shown is the system's systemtype, or "" when the ID is empty or has
                    // no match.
                    if(item.SystemID != null && item.SystemID != Guid.Empty.ToString())
                        sysmodel1 = allsystemlist.FirstOrDefault(result => result.ID == item.SystemID);
                     
                    if (sysmodel1 != null )
                    {
                        viewmodel.SystemName = sysmodel1.systemtype;
                    }
                    else 
                    {
                        viewmodel.SystemName = "";
                    }
                    // ProjectID is looked up even when empty; no match gives "".
                    ProjectModel proojectmodel = allprojectlist.FirstOrDefault(result => result.ID == item.ProjectID);
                    if (proojectmodel != null)
                    {
                        viewmodel.ProjectName = proojectmodel.projectname;
                    }
                    else
                    {
                        viewmodel.ProjectName = "";
                    }
                    // The next-subsystem name is set only when the ID resolves to a project, and
                    // is left unset otherwise.
                    if (item.outtonextsubsystem != null && item.outtonextsubsystem != Guid.Empty.ToString() &&
                    allprojectlist.FirstOrDefault(result => result.ID == item.outtonextsubsystem) != null)
                    {
                        viewmodel.OutToNextSubsystemidName = allprojectlist.FirstOrDefault(result => result.ID == item.outtonextsubsystem).projectname;
                    }

                    export_list.Add(viewmodel); 
                }
                //给出排序的方式
                sortListView1.addColumnNamesSortType<WaterModel.WaterViewModel>("system",
                    (predicate) => { if (predicate.SystemName != null) return predicate.SystemName; return 0.ToString(); });
                // The project1 column's sort key is the project GUID as text, or "" when the ID is
                // empty.
                sortListView1.addColumnNamesSortType<WaterModel.WaterViewModel>("project1",
                    (predicate) =>
                    {
                        string tempprojectid = "";
                        if (predicate.ProjectID != Guid.Empty.ToString())
                        {
                            tempprojectid = predicate.ProjectID.ToString();
                        }
                        return tempprojectid;
                    });
                // The texture column's sort key is TextureName whether or not a texture ID is set.
                sortListView1.addColumnNamesSortType<WaterModel.WaterViewModel>("texture",
                   (predicate) =>
                   {
                       if (predicate.TextureID != null && predicate.TextureID != Guid.Empty.ToString())
                       {
                           return predicate.TextureName;
                       }
                       else
                           return predicate.TextureName;

                   });
                // The specification name serves as the key only when an ID is set; otherwise the
                // key is "".
                sortListView1.addColumnNamesSortType<WaterModel.WaterViewModel>("specifications",
                  (predicate) =>
                  {
                      if (predicate.SpecificationsID != null && predicate.SpecificationsID != Guid.Empty.ToString())
                      {
                          return predicate.SpecificationsName;

                      }
                      else return "";
                  });
                List<WaterModel.WaterViewModel> viewmodellist = export_list;;
                // Rows are ordered by OrderID before being wrapped in an ArrayList for
                // getListView, while creatViewForExportWater also receives export_list in its
                // original order.
                var query = from result in viewmodellist orderby result.OrderID select result;
                var list = new ArrayList(query.ToList()); 
                publickKindsofDevices.creatViewForExportWater(sortListView1.getListView(list, List_TableType.WaterData), export_list);
            }
            catch (Exception ex)
            {
                // Any failure in loading or lookup ends the whole export with only the message
                // logged.
                Log.WriteLogs.WriteText(ex.Message);
            }
        }
      
   
 
       

      

    }
}
