/*
 * Builds the water-supply tab for trench excavation, backfill and pipe anti-corrosion: a checkable
 * material and size tree on the left and an editable grid on the right, with a save button below.
 * The method first makes template rows of default values for every 给排水 material and pipe size. It
 * then turns each record in obj into a copy of the matching template, filled with that record's
 * project, length, system and project coefficient. The copies go to the grid, and the same list
 * goes into DataDics so the save path reads the edited objects. The tree draws on alltexturelist,
 * allspecificationslist and TextureDics, which must already be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Jalrelio;
using System.Security.Cryptography;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region 给排水 挖土方、回填土方、管道防腐
        /// <summary>
        /// Needs obj, alltexturelist, allprojectlist, allspecificationslist and TextureDics filled
        /// before it runs; it reads all of them and loads none.
        /// </summary>
        private void AddControl_挖土方And回填土方And管道防腐()
        {
            // Reserves the DataDics key with a null value, which stays until the bound list is
            // stored near the end of the method.
            if (!DataDics.ContainsKey("挖土方And回填土方And管道防腐"))
                DataDics.Add("挖土方And回填土方And管道防腐", null);
            // Template rows, one per material and size. The grid never shows them directly; they
            // only supply default values to copy.
            List<RuleModel土方And回填And管道防腐> allshowrulelist = new List<RuleModel土方And回填And管道防腐>();
            // LINQ OrderBy is a stable sort, so rows end up ordered by orderID, and textures with
            // equal orderID keep their typeorderid order.
            foreach (var texturemodel in alltexturelist.Where(predicate => predicate.systemName == "给排水").OrderBy(predicate => predicate.typeorderid).OrderBy(predicate => predicate.orderID).ToList())
            {
                // A substring match: any material whose name contains 钢筋混凝土排水管 gets the first
                // table of defaults, and every other 给排水 material gets the second.
                if (texturemodel.name.Contains("钢筋混凝土排水管"))
                {
                    // Concrete drain pipe rows pass null as the last value, so they have no
                    // anti-corrosion area, while the other branch gives one for every size. The
                    // Φ00--DN00 row holds zeros in every value.
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ00--DN00", "0", "0", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ22--DN15", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ25--DN20", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ32--DN25", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ38--DN32", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ45--DN40", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ57--DN50", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ70--DN65", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ76--DN70", "0.8", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ89--DN80", "0.9", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ108--DN100", "0.9", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ133--DN125", "0.9", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ159--DN150", "0.9", "0.8", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ219--DN200", "0.9", "1", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ273--DN250", "1", "1", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ325--DN300", "1", "1", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ377--DN350", "1", "1", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ426--DN400", "1.3", "1.2", "0", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ478--DN450", "1.3", "1.2", "0", null));//0706
                    // For concrete pipe, the pipe-volume deduction is 0 up to DN450 and becomes
                    // nonzero from DN500 upward (0.33, then 0.6, then 0.92).
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ529--DN500", "1.5", "1.2", "0.33", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ630--DN600", "1.5", "1.2", "0.33", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ720--DN700", "1.8", "1.2", "0.6", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ820--DN800", "1.8", "1.2", "0.6", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ920--DN900", "2", "1.2", "0.92", null));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ1020--DN1000", "2", "1.2", "0.92", null));//0706
                }
                else
                {
                    // Other materials use narrower widths than concrete for the same size. For
                    // example, DN400 is 1 here against 1.3 for concrete, while depths are the
                    // same. Each row also carries its anti-corrosion area as the last value.
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ00--DN00", "0", "0", "0", "0"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ22--DN15", "0.6", "0.8", "0 ", "0.0691"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ25--DN20", "0.6", "0.8", "0 ", "0.0785"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ32--DN25", "0.6", "0.8", "0 ", "0.101"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ38--DN32", "0.6", "0.8", "0 ", "0.1193"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ45--DN40", "0.6", "0.8", "0 ", "0.1413"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ57--DN50", "0.6", "0.8", "0 ", "0.179"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ70--DN65", "0.6", "0.8", "0", "0.2386"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ76--DN70", "0.6", "0.8", "0 ", "0.2386"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ89--DN80", "0.7", "0.8", "0 ", "0.2795"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ108--DN100", "0.7", "0.8", "0 ", "0.3391"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ133--DN125", "0.7", "0.8", "0 ", "0.481"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ159--DN150", "0.7", "0.8", "0 ", "0.5"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ219--DN200", "0.7", "1", "0 ", "0.688"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ273--DN250", "0.8", "1", "0 ", "0.858"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ325--DN300", "0.8", "1", "0 ", "1.0201"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ377--DN350", "0.8", "1", "0 ", "1.184"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ426--DN400", "1", "1.2", "0 ", "1.338"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ478--DN450", "1", "1.2", "0 ", "1.5068"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ529--DN500", "1.3", "1.2", "0.21", "1.6619"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ630--DN600", "1.3", "1.2", "0.21", "1.9792"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ720--DN700", "1.6", "1.2", "0.44", "2.26195"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ820--DN800", "1.6", "1.2", "0.44", "2.57611"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ920--DN900", "1.8", "1.2", "0.71", "2.89027"));//0706
                    allshowrulelist.Add(new RuleModel土方And回填And管道防腐(texturemodel, "Φ1020--DN1000", "1.8", "1.2", "0.71", "3.20442"));//0706
                }
            }
            // obj is read as the list of water-supply records that become the grid rows.
            var watershowrulelist = obj as List<WaterModel>;
            foreach (var watermodel in watershowrulelist)
            {
                // Looks first for a template with the same material and DN size. If none exists, it
                // falls back to any template with the same material, so an unlisted size takes that
                // material's first template in list order.
                RuleModel土方And回填And管道防腐 subshowrule = allshowrulelist.FirstOrDefault(r => r.材质 == watermodel.textureName && r.specificationname == watermodel.specificationName);
                if (subshowrule == null)
                    subshowrule = allshowrulelist.FirstOrDefault(r => r.材质 == watermodel.textureName);
                // Works on a copy, so the template in allshowrulelist keeps its defaults and one
                // template can serve several records.
                var copymodel = subshowrule.GetCopyModel();
                copymodel.项目名称 = watermodel.ProjectName;
                // SetValue gets the record's calc and SystemID as a two-element array, in that
                // order.
                copymodel.SetValue(new[] { watermodel.calc, watermodel.SystemID });
                // The pipe-volume coefficient comes from the project of the record's system whose
                // name equals the record's ProjectName.
                copymodel.管道体积计算系数 = allprojectlist.FirstOrDefault(r => r.name == watermodel.ProjectName && r.SystemID == watermodel.SystemID).Multiple;
                RuleModel土方And回填And管道防腐 item = allshowrulelist.FirstOrDefault(r => r.管道长度 == watermodel.calc && r.材质 == watermodel.textureName && r.规格 == watermodel.specificationName && r.项目名称 == watermodel.ProjectName);
                // The copy goes into the same list as the templates. The later filter on 管道长度
                // decides which of these entries reach the grid.
                allshowrulelist.Add(copymodel);
            }

            TabPage tabpage = null;
            // The tab is created only once, by name. Both paths then fetch it from TabPages by
            // that name, so later steps always work on the registered page.
            if (!tabControl1.TabPages.ContainsKey("挖土方And回填土方And管道防腐"))
            {
                tabpage = new TabPage();
                tabpage.Name = "挖土方And回填土方And管道防腐";
                tabpage.Text = "挖土方、回填土方、管道防腐";
                tabControl1.TabPages.Add(tabpage);
            }
            tabpage = tabControl1.TabPages["挖土方And回填土方And管道防腐"];
            TreeView treeview = new TreeView();
            treeview.Dock = DockStyle.Fill;
            treeview.CheckBoxes = true;
            treeview.AfterCheck += new TreeViewEventHandler(this.treeview_AfterCheck);
            // The tree and grid names carry the 给排水- prefix. The grid name is also the key for its
            // header list in DGVShowNameDics.
            treeview.Name = "treeview_给排水-挖土方And回填土方And管道防腐";
            DataGridView dgv = new DataGridView();
            dgv.Name = string.Format("dgv_给排水-挖土方And回填土方And管道防腐");
            dgv.Dock = DockStyle.Fill;
            var dic = new Dictionary<string, object>();//0706
            // The grid's Tag holds two name lists under the keys "Hide" and "Disable": columns to
            // hide and columns to make read-only. The value columns (管道长度, 沟底宽, 沟深, 扣减管道体积) are in
            // neither list, so they stay editable.
            dic.Add("Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "multiple" });
            dic.Add("Disable", new string[] { "材质", "规格", "挖方量", "回填方量", "管道总面积", "项目名称" });
            // Each entry pairs a property name with its header text. The header list is created
            // only if the grid name is not yet a key, and then appended to.
            if (!DGVShowNameDics.ContainsKey(dgv.Name))
                DGVShowNameDics.Add(dgv.Name, new List<string[]>());
            DGVShowNameDics[dgv.Name].Add(new[] { "管道长度", "管道长度L(m)" });  //0706
            DGVShowNameDics[dgv.Name].Add(new[] { "沟底宽", "沟底宽b (m)" });  //0706
            DGVShowNameDics[dgv.Name].Add(new[] { "沟深", "沟深h (m)" });  //0706
            DGVShowNameDics[dgv.Name].Add(new[] { "扣减管道体积", "扣减管道体积(m3/m)" });  //0706
            // This header states the excavation formula V=h(b+0.3h)L. For example, b 1.3 and h 1.2
            // over 10 m give 1.2×(1.3+0.36)×10 = 19.92 m3.
            DGVShowNameDics[dgv.Name].Add(new[] { "挖方量", "挖方量 (m3)V=h(b+0.3h)L" });  //0706
            DGVShowNameDics[dgv.Name].Add(new[] { "回填方量", "回填方量（M3）V2=V1-L*0" });  //0706
            dgv.Tag = dic;

            List<RuleModel土方And回填And管道防腐> showruledatasource = new List<RuleModel土方And回填And管道防腐>();
            foreach (var subshowrule in allshowrulelist)
            {
                // A row is bound only when its 管道长度 is non-empty. A row with a null or empty 管道长度
                // stays out of both the grid and DataDics.
                if (!string.IsNullOrEmpty(subshowrule.管道长度))
                    showruledatasource.Add(subshowrule);
            }
            dgv.DataSource = showruledatasource;
            // Stores the same list object that the grid is bound to. Cell edits change these row
            // objects, so whatever reads DataDics later sees the user's values.
            DataDics["挖土方And回填土方And管道防腐"] = showruledatasource;

            SplitContainer splitcontainer = new SplitContainer();
            splitcontainer.Dock = DockStyle.Fill;
            splitcontainer.Panel1.Controls.Add(treeview);
            splitcontainer.Panel2.Controls.Add(dgv);
            // The split container is docked Fill and added before the bottom panel. WinForms lays
            // out docked controls in reverse z-order, so the later Bottom panel takes its 30
            // pixels first and the split container fills the space above it.
            tabpage.Controls.Add(splitcontainer);

            Panel panel = new Panel();
            panel.Dock = DockStyle.Bottom;
            panel.Height = 30;
            Button button = new Button();
            button.Name = "bt_Save_土方";
            // The Tag string tells the shared button_Click handler which save action this button
            // runs. The button name alone does not identify this tab.
            button.Tag = "Save_Water_土方And回填And管道防腐";
            button.Text = "保存土方、回填土方、管道防腐";
            button.AutoSize = true;
            button.Location = new System.Drawing.Point(10, 10);
            button.Click += new EventHandler(this.button_Click);
            panel.Controls.Add(button);
            tabpage.Controls.Add(panel);

            // Runs once the grid has its DataSource and Tag and sits in the tab, so these calls
            // see the final columns and the Hide/Disable lists.
            SetCss(dgv);
            AddDGVEvent(dgv);


            treeview.Nodes.Clear();
            var texturelist = alltexturelist.Where(predicate => predicate.systemName == "给排水");
            List<string> textureids = new List<string>();
            List<SpecificationsModel> specificationlist = new List<SpecificationsModel>();
            // Builds two root branches, one per entry. Each entry is mapped to a TextureDics key
            // in the loop below.
            string[] arr = new[] { "挖土方", "回填土方" };
            for (int i = 0; i < arr.Length; i++)
            {
                var textureInfo = arr[i];
                textureids = new List<string>();
                //添加挖土方左侧圆圈实体的ID
                foreach (string texturename in TextureDics[textureInfo.Trim('挖')]["土方"])
                {
                    TextureModel texturemodel = texturelist.FirstOrDefault(predicate => predicate.name == texturename);
                    // A name in TextureDics with no matching 给排水 texture aborts the whole build
                    // with KeyNotFoundException, so the tab is left half made.
                    if (texturemodel == null)
                        throw new KeyNotFoundException(string.Format("未能找到材质名称为“{0}”的项。", texturename));
                    textureids.Add(texturemodel.ID);
                    // Textures whose systemID equals the listed texture's ID are included too.
                    // Their sizes therefore appear beside the parent's.
                    foreach (var texture in texturelist.Where(predicate => predicate.systemID == texturemodel.ID))
                    {
                        textureids.Add(texture.ID);
                    }
                }
                // Collects every size of the gathered textures. Later filtering by texture ID
                // places each size under the right material.
                specificationlist = new List<SpecificationsModel>();
                foreach (string textureid in textureids)
                {
                    foreach (var specifications in allspecificationslist.Where(predicate => predicate.textureId == textureid))
                    {
                        specificationlist.Add(specifications);
                    }
                }
                // Groups every 给排水 texture by textureType, so each branch shows the same type
                // groups. Only sizes collected for this branch become leaves.
                foreach (var group in texturelist.GroupBy(predicate => predicate.textureType))
                {
                    TreeNode node = new TreeNode();
                    node.Name = group.Key;
                    node.Text = group.Key;
                    bool ishave = false;
                    foreach (var texturemodel in group)
                    {
                        // One specific specification ID is left out of the two earth-work
                        // branches. The anti-corrosion branch below has no such filter.
                        foreach (var specifications in specificationlist.Where(predicate => predicate.textureId == texturemodel.ID & predicate.ID != "5cf853ad-8e7b-11df-838b-00ffa52cb1f3"))//0924                        
                        {
                            TreeNode subnode = new TreeNode();
                            // Only leaf nodes carry a Tag: a two-element array holding the texture
                            // ID first and the specification ID second. Type-group and root nodes
                            // have no Tag.
                            subnode.Tag = new string[]{
                                texturemodel.ID,
                                specifications.ID
                            };
                            subnode.Text = string.Format("{0}  {1}", texturemodel.name, specifications.name);
                            node.Nodes.Add(subnode);
                            ishave = true;
                        }
                    }
                    TreeNode windowpipenode = null;
                    // The root node is looked up by name, so every type group in this pass lands
                    // under one root. The root is added even when no group turns out to have any
                    // leaves.
                    if (treeview.Nodes.ContainsKey(textureInfo))
                        windowpipenode = treeview.Nodes[textureInfo];
                    if (windowpipenode == null)
                    {
                        windowpipenode = new TreeNode();
                        windowpipenode.Name = textureInfo;
                        windowpipenode.Text = textureInfo;
                        treeview.Nodes.Add(windowpipenode);
                    }
                    // Type groups without any matching size are dropped, which keeps empty groups
                    // out of the tree.
                    if (ishave)
                        windowpipenode.Nodes.Add(node);
                }
            }

            textureids = new List<string>();
            // The anti-corrosion branch reads the 附件 list under 管道防腐. It then repeats the same
            // collect, group and attach steps as above under a single fixed root.
            foreach (string texturename in TextureDics["管道防腐"]["附件"])
            {
                TextureModel texturemodel = texturelist.FirstOrDefault(predicate => predicate.name == texturename);
                // Throws here too, so an unknown name in the 管道防腐 list stops the build after both
                // earth-work branches have been added.
                if (texturemodel == null)
                    throw new KeyNotFoundException(string.Format("未能找到材质名称为“{0}”的项。", texturename));
                textureids.Add(texturemodel.ID);
                foreach (var texture in texturelist.Where(predicate => predicate.systemID == texturemodel.ID))
                {
                    textureids.Add(texture.ID);
                }
            }
            specificationlist = new List<SpecificationsModel>();
            foreach (string textureid in textureids)
            {
                foreach (var specifications in allspecificationslist.Where(predicate => predicate.textureId == textureid))
                {
                    specificationlist.Add(specifications);
                }
            }
            foreach (var group in texturelist.GroupBy(predicate => predicate.textureType))
            {
                TreeNode node = new TreeNode();
                node.Name = group.Key;
                node.Text = group.Key;
                bool ishave = false;
                foreach (var texturemodel in group)
                {
                    foreach (var specifications in specificationlist.Where(predicate => predicate.textureId == texturemodel.ID))
                    {
                        TreeNode subnode = new TreeNode();
                        subnode.Tag = new string[] { texturemodel.ID, specifications.ID };
                        subnode.Text = string.Format("{0}  {1}", texturemodel.name, specifications.name);
                        node.Nodes.Add(subnode);
                        ishave = true;
                    }
                }
                TreeNode windowpipenode = null;
                // Reuses the 管道防腐 root once the first group has created it.
                if (treeview.Nodes.ContainsKey("管道防腐"))
                    windowpipenode = treeview.Nodes["管道防腐"];
                if (windowpipenode == null)
                {
                    windowpipenode = new TreeNode();
                    windowpipenode.Name = "管道防腐";
                    windowpipenode.Text = "管道防腐";
                    treeview.Nodes.Add(windowpipenode);
                }
                if (ishave)
                    windowpipenode.Nodes.Add(node);
            }
            // Runs after every branch is built, so all roots and type groups open expanded and
            // every leaf checkbox is visible.
            treeview.ExpandAll();   //0615
        }
        #endregion
    }
}
