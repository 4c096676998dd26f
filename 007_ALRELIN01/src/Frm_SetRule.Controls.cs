/*
 * Builds three rule-setting tabs on the control's tab control, each with a data grid bound to a
 * new list of rule models and a bottom panel holding a save button. Each builder stores the bound
 * list in DataDics under the tab's key, so reading DataDics returns the same list the grid edits.
 * SetCss then relabels headers from DGVShowNameDics and hides or greys columns listed in the
 * grid's Tag dictionary, and AddDGVEvent attaches the shared grid handlers. Each save button holds
 * a method name in Tag, which button_Click finds by reflection and invokes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using EnumCollection;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {

        /// <summary>
        /// Expects obj to be a non-empty List&lt;WaterModel&gt;, and gives the tab exactly one rule
        /// row carrying the first item's SystemID, next to a checkable tree with a single node.
        /// </summary>
        private void AddControl_空调系统调试()
        {
            // The key is reserved with null here and later replaced with the bound list, so it
            // exists even before the list is built.
            if (!DataDics.ContainsKey("空调系统调试"))
            {
                DataDics.Add("空调系统调试", null);
            }

            TabPage tabpage = null;
            // The page is created only when absent; the lookup by name after this block returns it
            // in both cases, so a repeat call adds a second set of controls to the existing page.
            if (!tabControl1.TabPages.ContainsKey("空调系统调试"))
            {
                tabpage = new TabPage();
                tabpage.Name = "空调系统调试";
                tabpage.Text = "空调系统调试";
                tabControl1.TabPages.Add(tabpage);
            }
            tabpage = tabControl1.TabPages["空调系统调试"];

            var treeview = new TreeView();
            treeview.Dock = DockStyle.Fill;
            treeview.CheckBoxes = true;
            treeview.AfterCheck += new TreeViewEventHandler(treeview_AfterCheck);
            treeview.Name = "treeview_通风排烟-空调系统调试";

            var dgv = new DataGridView();
            dgv.Name = "dgv_通风排烟-空调系统调试";
            dgv.Dock = DockStyle.Fill;
            // Column names come from the model's property names; "Hide" columns become invisible
            // and "Disable" columns become read-only and gray in SetCss.
            var dic = new Dictionary<string, object>()
            {
                {"Hide",new string[]{"systemid","textureid","specificationname","calcs"} },
                {"Disable",new string[]{"材质","规格","结算结果", "项目名称" } }
            };
            dgv.Tag = dic;

            var source = new List<RuleModel空调系统调试>();
            var tmp = new RuleModel空调系统调试();
            tmp.systemid = (this.obj as List<WaterModel>).FirstOrDefault().SystemID;
            source.Add(tmp);
            dgv.DataSource = source;

            // The list object stored here is the grid's data source, not a copy, so edits made in
            // the grid are visible through DataDics.
            DataDics["空调系统调试"] = source;

            // The tree goes in the left pane and the grid in the right; the save panel is added to
            // the page separately and docked at the bottom.
            var splitter = new SplitContainer();
            splitter.Dock = DockStyle.Fill;
            var p1 = new Panel();
            p1.Dock = DockStyle.Fill;
            p1.Controls.Add(treeview);
            splitter.Panel1.Controls.Add(p1);
            splitter.Panel2.Controls.Add(dgv);
            p1.Width = 30;
            tabpage.Controls.Add(splitter);

            var panel = new Panel();
            panel.Dock = DockStyle.Bottom;
            panel.Height = 30;
            var btn_Wind = new Button();
            btn_Wind.Name = "bt_Save_空调系统调试";
            // The Tag text must be the name of a parameterless non-public instance method on this
            // class, because button_Click invokes that method by name.
            btn_Wind.Tag = "Save_Wind_空调系统调试";
            btn_Wind.Text = "保存空调系统调试";
            btn_Wind.AutoSize = true;
            btn_Wind.Location = new Point(10, 10);
            btn_Wind.Click += button_Click;
            panel.Controls.Add(btn_Wind);
            tabpage.Controls.Add(panel);

            // SetCss reads the grid's Tag and the bound columns, so it runs only after both have
            // been set.
            SetCss(dgv);
            AddDGVEvent(dgv);

            treeview.Nodes.Clear();

            // Picks the texture named 系统调试 of type 其他 under system 通风排烟. The specification is then
            // matched on specification ID equal to that texture's ID, and the node shows
            // "texture-name spec-name" with the specification ID kept in Tag.
            var texturemodel = alltexturelist.FirstOrDefault(predicate => predicate.systemName == "通风排烟" && predicate.textureType == "其他" && predicate.name == "系统调试");
            var specificationsmodel = allspecificationslist.FirstOrDefault(p => p.ID == texturemodel.ID);
            var node = new TreeNode();
            node.Text = string.Format("{0} {1}", texturemodel.name, specificationsmodel.name);
            node.Tag = specificationsmodel.ID;

            treeview.Nodes.Add(node);
            treeview.ExpandAll();
        }

        /// <summary>
        /// Builds one row per WaterModel in obj, skipping items whose texture type is 防雷接地; each
        /// row receives the item's calc and SystemID through SetValue.
        /// </summary>
        private void AddControl_电系统调试()
        {
            if (!DataDics.ContainsKey("电系统调试")) DataDics.Add("电系统调试", null);
            var watersource = obj as List<WaterModel>;
            List<RuleModel电系统调试> bridgesource = new List<RuleModel电系统调试>();
            foreach (var item in watersource)
            {
                // The texture is matched on item.textureid, and its type decides whether the item
                // is skipped.
                var textuemodel = alltexturelist.FirstOrDefault(p => p.ID == item.textureid);

                if (textuemodel.textureType == "防雷接地") continue;

                var tmp = new RuleModel电系统调试(textuemodel, item.SpecificationsName);
                tmp.SetValue(new string[] { item.calc, item.SystemID });
                bridgesource.Add(tmp);
            }

            TabPage tabpage = null;
            if (!tabControl1.TabPages.ContainsKey("电系统调试"))
            {
                tabpage = new TabPage();
                tabpage.Name = "电系统调试";
                tabpage.Text = "电系统调试";
                tabControl1.TabPages.Add(tabpage);
            }
            tabpage = tabControl1.TabPages["电系统调试"];

            var dgv = new DataGridView();
            dgv.Name = string.Format("dgv_桥架-电系统调试");
            dgv.Dock = DockStyle.Fill;
            var dic = new Dictionary<string, object>()
            {
                {"Hide",new string[]{"systemid","textureid","specificationname","calcs"} },
                {"Disable",new string[]{"材质","规格","项目名称" } }
            };
            dgv.Tag = dic;

            // The grid and DataDics share this second list, which holds the same row objects as
            // bridgesource.
            var source = new List<RuleModel电系统调试>();
            foreach (var item in bridgesource)
            {
                source.Add(item);
            }
            dgv.DataSource = source;

            // Entries are pairs of [property name, header text] keyed by grid name, and SetCss
            // applies them. Each call appends the pairs again, so SetCss reapplies the same
            // headers more than once.
            if (!DGVShowNameDics.ContainsKey(dgv.Name)) DGVShowNameDics.Add(dgv.Name, new List<string[]>());
            DGVShowNameDics[dgv.Name].Add(new string[] { "桥架长度", "桥架长度(M)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "结构梁高", "结构梁高(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "距梁高度", "距梁高度(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "支架间距", "支架间距(M)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "单吊长度", "单吊长度(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "吊框长度", "吊框长度(mm)" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "支架单支重量", "支架单支重量KG" });
            DGVShowNameDics[dgv.Name].Add(new string[] { "支架总重", "支架总重KG" });
            DataDics["电系统调试"] = source;

            tabpage.Controls.Add(dgv);

            var p1 = new Panel();
            p1.Dock = DockStyle.Bottom;
            p1.Height = 30;

            var btn_Bridge = new Button();
            btn_Bridge.Name = "bt_Save_电系统调试";
            btn_Bridge.Tag = "Save_Bridge_电系统调试";
            btn_Bridge.Text = "保存电系统调试";
            btn_Bridge.AutoSize = true;
            btn_Bridge.Location = new Point(10, 10);
            btn_Bridge.Click += button_Click;
            p1.Controls.Add(btn_Bridge);
            tabpage.Controls.Add(p1);

            SetCss(dgv);
            AddDGVEvent(dgv);
        }

        /// <summary>
        /// Builds one row per ElectricalModel with the default value "2.50%". The project name is
        /// that of the item's box (ProjectID), multiple1 comes from the box's electrical basic set,
        /// and multiple2 comes from the item itself; those multiples and type are hidden columns.
        /// </summary>
        private void AddControl_电缆松弛度()
        {
            if (!DataDics.ContainsKey("电缆松弛度")) DataDics.Add("电缆松弛度", null);
            var electrical = obj as List<ElectricalModel>;
            // The basic set is fetched once before the loop, and each item's box is then matched
            // against it by ID.
            var allElectricalBasicModel = BllInstance.Electricalbasicbll.GetSet();
            var electricalsource = new List<RuleModel电缆松弛度>();
            foreach (var item in electrical)
            {
                var tmp = new RuleModel电缆松弛度(item.ExtName, "2.50%");
                tmp.SetValue(new string[] { item.ExtCalc, item.SystemID });
                tmp.projectName = allprojectlist.FirstOrDefault(p => p.ID == item.ProjectID).name;
                tmp.multiple1 = allElectricalBasicModel.FirstOrDefault(p => p.ID == item.ProjectID).Multiple;
                tmp.multiple2 = item.Multiple;
                tmp.type = item.type;
                electricalsource.Add(tmp);
            }

            TabPage tabpage = null;
            if (!tabControl1.TabPages.ContainsKey("电缆松弛度"))
            {
                tabpage = new TabPage();
                tabpage.Name = "电缆松弛度";
                tabpage.Text = "电缆松弛度";
                tabControl1.TabPages.Add(tabpage);
            }
            tabpage = tabControl1.TabPages["电缆松弛度"];

            var dgv = new DataGridView();
            dgv.Name = string.Format("dgv_强电-电缆松弛度");
            var dic = new Dictionary<string, object>()
            {
                {"Hide",new string[]{"systemid","textureid","specificationname","multiple1","multiple2","type","multiple"} },
                {"Disable",new string[]{"名称","项目名称" } }
            };
            dgv.Tag = dic;
            dgv.Dock = DockStyle.Fill;

            var source = new List<RuleModel电缆松弛度>();
            foreach (var item in electricalsource)
            {
                source.Add(item);
            }
            dgv.DataSource = source;

            tabpage.Controls.Add(dgv);

            var p1 = new Panel();
            p1.Dock = DockStyle.Bottom;
            p1.Height = 30;

            var btn_Electrical = new Button();
            btn_Electrical.Name = "bt_Save_电缆松弛度";
            btn_Electrical.Tag = "Save_Electrical_电缆松弛度";
            btn_Electrical.Text = "保存电缆松弛度";
            btn_Electrical.AutoSize = true;
            btn_Electrical.Location = new Point(10, 10);
            btn_Electrical.Click += button_Click;
            p1.Controls.Add(btn_Electrical);
            tabpage.Controls.Add(p1);

            SetCss(dgv);
            AddDGVEvent(dgv);
        }

        /// <summary>
        /// Saves each ticked row that has a quantity as a power row of its system's "附属工程"
        /// project (system type 电气): named as the cable, its formula the slack quantity, its
        /// multiple the box's times the circuit's, since the project's own multiple is 1. The rows
        /// an earlier save put under those projects are cleared first.
        /// </summary>
        void Save_Electrical_电缆松弛度()
        {
            Control[] dgv_电缆松弛度 = this.Controls.Find("dgv_强电-电缆松弛度", true);
            var dataGridView = dgv_电缆松弛度.FirstOrDefault() as DataGridView;
            List<RuleModel电缆松弛度> allmodel = dataGridView.DataSource as List<RuleModel电缆松弛度>;
            // Read fresh, as Save reads the specifications, so a second save from this page finds
            // the project the first one made.
            var allprojectlist = BllInstance.Projectbll.GetSet();
            var saveprojectlist = new List<ProjectModel>();
            var saveelectricallist = new List<ElectricalModel>();
            foreach (var item in allmodel.Where(predicate => predicate.勾选 && !string.IsNullOrEmpty(predicate.工程量)))
            {
                var firstprojectmodel = allprojectlist.FirstOrDefault(x => x.SystemID == item.systemid && x.name == "附属工程");
                if (firstprojectmodel == null)
                {
                    firstprojectmodel = saveprojectlist.FirstOrDefault(x => x.SystemID == item.systemid && x.name == "附属工程");
                    if (firstprojectmodel == null)
                    {
                        firstprojectmodel = new ProjectModel { ID = Guid.NewGuid().ToString(), name = "附属工程", SystemID = item.systemid, systemType = "电气", Unit = "倍" };
                        saveprojectlist.Add(firstprojectmodel);
                    }
                }
                saveelectricallist.Add(new ElectricalModel { ID = Guid.NewGuid().ToString(), TextureID = firstprojectmodel.ID, SystemID = item.systemid, ExtName = item.名称, ExtCalc = StaticHelper.RoundNumbers(item.工程量, 2), Multiple = item.EvaluateFormula(string.Format("({0})*({1})", item.multiple1, item.multiple2)), type = item.type, OrderID = string.Format("{0}.0", saveelectricallist.Count + 1), oprationType = OprationType.AutoMatic.ToString() });
            }
            if (!IsSave(saveelectricallist)) return;
            foreach (var projectmodel in allprojectlist.Where(x => x.name == "附属工程" && allmodel.Exists(p => p.systemid == x.SystemID)))
                BllInstance.Electricalbll.Delete(projectmodel.ID);
            foreach (var projectmodel in saveprojectlist) projectmodel.Multiple = "1";
            BllInstance.Projectbll.BulkCopy(saveprojectlist);
            foreach (var group in saveelectricallist.GroupBy(predicate => predicate.TextureID))
                BllInstance.Electricalbll.SaveBoxLoops(group.Key, group.ToList(), group.First().SystemID);
            NoticeBox.ShowBox("保存强电-电缆松弛度数据完毕！");
        }

        /// <summary>
        /// Every rule grid gets the same five handlers, so any per-grid behaviour has to come from
        /// the sender grid itself.
        /// </summary>
        private void AddDGVEvent(DataGridView dgv)
        {
            dgv.KeyDown += new KeyEventHandler(dgv_KeyDown);
            dgv.CellValueChanged += new DataGridViewCellEventHandler(dgv_CellValueChanged);
            dgv.SelectionChanged += new EventHandler(dgv_SelectionChanged);
            dgv.CellMouseDown += new DataGridViewCellMouseEventHandler(dgv_CellMouseDown);
            dgv.CellMouseUp += new DataGridViewCellMouseEventHandler(dgv_CellMouseUp);
        }

        /// <summary>
        /// Example: the Tag "Save_Bridge_电系统调试" looks up the method of that exact name. Instance
        /// and NonPublic are combined so that only private or internal instance methods are found,
        /// and the null argument array means the target takes no parameters.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            var methodname = btn.Tag.ToString();
            var t = GetType();
            var m = t.GetMethod(methodname, BindingFlags.Instance | BindingFlags.NonPublic);
            m.Invoke(this, null);
        }

        /// <summary>
        /// Applies header texts first, then moves 项目名称 to the first display position, then hides
        /// and disables columns using the Tag lists.
        /// </summary>
        private void SetCss(DataGridView dgv)
        {
            dgv.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            if (DGVShowNameDics.ContainsKey(dgv.Name))
            {
                var namelist = DGVShowNameDics[dgv.Name];
                foreach (var item in namelist)
                {
                    // The first element is the property name and the last is the header text; a
                    // one-element array would use the same string for both.
                    var field = item.FirstOrDefault();
                    var text = item.LastOrDefault();
                    // Pairs whose property is not a bound column are ignored, so the name list can
                    // be wider than the model.
                    if (dgv.Columns.Contains(field))
                    {
                        dgv.Columns[field].HeaderText = text;
                    }
                }
            }

            // Every grid passed here carries a Tag dictionary with both "Hide" and "Disable"
            // string arrays.
            var dic = dgv.Tag as Dictionary<string, object>;
            // Only the display order changes; the column's position in the Columns collection
            // stays the same.
            if (dgv.Columns.Contains("项目名称")) dgv.Columns["项目名称"].DisplayIndex = 0;
            foreach (DataGridViewColumn item in dgv.Columns)
            {
                //隐藏列
                if ((dic["Hide"] as string[]).Contains(item.Name)) item.Visible = false;
                //禁用列
                if ((dic["Disable"] as string[]).Contains(item.Name))
                {
                    // The gray background marks columns that the user cannot edit.
                    item.ReadOnly = true;
                    item.DefaultCellStyle.BackColor = Color.Gray;
                }
            }
        }

        public event SumHandle SumChange;

        /// <summary>
        /// All setup runs in Init when the control loads.
        /// </summary>
        private void Frm_SetRule_Load(object sender, EventArgs e)
        {
            Init();
        }
    }
}
