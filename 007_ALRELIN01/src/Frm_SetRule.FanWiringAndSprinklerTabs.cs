/*
 * Builds two tabs of this rule-settings control from the WaterModel list held in obj: one for
 * 风机检查接线 rows and one for 喷头 rows. Each method first turns the items into rule rows, then sorts
 * and filters them. It binds the rows to a new grid and stores the same list in DataDics under the
 * tab's key. It then places a checkbox tree beside the grid in a split view and adds a save button
 * wired to the shared button_Click. Finally it fills the tree from alltexturelist and
 * allspecificationslist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        /// <summary>
        /// Groups the 风机 items into one row per texture and specification, then builds the 风机检查接线
        /// tab around those rows.
        /// </summary>
        private void AddControl_风机检查接线()
        {
            // Reserves the key with a null value so the later indexer assignment has an entry to
            // replace once the rows are built.
            if (!DataDics.ContainsKey("风机检查接线"))
            {
                DataDics.Add("风机检查接线", null);
            }
            List<RuleModel风机检查接线> listruler = new List<RuleModel风机检查接线>();
            var list = obj as List<WaterModel>;
            foreach (var item in list)
            {
                // Finds the item's texture by ID; only items whose texture type is 风机 go on to
                // become rows.
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID);
                //取材质ID没有类型
                if (texturemodel.textureType != "风机") continue;
                //校验规则列表里面是否已经存在此记录
                RuleModel风机检查接线 ruler = listruler.FirstOrDefault(predicate => predicate.textureID == item.TextureID && predicate.specificationName == item.SpecificationsName);
                //不存在资料规则
                if (ruler == null)
                {
                    ruler = new RuleModel风机检查接线(item.TextureID, item.TextureName, item.SpecificationsName);
                    listruler.Add(ruler);
                }
                // A row is keyed by texture ID plus specification name, so items with the same
                // pair share one row. Every matching item sets RuleID and the unit again, so the
                // last item decides them. SetValue receives each item's own calc and SystemID.
                ruler.RuleID = item.ProjectName;
                ruler.SetValue(item.calc, item.SystemID);
                // The unit is the Multiple of the item's project (its ProjectID).
                ruler.单位(this.allprojectlist.FirstOrDefault(predicate => predicate.ID == item.ProjectID).Multiple);
            }
            TabPage page = null;
            // The page is created only when no page with this key exists. Either way it is fetched
            // by key on the next step, so the controls always land on the page named 风机检查接线.
            if (!tabControl1.TabPages.ContainsKey("风机检查接线"))
            {
                page = new TabPage();
                page.Name = "风机检查接线";
                page.Text = "风机检查接线";
                tabControl1.TabPages.Add(page);
            }
            page = tabControl1.TabPages["风机检查接线"];

            var tv = new TreeView();
            tv.Dock = DockStyle.Fill;
            tv.CheckBoxes = true;
            tv.AfterCheck += new TreeViewEventHandler(treeview_AfterCheck);
            tv.Name = "treeview_通风排烟-风机检查接线";
            var dgv = new DataGridView();
            dgv.Name = "dgv_通风排烟-风机检查接线";
            dgv.Dock = DockStyle.Fill;
            var tagvalues = new Dictionary<string, object>();
            // The grid's Tag carries column names under the keys Hide and Disable, for code that
            // reads this grid's Tag.
            tagvalues.Add("Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "multiple" });
            tagvalues.Add("Disable", new string[] { "材质", "规格", "结算结果", "项目名称" });
            dgv.Tag = tagvalues;
            var dtnew = new List<RuleModel风机检查接线>();
            var regex = new Regex(@"\d+");
            // The second OrderBy (版本号) is the primary order. Because LINQ's OrderBy is stable, the
            // first ordering breaks ties using the first run of digits in 工程量. For example, "A12"
            // and "3" sort as 12 and 3, so "3" comes first. A blank 工程量 maps to 99999999999999999
            // and sorts last.
            foreach (var item in listruler.OrderBy(v => v.工程量.Trim() == "" ? 99999999999999999 : Convert.ToDouble(regex.Match(v.工程量).Value)).OrderBy(v=>v.版本号))
            {
                // Rows with an empty 工程量 are left out of both the grid and DataDics.
                if (string.IsNullOrEmpty(item.工程量)) continue;
                dtnew.Add(item);
            }
            dgv.DataSource = dtnew;
            // The grid and DataDics hold the same list object, so values edited in the grid's
            // cells change the rows stored in DataDics.
            DataDics["风机检查接线"] = dtnew;

            SplitContainer splitContainer = new SplitContainer();
            splitContainer.Dock = DockStyle.Fill;
            var panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.Controls.Add(tv);
            splitContainer.Panel1.Controls.Add(panel);
            splitContainer.Panel2.Controls.Add(dgv);
            panel.Width = 30;
            page.Controls.Add(splitContainer);

            var panelbottom = new Panel();
            panelbottom.Dock = DockStyle.Bottom;
            panelbottom.Height = 30;
            var btn = new Button();
            btn.Name = "bt_Save_风机检查接线";
            // Both save buttons share button_Click, and the Tag string is what differs between the
            // 风机检查接线 and 喷头 buttons.
            btn.Tag = "Save_Wind_风机检查接线";
            btn.Text = "保存风机检查接线";
            btn.AutoSize = true;
            btn.Location = new Point(10, 10);
            btn.Click += new System.EventHandler(this.button_Click);
            panelbottom.Controls.Add(btn);
            page.Controls.Add(panelbottom);

            SetCss(dgv);
            AddDGVEvent(dgv);

            tv.Nodes.Clear();
            // Adds one flat node for each 通风排烟 texture of type 其他 whose name contains both 风机 and
            // 检查接线. The node text joins the texture name with the name of its specification, and
            // the Tag holds that specification's ID.
            foreach (var textureitem in alltexturelist
                .Where(predicate => predicate.systemName == "通风排烟")
                .Where(predicate => predicate.textureType == "其他")
                .Where(predicate => predicate.name.Contains("风机"))
                .Where(predicate => predicate.name.Contains("检查接线")))
            {
                var texturemodel = textureitem as TextureModel;
                var spemodel = allspecificationslist.FirstOrDefault(predicate => predicate.TextureID == texturemodel.ID);


                var treenode = new TreeNode();
                treenode.Text = string.Format("{0} {1}", texturemodel.name, spemodel.name);
                treenode.Tag = spemodel.ID;
                tv.Nodes.Add(treenode);
            }
            tv.ExpandAll();
        }
        /// <summary>
        /// Builds the 喷头 tab from the duct rows of the same item list. Its rows are RuleModel风管保温 objects, and all
        /// of them take the system ID of 自动喷淋系统.
        /// </summary>
        private void AddControl_喷头()
        {
            if (!DataDics.ContainsKey("喷头"))
            {
                DataDics.Add("喷头", null);
            }
            List<RuleModel风管保温> listruler = new List<RuleModel风管保温>();
            var list = obj as List<WaterModel>;
            var syss = BllInstance.Systembll.GetSet("给排水");
            // Every row gets this one ID in SetValue rather than the item's own SystemID.
            var systemid = syss.FirstOrDefault(predicate => predicate.name == "自动喷淋系统").ID;

            // An existing row is reused only when it has the item's texture ID and a ProjectName
            // different from the item's. Otherwise a new row is created from fixed constructor
            // values, with the item's ProjectName as RuleID and that project's Multiple as the
            // unit.
            foreach (var item in list)
            {
                if (alltexturelist.FirstOrDefault(predicate => predicate.ID == item.TextureID).textureType != "风管") continue;
                //找到一个相同。但项目名称不同的材质。
                var ruler = listruler.FirstOrDefault(predicate => 0 == 1
                    || (predicate.textureID == item.TextureID && predicate.ProjectName != item.ProjectName)
                );
                //校验规则列表里面是否已经存在此记录
                if (ruler == null)
                {
                    ruler = new RuleModel风管保温(item.TextureID, item.TextureName, item.SpecificationsName, "5%", "1200", "2.4");
                    ruler.RuleID = item.ProjectName;
                    ruler.单位(this.allprojectlist.FirstOrDefault(predicate => predicate.ID == item.ProjectID).Multiple);
                    listruler.Add(ruler);
                }
                // SetValue runs for every item, whether its row was just created or reused.
                ruler.SetValue(item.calc, systemid);
            }


            TabPage page = null;
            if (!tabControl1.TabPages.ContainsKey("喷头"))
            {
                page = new TabPage();
                page.Name = "喷头";
                page.Text = "喷头";
                tabControl1.TabPages.Add(page);
            }
            page = tabControl1.TabPages["喷头"];

            var tv = new TreeView();
            tv.Dock = DockStyle.Fill;
            tv.CheckBoxes = true;
            tv.AfterCheck += new TreeViewEventHandler(treeview_AfterCheck);
            tv.Name = "treeview_通风排烟-风管增加喷头";
            var dgv = new DataGridView();
            dgv.Name = string.Format("dgv_通风排烟-风管增加喷头");
            dgv.Dock = DockStyle.Fill;
            var tagvalues = new Dictionary<string, object>();
            // Column names for hiding and locking; the 保温 and 漏光风 columns are among those hidden
            // on this tab.
            tagvalues.Add("Hide", new string[] { "systemid", "textureid", "specificationname", "calcs", "保温厚度", "保温工程量", "漏光风测试系数", "漏光风测试工程量", "multiple" });
            tagvalues.Add("Disable", new string[] { "材质", "规格", "喷头个数", "管道长度", "项目名称" });
            dgv.Tag = tagvalues;
            var dtnew = new List<RuleModel风管保温>();
            // As in the 风机 tab, the last OrderBy (RuleID) is the primary key and the digits of
            // 保温工程量 only break ties. Rows are then dropped when 计算式 is empty, not by the field
            // used for sorting.
            var regex = new Regex(@"\d+");
            foreach (var item in listruler
                .OrderBy(v => v.保温工程量.Trim() == "" ? 99999999999999999 : Convert.ToDouble(regex.Match(v.保温工程量).Value))
                .OrderBy(v => v.RuleID))
            {
                if (string.IsNullOrEmpty(item.计算式)) continue;
                dtnew.Add(item);
            }
            dgv.DataSource = dtnew;
            DataDics["喷头"] = dtnew;

            SplitContainer splitContainer = new SplitContainer();
            splitContainer.Dock = DockStyle.Fill;
            var panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.Controls.Add(tv);
            splitContainer.Panel1.Controls.Add(panel);
            splitContainer.Panel2.Controls.Add(dgv);
            panel.Width = 30;
            page.Controls.Add(splitContainer);

            var panelbottom = new Panel();
            panelbottom.Dock = DockStyle.Bottom;
            panelbottom.Height = 30;
            var btn = new Button();
            btn.Name = "bt_Save_喷头";
            btn.Tag = "Save_Water_风管增加喷头";
            btn.Text = "保存喷头";
            btn.AutoSize = true;
            btn.Location = new Point(10, 10);
            btn.Click += new System.EventHandler(this.button_Click);
            panelbottom.Controls.Add(btn);
            page.Controls.Add(panelbottom);

            SetCss(dgv);
            AddDGVEvent(dgv);

            tv.Nodes.Clear();
            //填充材质
            var textureitems = alltexturelist
                .Where(predicate => predicate.systemName == "给排水")
                .Where(predicate => predicate.textureType == "消防水")
                .Where(predicate => predicate.name == "喷头末端");

            // Lists each 喷头末端 texture ID in orderID order. Each one is followed at once by the IDs
            // from the same filtered set whose refrence points at it, so referenced textures sit
            // next to the texture they refer to.
            List<string> textures = new List<string>();
            foreach (var textureitem in textureitems.OrderBy(predicate => predicate.orderID))
            {
                textures.Add(textureitem.ID);
                //关联公式
                foreach (var textureitemrefrence in textureitems.Where(predicate => predicate.refrence == textureitem.ID).OrderBy(predicate => predicate.orderID))
                {
                    textures.Add(textureitemrefrence.ID);
                }

            }

            foreach (var textureid in textures)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == textureid);
                //创建材质树
                TreeNode textureroot = null;
                // Root nodes are keyed by texture name, so textures sharing a name share one root
                // and their specifications are appended under it.
                if (!tv.Nodes.ContainsKey(texturemodel.name))
                {
                    textureroot = new TreeNode();
                    textureroot.Name = texturemodel.name;
                    textureroot.Text = texturemodel.name;
                    tv.Nodes.Add(textureroot);
                }
                textureroot = tv.Nodes[texturemodel.name];
                foreach (var spemodel in allspecificationslist.Where(predicate => predicate.textureid == textureid))
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = spemodel.name;
                    tn.Tag = spemodel.ID;
                    // Under 喷头末端, the specification 无吊顶 DN15 starts checked.
                    if (textureroot.Text == "喷头末端" && tn.Text == "无吊顶 DN15")
                        tn.Checked = true;
                    textureroot.Nodes.Add(tn);
                }
            }

            //填充材质
            textureitems = alltexturelist
                .Where(predicate => predicate.systemName == "给排水")
                .Where(predicate => predicate.textureType == "供水")
                .Where(predicate => predicate.name.Contains("(喷淋)"));

            // A second pass does the same for 供水 textures whose name contains (喷淋). Here the
            // referencing IDs keep their source order rather than being sorted by orderID.
            textures = new List<string>();
            foreach (var textureitem in textureitems.OrderBy(predicate => predicate.orderID))
            {
                textures.Add(textureitem.ID);
                //关联公式
                foreach (var textureitemrefrence in textureitems.Where(predicate => predicate.refrence == textureitem.ID))
                {
                    textures.Add(textureitemrefrence.ID);
                }

            }

            foreach (var textureid in textures)
            {
                var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.ID == textureid);
                //创建材质树
                TreeNode textureroot = null;
                if (!tv.Nodes.ContainsKey(texturemodel.name))
                {
                    textureroot = new TreeNode();
                    textureroot.Name = texturemodel.name;
                    textureroot.Text = texturemodel.name;
                    tv.Nodes.Add(textureroot);
                }
                textureroot = tv.Nodes[texturemodel.name];
                foreach (var spemodel in allspecificationslist.Where(predicate => predicate.textureid == textureid))
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = spemodel.name;
                    tn.Tag = spemodel.ID;
                    // Under 镀锌钢管 卡箍(喷淋), DN25 starts checked.
                    if (textureroot.Text == "镀锌钢管 卡箍(喷淋)" && tn.Text == "DN25")
                        tn.Checked = true;
                    textureroot.Nodes.Add(tn);
                }
            }
            // Expands every root so all specification checkboxes show without clicking.
            tv.ExpandAll();
        }
    }
}
