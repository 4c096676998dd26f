/*
 * Builds the "管道刷油" tab: a checkable tree of specifications on the left, an editable rule grid on
 * the right, and a save button along the bottom. The rule list starts as a fixed table of 25 size
 * rows for each "给排水" texture. Each stored WaterModel then adds a copy of its matching row,
 * carrying that record's project, value and project multiple. Only rows with a non-empty 管道长度 are
 * bound to the grid and stored in DataDics under "管道刷油". The tree lists the specifications of the
 * textures named under TextureDics["管道刷油"]["附件"], and of every texture sharing their typecdID,
 * each once, grouped by textureType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        #region 方法
        #region Private


        private void AddControl_管道刷油()
        {
            // The key is registered with a null placeholder here; it is given the filtered rule
            // list once the grid is bound.
            if (!DataDics.ContainsKey("管道刷油")) DataDics.Add("管道刷油", null);
            //  管道刷油计算规则关联
            List<RuleModel管道刷油> drlist = new List<RuleModel管道刷油>();
            // OrderBy is a stable sort, so the second call decides the order: rows sort by
            // orderID, and typeorderid only breaks ties.
            foreach (var texture in alltexturelist.Where(predicate => predicate.systemName == "给排水")
                .OrderBy(predicate => predicate.typeorderid)
                .OrderBy(predicate => predicate.orderID))
            {
                if (texture.name.Contains("钢筋混凝土排水管"))
                    continue;
                // Every texture that is kept gets the same 25 size labels with their string
                // values; the first row, "Φ00--DN00", carries "0.0000".
                drlist.Add(new RuleModel管道刷油(texture, "Φ00--DN00", "0.0000"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ22--DN15", "0.0691"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ25--DN20", "0.0785"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ32--DN25", "0.101"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ38--DN32", "0.1193"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ45--DN40", "0.1413"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ57--DN50", "0.179"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ70--DN65", "0.2386"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ76--DN70", "0.2386"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ89--DN80", "0.2795"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ108--DN100", "0.3391"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ133--DN125", "0.481"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ159--DN150", "0.5"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ219--DN200", "0.688"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ273--DN250", "0.858"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ325--DN300", "1.0201"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ377--DN350", "1.184"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ426--DN400", "1.338"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ478--DN450", "1.5068"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ529--DN500", "1.6619"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ630--DN600", "1.9792"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ720--DN700", "2.26195"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ820--DN800", "2.57611"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ920--DN900", "2.89027"));
                drlist.Add(new RuleModel管道刷油(texture, "Φ1020--DN1000", "3.20442"));
            }
            List<WaterModel> WaterModellist = obj as List<WaterModel>;
            foreach (var item in WaterModellist)
            {

                // The base row is the one of this record's material and size (DN and digits), as the
                // 管道保温 page finds its size; a record whose size has no row is left out.
                var dn = Regex.Match(item.SpecificationsName, @"DN\d+").Value;
                RuleModel管道刷油 copymodel = drlist.FirstOrDefault(predicate => predicate.textureid == item.TextureID && predicate.specificationname == dn);
                if (copymodel == null) continue;
                // The matched row is copied before it is changed, so the base row for that size
                // stays as it was while the copy takes this record's project, value and multiple.
                copymodel = copymodel.Copy();
                copymodel.SetProject(item.ProjectName);
                copymodel.SetValue(item.calc, item.SystemID);
                copymodel.SetMultiple(allprojectlist.FirstOrDefault(predicate => predicate.Name == item.ProjectName && predicate.SystemID == item.SystemID).Multiple);
                drlist.Add(copymodel);
            }

            TabPage tabPage_管道刷油 = null;
            if (!tabControl1.TabPages.ContainsKey("管道刷油"))
            {
                tabPage_管道刷油 = new TabPage();
                tabPage_管道刷油.Name = "管道刷油";
                tabPage_管道刷油.Text = "管道刷油";
                tabControl1.TabPages.Add(tabPage_管道刷油);
            }
            // The page is read back from the collection, so the code below works whether the page
            // was just created or already existed.
            tabPage_管道刷油 = tabControl1.TabPages["管道刷油"];
            TreeView treeview_管道刷油 = new TreeView();
            treeview_管道刷油.Dock = DockStyle.Fill;
            treeview_管道刷油.CheckBoxes = true;
            treeview_管道刷油.AfterCheck += treeview_AfterCheck;
            treeview_管道刷油.Name = "treeview_给排水-管道刷油";

            DataGridView dgv_管道刷油 = new DataGridView();
            dgv_管道刷油.Name = string.Format("dgv_给排水-管道刷油");
            dgv_管道刷油.Dock = DockStyle.Fill;
            // The Tag carries two column-name lists, under the keys "Hide" and "Disable", for
            // whatever code later reads the grid's Tag.
            dgv_管道刷油.Tag = new Dictionary<string, object> {
                { "Hide", new string[]{"systemid","textureid","specificationname", "calcs","multiple" } },
                { "Disable", new string[]{ "材质","规格","管道底面积", "管道表面积","项目名称" } }

            };
            List<RuleModel管道刷油> FilterRules = new List<RuleModel管道刷油>();
            foreach (var item in drlist)
            {
                // Rows whose 管道长度 is null or empty are left out of both the grid and DataDics.
                if (!string.IsNullOrEmpty(item.管道长度))
                    FilterRules.Add(item);
            }
            dgv_管道刷油.DataSource = FilterRules;
            // The grid and DataDics hold the same list instance, so edits made in grid cells
            // change the objects that DataDics exposes.
            DataDics["管道刷油"] = FilterRules;

            SplitContainer splitContainer_管道刷油 = new SplitContainer();
            splitContainer_管道刷油.Dock = DockStyle.Fill;
            splitContainer_管道刷油.Panel1.Controls.Add(treeview_管道刷油);
            splitContainer_管道刷油.Panel2.Controls.Add(dgv_管道刷油);
            // The Fill container is added before the Bottom panel. WinForms docks controls from
            // the end of the collection first, so the panel claims the bottom strip and the
            // container fills the rest.
            tabPage_管道刷油.Controls.Add(splitContainer_管道刷油);

            Panel panel_保存_管道刷油 = new Panel();
            panel_保存_管道刷油.Dock = DockStyle.Bottom;
            panel_保存_管道刷油.Height = 30;
            Button button_保存_管道刷油 = new Button();
            button_保存_管道刷油.Name = "bt_Save_管道刷油";
            // All buttons share the button_Click handler wired below, so this Tag string is the
            // per-button value available to it.
            button_保存_管道刷油.Tag = "Save_Water_管道刷油";
            button_保存_管道刷油.Text = "保存管道刷油";
            button_保存_管道刷油.AutoSize = true;
            button_保存_管道刷油.Location = new Point(10, 10);

            button_保存_管道刷油.Click += button_Click;
            panel_保存_管道刷油.Controls.Add(button_保存_管道刷油);
            tabPage_管道刷油.Controls.Add(panel_保存_管道刷油);

            SetCss(dgv_管道刷油);
            AddDGVEvent(dgv_管道刷油);


            // This is a deferred query, so it is evaluated again each time it is enumerated below.
            var texturelist = alltexturelist.Where(predicate => predicate.systemName == "给排水");

            //材质&&类型
            #region 计算分类
            //构建时&&合并同类
            List<string> textureids = new List<string>();
            var attachmentNames = TextureDics["管道刷油"]["附件"];
            foreach (var item in attachmentNames)
            {
                // A name in the 附件 list that matches no "给排水" texture stops the whole build with a
                // KeyNotFoundException.
                var model = texturelist.FirstOrDefault(predicate => predicate.name == item);
                if (model == null)
                {
                    throw new System.Collections.Generic.KeyNotFoundException(string.Format("未能找到材质名称为“{0}”的项。", item));
                }
                textureids.Add(model.ID);
                // Every texture sharing model's typecdID is added, including model itself, which
                // was already added on the line above; each is read once below.
                var sameTypeTextures = from t in texturelist
                         where t.typecdID.Equals(model.typecdID)
                         select t;
                textureids.AddRange(from t in sameTypeTextures select t.ID);
            }
            //分类后&&抽取规格
            List<SpecificationsModel> bxModelList = new List<SpecificationsModel>();
            foreach (var item in textureids.Distinct())
            {
                // The specifications of each collected texture ID are gathered in the order of
                // textureids.
                var textureSpecifications = allspecificationslist.Where(predicate => predicate.textureId == item);
                foreach (var l in textureSpecifications)
                {
                    bxModelList.Add(l);
                }
            }
            #endregion

            //树形
            treeview_管道刷油.Nodes.Clear();
            // One top-level node is made for each textureType. Its children are "texture
            // specification" entries, and each child's Tag holds the texture ID and the
            // specification ID.
            foreach (var group in from textu in texturelist
                                  group textu by textu.textureType)
            {
                TreeNode node = new TreeNode();
                node.Name = group.Key;
                node.Text = group.Key;
                bool havaChild = false;
                foreach (var textureitem in group)
                {
                    var items = from spe in bxModelList
                                where spe.textureId == textureitem.ID
                                select spe;
                    foreach (var item in items)
                    {
                        TreeNode tn = new TreeNode();
                        tn.Tag = new string[] { textureitem.ID, item.ID };
                        tn.Text = string.Format("{0}  {1}", textureitem.name, item.name);
                        node.Nodes.Add(tn);
                        havaChild = true;
                    }
                }
                // A group with no matching specifications gets no node, so empty categories never
                // show in the tree.
                if (havaChild)
                    treeview_管道刷油.Nodes.Add(node);
            }
            // Every group is expanded, so all specification checkboxes are visible at once.
            treeview_管道刷油.ExpandAll();
        }

        #endregion
        #endregion  
    }
}
