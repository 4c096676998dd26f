/*
 * Builds the pipe-support tab of Frm_SetRule from lists the class already holds.
 * AddControl_管道支架水平And垂直 first makes 24 template rows for each 给排水 texture. It then clones the
 * best-matching template for each WaterModel in obj, sends the clone to the vertical or horizontal
 * setter, and appends it. Only rows that end up with a length are bound to the grid and stored in
 * DataDics, so the grid and the dictionary share one list. Finally it docks a tree beside the grid
 * and a save button below, registers column titles in DGVShowNameDics, and fills the tree from
 * TextureDics, alltexturelist and allspecificationslist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public  partial  class Frm_SetRule:UserControl
    {
        /// <summary>
        /// Reads alltexturelist, allprojectlist, allspecificationslist, TextureDics and obj, so
        /// these must be loaded before it runs; obj is read as a List&lt;WaterModel&gt;.
        /// </summary>
        private  void AddControl_管道支架水平And垂直()
        {
            // Reserves the DataDics key; its value stays null until the filtered list is assigned
            // further down.
            if (!DataDics.ContainsKey("管道支架水平And垂直")) DataDics.Add("管道支架水平And垂直", null);

            #region 规则数据源

            // Holds the templates first and, after the WaterModel loop, the per-pipe clones as
            // well; both kinds sit in this one list.
            List<RuleModel管道支架水平And垂直> ruiles = new List<RuleModel管道支架水平And垂直>();

            // Templates are built only for 给排水 textures, and the ordering decides which texture's
            // rows come first, which the first-match lookups below depend on.
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "给排水").OrderBy(predicate => predicate.typeorderid).OrderBy(predicate => predicate.orderID))
            {
                // Textures whose name contains 钢筋混凝土排水管 get no template rows.
                if (!texturemodel.name.Contains("钢筋混凝土排水管"))
                {
                    // Each texture gets 24 rows, one per size label from Φ00--DN00 to
                    // Φ1020--DN1000, listed in ascending size; every numeric column is a fixed
                    // value passed as a string.
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ00--DN00", "33.5", "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.07",  "2.1", "型钢重量L30*3",  "3.5", "1.27"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ22--DN15", "33.5", "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.07",  "2.1", "型钢重量L30*3",  "3.5", "1.27"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ25--DN20", "33.5", "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.07",  "2.1", "型钢重量L30*3",  "3.5", "1.27"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ32--DN25", "33.5", "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.07",  "2.1", "型钢重量L30*3",  "3.5", "1.27"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ38--DN32", "42.3", "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.08",  "2.1", "型钢重量L30*3",  "3.5", "1.27"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ45--DN40", "48"  , "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.09",  "2.1", "型钢重量L30*3",  "3.5", "1.27"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ57--DN50", "60"  , "0", "100",  "1"  , "400", "100", "1", "1.373",  "0.1" ,  "3"  ,"型钢重量L30*3",  "3.5", "1.28"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ76--DN70", "75.5","175.5","100",  "2"  , "500", "100", "2", "1.373",  "0.19",  "3.65","型钢重量L30*3",  "3.5", "1.35"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ89--DN80", "88.5","188.5","100",  "2"  , "500", "100", "2", "1.373",  "0.21",  "3.65","型钢重量L30*3",  "3.5", "1.45"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ108--DN100", "114", "214","100",  "2"  , "500", "100", "2", "2.422",  "0.25",  "4.25","型钢重量L40*4",  "3.5", "1.8"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ133--DN125", "140", "240", "100", "2"  , "500", "100", "2", "2.422", "0.42", "4.25", "型钢重量L40*4", "3.5", "1.85"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ159--DN150", "165", "265", "100", "2"  , "600", "100", "2", "2.422", "0.49", "5.15", "型钢重量L40*4", "3.5", "1.92"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ219--DN200", "219", "319", "150", "2"  , "600", "100", "2", "3.77" , "0.6",  "4.8", "型钢重量L50*5", "3.5", "4.03"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ273--DN250", "273", "373", "150", "2"  , "600", "100", "2", "3.77", "1.31", "5.75", "型钢重量L50*5", "3.5", "4.31"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ325--DN300", "325", "425", "0", "2"  , "800", "100", "2", "8.045","1.52",  "7"  , "型钢重量[8", "3.5", "4.55"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ377--DN350", "377", "477", "0"  , "2"  , "800", "100", "2", "8.045", "1.75",  "7"  ,"型钢重量[8", "3.5", "6.44"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ426--DN400", "426","526", "0"  , "2"  , "900", "100", "2", "10.007" ,"3.08",   "7"  , "型钢重量[10", "3.5", "6.73"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ478--DN450", "457","557", "0"  , "2"  , "900", "100", "2", "10.007" ,"3.42", "7"  , "型钢重量[10", "3.5", "7.22"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ529--DN500", "508", "608", "0"  , "2"  , "1000","100","2","10.007", "3.73", "7"  ,"型钢重量[10", "3.5","7.747"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ630--DN600", "610", "710", "0"  , "2"  , "1000","100","2","10.007", "4.476","7"  ,"型钢重量[10", "3.5","8.313"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ720--DN700", "720", "820", "0"  , "2"  , "1100","100","2","10.007", "4.476","7"  ,"型钢重量[10", "3.5", "9.316"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ820--DN800", "820","920", "0"  , "2"  , "1100","100", "2","10.007", "4.476", "7", "型钢重量[10", "3.5", "10.266"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ920--DN900", "920", "1020","0"  , "2"  , "1200","100", "2","10.007", "4.476", "8", "型钢重量[10", "3.5", "12.66"));
                    ruiles.Add(new RuleModel管道支架水平And垂直(texturemodel, "Φ1020--DN1000", "1020", "1120","0"  , "2"  , "1200","100", "2","10.007", "4.476","8","型钢重量[10", "3.5", "13.55"));
                }
            }
          
            // Each pipe in obj yields one clone of a template, filled with that pipe's values.
            foreach  (var m in  ( obj as  List<WaterModel>  ))
            {
                
                // The match is by substring, so list order decides ties: a pipe with
                // specifications "DN15" also matches "Φ159--DN150", but the Φ22--DN15 row comes
                // earlier and is returned first.
                var copy = ruiles.FirstOrDefault(predicate => predicate.规格名称.Contains(m.specifications) && predicate.材质名称.Contains(m.texture));
                // If no size label matches, the first template of the same material whose 规格类型 is
                // 1 is used instead; a pipe whose material has no template is left out.
                if (copy == null) copy = ruiles.FirstOrDefault(predicate => predicate.材质名称.Contains(m.texture) && predicate.规格类型 == 1);
                if (copy == null) continue;
                // The clone, not the template, receives this pipe's project name, values and
                // multiplier.
                RuleModel管道支架水平And垂直 model = copy.Copy();
                model.项目类型名称=m.ProjectName;
                // SetValue gets the pipe's calc and SystemID pair; the same pair goes to the
                // vertical or horizontal setter below.
                model.SetValue(new string[] { m.calc, m.SystemID });
                // 项目倍数 is taken from the first project whose Name equals the pipe's ProjectName.
                model.项目倍数 = allprojectlist.FirstOrDefault(predicate => predicate.Name == m.ProjectName).Multiple;
                // A pipe whose name contains 立管 is treated as vertical; every other pipe is
                // treated as horizontal.
                if (m.name.Contains("立管"))
                {
                    model.Set_SystemID_垂直(new string[] { m.calc, m.SystemID });

                }
                else
                {
                    model.Set_SystemID_水平(new string[] { m.calc, m.SystemID });

                }
                // Clones go after all templates, so the lookups above still reach a template
                // before any clone when later pipes are matched.
                ruiles.Add(model);


            }



           #endregion

            // The tab is created only once and is found by its Name key afterwards.
            if (!tabControl1.TabPages.ContainsKey("管道支架水平And垂直"))
            {
                TabPage newpage = new TabPage();
                newpage.Name = "管道支架水平And垂直";
                newpage.Text = "水平、管道支架";
                tabControl1.TabPages.Add(newpage);
            }
         var   tabpage= tabControl1.TabPages["管道支架水平And垂直"];
            TreeView tv = new TreeView();
            tv.Dock = DockStyle.Fill;
            tv.CheckBoxes = true;

            // Checking a node is handled by the shared treeview_AfterCheck handler.
            tv.AfterCheck += new TreeViewEventHandler(treeview_AfterCheck);
            tv.Name = "treeview_给排水-管道支架水平And垂直";
            DataGridView datagview = new DataGridView();
            datagview.Name = string.Format("dgv_给排水-管道支架水平And垂直");
            datagview.Dock = DockStyle.Fill;
            Dictionary<string, object> tag = new Dictionary<string, object>();
            // The grid's Tag carries column names to hide and columns to lock, under the keys Hide
            // and Disable, for code that reads the Tag.
            tag.Add("Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "外径", "横担", "锁梁", "锁梁个数", "管面距梁", "单吊长度", "吊杆个数", "支架长度", "管卡重量", "multiple" });
            tag.Add("Disable", new string[] { "材质", "规格", "水平管单支重量", "水平管支架个数",  "水平管支架总重", "垂直管支架个数", "垂直管支架总重", "项目名称" });
            datagview.Tag = tag;
            List<RuleModel管道支架水平And垂直> dataSourcetemps = new List<RuleModel管道支架水平And垂直>();
            foreach (RuleModel管道支架水平And垂直 model in ruiles)
            {
                // A row is shown when either 水平管长度 or 垂直管长度 is non-empty; rows where both are null
                // or empty are left out.
                if (!(string.IsNullOrEmpty(model.水平管长度) && string.IsNullOrEmpty(model.垂直管长度)))
                    dataSourcetemps.Add(model);
            }
          
            datagview.DataSource = dataSourcetemps;
            // The same list object is both the grid's DataSource and the DataDics value, so edits
            // made in the grid are visible through DataDics.
            DataDics["管道支架水平And垂直"] = dataSourcetemps;
             SplitContainer sc = new SplitContainer();
             sc.Dock = DockStyle.Fill;
             sc.Panel1.Controls.Add(tv);
             sc.Panel2.Controls.Add(datagview);

            // The split container fills the page; the bottom panel added after it is docked first
            // by WinForms, so the fill area ends above the panel.
            tabpage.Controls.Add(sc);
            Panel p = new Panel();
            p.Dock = DockStyle.Bottom;
            p.Height = 30;

            Button bt = new Button();
            bt.Name = "bt_Save_管道支架水平And垂直";
            // The click goes to the shared button_Click handler, and this Tag string is set for
            // that handler.
            bt.Tag = "Save_Water_管道支架水平And垂直";
            bt.Text = "保存管道支架";
            bt.AutoSize = true;
            bt.Location = new System.Drawing.Point(10, 10);
            bt.Click += new EventHandler(button_Click);
            p.Controls.Add(bt);
            tabpage.Controls.Add(p);

            List<string[]> showNames = new List<string[]>();

            // Each pair maps a property name to the header text shown for that column.
            showNames.Add(new string[] { "水平管长度", "水平管-长度" });
            showNames.Add(new string[] { "水平管单支重量", "水平管-单支重量(KG)" });
            showNames.Add(new string[] { "水平管支架间距", "水平管-支架间距" });
            showNames.Add(new string[] { "水平管支架个数", "水平管-支架个数" });
            showNames.Add(new string[] { "水平管结构梁高", "水平管-结构梁高(mm)" });
            showNames.Add(new string[] { "水平管型钢比重", "水平管-型钢比重" });
            showNames.Add(new string[] { "水平管支架总重", "水平管-支架总重" });
            showNames.Add(new string[] { "垂直管长度", "垂直管-长度" });
            showNames.Add(new string[] { "垂直管单支重量", "垂直管-单支重量(KG)" });
            showNames.Add(new string[] { "垂直管支架个数", "垂直管-支架个数" });
            showNames.Add(new string[] { "垂直管支架间距", "垂直管-支架间距" });
            showNames.Add(new string[] { "垂直管支架总重", "垂直管-支架总重" });

            // Any earlier title list stored under this grid name is replaced by the new one.
            if (!DGVShowNameDics.ContainsKey(datagview.Name)) DGVShowNameDics.Add(datagview.Name, new List<string[]>());
            DGVShowNameDics[datagview.Name] = showNames;

            SetCss(datagview);
            AddDGVEvent(datagview);
            tv.Nodes.Clear();
            var textures = alltexturelist.Where(predicate => predicate.systemName == "给排水");
            // Only the 管道支架 category is built; TextureDics[item]["附件"] supplies the texture names
            // it covers.
            foreach (string item in new string[] { "管道支架" })
            {
                List< string> texturenames=new List<string>() ;
                  foreach (string texturename in TextureDics[item]["附件"])
                {
                        var texturemodel = textures.FirstOrDefault(predicate => predicate.name == texturename);
                        // Names with no matching 给排水 texture are skipped.
                        if (texturemodel == null) continue;
                        texturenames .Add(texturemodel.ID);
                    // Also gathers every texture whose textureType equals this texture's name and
                    // whose textureTypeName matches, so their specifications join the tree as
                    // well.
                    foreach ( var texturemodel2 in textures.Where(predicate => predicate.textureType == texturemodel.name && predicate.textureTypeName == texturemodel.textureTypeName))
                    {
                        texturenames.Add(texturemodel2.ID);

                    }
                }
                List<SpecificationsModel> specificationslist = new List<SpecificationsModel>();
                foreach (string texture in texturenames)
                {
                    // Collects every specification that belongs to one of the gathered texture
                    // IDs.
                    var specifications = allspecificationslist.Where(predicate => predicate.textureid == texture);
                    foreach (var item2 in specifications)
                    {
                        specificationslist.Add(item2);

                    }

                }
                // Makes one branch per textureType among all 给排水 textures; each leaf pairs a
                // texture with one of its collected specifications.
                foreach (IGrouping<string, TextureModel> btn in textures.GroupBy(predicate => predicate.textureType))
                {
                    TreeNode node = new TreeNode();
                    node.Name = btn.Key;
                    node.Text = btn.Key;
                    bool hasitem = false;
                    foreach (var texturemodel in btn)
                    {
                        var specifications = specificationslist.Where(predicate => predicate.textureid == texturemodel.ID);
                        foreach (var specificationsmodel in specifications)
                        {
              
                            TreeNode node2 = new TreeNode();
                            // The leaf keeps the texture ID and the specification ID, in that
                            // order.
                            node2.Tag = new string[] { texturemodel.ID,specificationsmodel.ID };
                            // For example, a texture named A with a specification named B shows as
                            // "A  B", with two spaces between them.
                            node2.Text = string.Format("{0}  {1}", texturemodel.name, specificationsmodel.name);
                            node.Nodes.Add(node2);
                            hasitem= true;
                        }
                    }
                    TreeNode parentnode = null;
                    // The category node is created for the first group and reused for every later
                    // group.
                    if( tv.Nodes.ContainsKey(item)) parentnode = tv.Nodes[item];
                    if (parentnode == null)
                    {
                         parentnode = new TreeNode();
                        parentnode.Name = item;
                        parentnode.Text = item;
                        tv.Nodes.Add(parentnode);
                    }
                    // Branches that got no leaves are not attached.
                    if (hasitem) parentnode.Nodes.Add(node);
                }
            }
            // Expands every node once the tree is filled.
            tv.ExpandAll();
        }
    }
}
