/*
 * Computes per-project quantities for several equipment tables from typed inputs and keeps them in
 * one list of per-project models. Load builds the grids from specification rows and positions and
 * restores saved projects, and LoadUI writes a chosen project into the boxes and grids. Input
 * changes run Calc methods through DoFunc. Each Calc ends in AddDics, which normalises the counts,
 * stores the inputs and rows in the project model and marks the form unsaved via SetImage. Saving
 * flattens all projects into cost-estimate records, merges their expressions per texture and
 * specification, and replaces stored records after confirmation.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 弱电交换机计算窗口
    /// </summary>
    public partial class Frm_弱电交换机计算窗口 : Form
    {
        private Frm_弱电交换机计算窗口()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            // A 20×20 solid red bitmap is stored in imageList1 under the key "Red". SetImage
            // assigns that key to any tab whose grid has no count at all, so the key text must
            // stay the same in both places.
            Bitmap bitmap = new Bitmap(20, 20);
            Graphics obj = Graphics.FromImage(bitmap);
            obj.FillRectangle(Brushes.Red, new Rectangle(0, 0, 20, 20));
            imageList1.Images.Add("Red", bitmap);
            // checkBox1 starts checked, and checkBox1_CheckedChanged mirrors this box into
            // TopMost.
            checkBox1.Checked = true;
        }

        /// <summary>
        /// 以所选系统打开窗口
        /// </summary>
        /// <param name="systemmodel">Load reads and button2_Click writes the saved projects under this system's ID.</param>
        public Frm_弱电交换机计算窗口(SystemModel systemmodel) : this()
        {
            this.systemmodel = systemmodel;
        }

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// One entry per project name, holding that project's text-box inputs, multiple and saved
        /// rows per tab. Load restores it, LoadUI and AddDics read and write it, and button2_Click
        /// serialises it back to the dictionary store.
        /// </summary>
        private List<WeakCurrentSwitchBasicModel> weakcurrentswitchbasiclist = null;
        /// <summary>
        /// Specification rows per category key. Each string[] is read as [0] specification, [1]
        /// calculation field and [2] the row's name1. The Load methods index this dictionary by
        /// key, so a missing category key throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, List<string[]>> name1dics;
        private SystemModel systemmodel;
        /// <summary>
        /// Paired by index with the specification rows: row i of every table takes name2s[i] as its
        /// second constructor argument.
        /// </summary>
        private string[] name2s = { };
        /// <summary>
        /// Save-time buffers. allsaveprojectlist, weakcurrentbasiclist, weakcurrentlist and
        /// multipledics are recreated at the start of each save and filled by AddData. multipledics
        /// maps each new record's ID to its project's multiple.
        /// </summary>
        private List<ProjectModel> allsaveprojectlist;
        private List<WeakCurrentBasicModel> weakcurrentbasiclist;
        private List<WeakCurrentModel> weakcurrentlist;
        private Dictionary<string, string> multipledics;
        /// <summary>
        /// Texture and specification lists loaded at save time; AddData searches them for the
        /// texture that belongs to a specification name.
        /// </summary>
        private List<TextureModel> texturelist;
        private List<SpecificationsModel> specificationlist;
        /// <summary>
        /// Invoked from FormClosing, and only when issaved is true.
        /// </summary>
        public Action SavedAction;
        /// <summary>
        /// Created on the first successful txt_Multiple focus loss from the drawing centre, then
        /// reused for every later link of the multiple.
        /// </summary>
        private Step step = null;
        /// <summary>
        /// Set true by SetImage, which runs whenever a table is rebuilt or recalculated;
        /// FormClosing uses it to decide whether SavedAction runs.
        /// </summary>
        private bool issaved = false;
        /// <summary>
        /// Pending key names. Add_BlockToCenter joins them into the block's symbol name and clears
        /// the list after one use.
        /// </summary>
        private List<string> keydownlist = new List<string>();

        private IContainer components = null;
        private Panel panel2;
        private Label label1;
        private Label label2;
        private TextBox txt_Multiple;
        private Panel panel1;
        private GroupBox groupBox1;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private Label label4;
        private TextBox textBox4;
        private TextBox textBox3;
        private Label label5;
        private TabControl tabControl1;
        private TabPage tp_光纤配线架;
        private DataGridView dgv_光纤配线架;
        private TabPage tp_光纤收发器;
        private TabPage tp_交换机;
        private GroupBox groupBox2;
        private Label label7;
        private TextBox textBox6;
        private TextBox textBox8;
        private Label label8;
        private Label label9;
        private TextBox textBox7;
        private Panel panel4;
        private Panel panel3;
        private DataGridView dgv_光纤收发器;
        private DataGridView dgv_交换机;
        private TabPage tp_POE交换机;
        private DataGridView dgv_POE交换机;
        private TabPage tp_路由器;
        private DataGridView dgv_路由器;
        private TabPage tp_核心交换机;
        private DataGridView dgv_核心交换机;
        private TabPage tp_网络配线架;
        private DataGridView dgv_网络配线架;
        private TabPage tp_语音配线架;
        private DataGridView dgv_语音配线架;
        private Button button1;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private CheckBox ck_光电互转;
        private CheckBox ck_考虑成本;
        private TabPage tp_机柜;
        private DataGridView dgv_机柜;
        private Button button2;
        private Label label3;
        private ComboBox comboBox1;
        private Button button3;
        private ImageList imageList1;
        private CheckBox checkBox1;
        private Label label6;
        private TextBox textBox1;

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm_弱电交换机计算窗口_Load(object sender, EventArgs e)
        {
            // The specification rows and positions must be loaded before any Load method runs,
            // because every table is built from name1dics and name2s.
            name1dics = BllInstance.Specificationsbll.GetSwitchboardSpecifications();
            name2s = BllInstance.Specificationsbll.GetSwitchboardPositions();
            // Resets to "0" any of the six input boxes whose text the calculator rejects, before
            // the first calculation reads them.
            CheckCalc();
            // Initial build of the tables. DoFunc runs these in order and then the cabinet
            // calculation, before any saved project is restored.
            Action[] funcs = { Load光纤配线架, Load光纤收发器, Load交换机, LoadPOE交换机, Load网络配线架, Load语音配线架 };
            DoFunc(funcs);
            // Must follow the table build: it only changes columns that the bound lists generated,
            // and then it sets each tab image.
            SetCss();
            // The two tabs are taken out of the control, so later loops over tabControl1.TabPages
            // and tabControl1.Controls skip them.
            tabControl1.TabPages.Remove(tp_路由器);
            tabControl1.TabPages.Remove(tp_核心交换机);
            comboBox1.LostFocus += comboBox1_LostFocus;

            // Saved projects are read under the key "弱电交换机" and systemmodel.ID, the same pair
            // button2_Click writes, so systemmodel must be set before the form loads.
            var systemmodel_dic = BllInstance.Dictionarybll.GetModel("弱电交换机", systemmodel.ID);
            if (systemmodel_dic != null)
            {
                object value = StaticHelper.BinaryDeserialize(systemmodel_dic.value);
                if (value != null)
                {
                    // The as-cast yields null when the stored object is not a
                    // List<WeakCurrentSwitchBasicModel>; the null check further down then falls
                    // back to an empty list.
                    weakcurrentswitchbasiclist = value as List<WeakCurrentSwitchBasicModel>;
                    // The combo items are the model objects themselves. With DisplayMember set to
                    // projectname, comboBox1.Text is the project name, which every lookup in this
                    // form uses as its key.
                    comboBox1.Items.Clear();
                    foreach (var item in weakcurrentswitchbasiclist)
                    {
                        comboBox1.Items.Add(item);
                    }
                    comboBox1.DisplayMember = "projectname";//设置ComboBox控件项的显示值成员为Text
                    comboBox1.ValueMember = "id";//设置ComboBox控件项的实际值成员为Value
                    // Selecting the first project raises SelectedIndexChanged, whose handler
                    // restores that project's inputs and rows through LoadUI.
                    if (weakcurrentswitchbasiclist.Count > 0) comboBox1.SelectedIndex = 0;
                   
                }
            }
            // Guarantees a non-null list when nothing was saved or the stored value had another
            // type; LoadUI, AddDics and the save loop rely on it.
            if (weakcurrentswitchbasiclist == null) weakcurrentswitchbasiclist = new List<WeakCurrentSwitchBasicModel>();
            // button2's colour is the unsaved marker, with red meaning pending changes. The builds
            // above turned it red through SetImage, so it is reset here and a freshly loaded form
            // shows as saved.
            button2.BackColor = this.BackColor;

            txt_Multiple.LostFocus += txt_Multiple_LostFocus;
            // Each tab's image is taken from the list its grid is bound to. A tab whose grid has
            // no DataSource is checked against an empty list and therefore gets the red image.
            foreach (TabPage item in tabControl1.TabPages)
            {
                var switchlist = new List<WeakCurrentSwitchModel>();
                foreach (Control control in item.Controls)
                {
                    if (control is DataGridView)
                    {
                        var datasource = (control as DataGridView).DataSource;
                        if (datasource != null)
                        {
                            switchlist = datasource as List<WeakCurrentSwitchModel>;
                            break;
                        }
                    }
                }
                SetImage(item, switchlist);
            }
            button2.BackColor = this.BackColor;
            // Each input box registers the system model, this form and itself with BasicCADFunc
            // whenever it gains focus.
            new TextBox[] { textBox1, textBox3, textBox4, textBox6, textBox7, textBox8, txt_Multiple }.ToList().ForEach(p=>p.GotFocus+= textBox_GotFocus);
        }
        private void textBox_GotFocus(object sender, EventArgs e)
        {
            // Clears BasicCADFunc's data first, so values set for a previously focused control do
            // not carry over to this one.
            BasicCADFunc.CLearData();
            BasicCADFunc.SetData("SystemModel", systemmodel);
            BasicCADFunc.SetForm(this);
            BasicCADFunc.SetControl(sender as Control);
        }

        #region 事件

        /// <summary>
        /// 倍数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Multiple_LostFocus(object sender, EventArgs e)
        {
            // An empty multiple with a linked Tag offers to remove the linked drawing blocks.
            // Answering Yes calls StaticHelper.DeleteTagEntities on the box and puts "1" back, so the value
            // linked and stored below is not empty in that case.
            if (string.IsNullOrEmpty(txt_Multiple.Text.Trim()))
            {
                if (txt_Multiple.Tag != null)
                {
                    var dialogResult = NoticeBox.ShowBox(null, "检测到倍数为空，是否删除CAD中关联的图块？", MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        StaticHelper.DeleteTagEntities(this.txt_Multiple);
                        txt_Multiple.Text = "1";
                    }
                }
            }
            // Full-width brackets are turned into ASCII brackets, so the stored multiple only
            // contains the ASCII form.
            txt_Multiple.Text = txt_Multiple.Text.Replace("【", "[").Replace("】", "]");
            // The step is built once from DBFunction.GetCenter. If that throws, the error goes to
            // StaticHelper.LogException and a message box, and the handler returns without linking or
            // storing the multiple. A null centre leaves step null and the handler goes on.
            if (step == null)
            {
                try
                {
                    double[] cen = DBFunction.GetCenter();
                    if (cen != null)
                        step = new Step(cen);
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                    string message = ex.Message;
                    var messageResult = MessageBox.Show(message);
                    return;
                }
            }
            // Only a non-empty multiple is passed to StaticHelper.AddManualInputMarkers, together with the system
            // name and the label "倍数".
            if (!string.IsNullOrEmpty(txt_Multiple.Text.Trim()))
                StaticHelper.AddManualInputMarkers(txt_Multiple, "倍数", systemmodel.name, "弱电智能化-交换机", "倍数", null, step);
            // The project is found by the trimmed combo text. When no project matches, the typed
            // multiple is not stored here; it only reaches a model when AddDics next runs.
            WeakCurrentSwitchBasicModel basicmodel = weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text.Trim());
            if (basicmodel != null) basicmodel.multiple = (sender as TextBox).Text.Trim();
        }

        /// <summary>
        /// Comobox切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // LoadUI ends in SetImage, which turns button2 red. Restoring the previous colour
            // keeps a mere project switch from marking the form unsaved.
            Color backTemp;
            backTemp = button2.BackColor;
            LoadUI();
            button2.BackColor = backTemp;
        }

        /// <summary>
        /// 根据弱电交换机CAD数据加载窗口
        /// </summary>
        private void LoadUI()
        {
            // An empty combo text means no project, so nothing is loaded or reset.
            if (!string.IsNullOrEmpty(comboBox1.Text.Trim()))
            {
                if (weakcurrentswitchbasiclist == null) weakcurrentswitchbasiclist = new List<WeakCurrentSwitchBasicModel>();
                // Matches on the untrimmed text. A name not yet in the list gets a new model here
                // that carries only the project name.
                WeakCurrentSwitchBasicModel weakcurrentswitchbasicmodel = weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text);
                if (weakcurrentswitchbasicmodel == null)
                {
                    weakcurrentswitchbasicmodel = new WeakCurrentSwitchBasicModel();
                    weakcurrentswitchbasicmodel.projectname = comboBox1.Text;
                    weakcurrentswitchbasiclist.Add(weakcurrentswitchbasicmodel);
                }
                // The change handlers are detached while saved values are written into the boxes.
                // Otherwise each assignment would start its own recalculation and write
                // half-restored inputs back into the project model through AddDics.
                textBox1.TextChanged -= textBox1_TextChanged;
                textBox3.TextChanged -= textBox3_TextChanged;
                textBox4.TextChanged -= textBox4_TextChanged;
                radioButton1.CheckedChanged -= radioButton_CheckedChanged;
                radioButton2.CheckedChanged -= radioButton_CheckedChanged;
                textBox6.TextChanged -= textBox6_TextChanged;
                textBox7.TextChanged -= textBox7_TextChanged;
                textBox8.TextChanged -= textBox8_TextChanged;
                ck_考虑成本.CheckedChanged -= ck_CheckedChanged;
                ck_光电互转.CheckedChanged -= ck_CheckedChanged;
                textBox1.Text = weakcurrentswitchbasicmodel.monitoringTerminalPoint;
                txt_Multiple.Text = weakcurrentswitchbasicmodel.multiple;
                // The Tag holds what StaticHelper.BinaryDeserialize returns for the saved multiplelocation;
                // button3_Click and the double-click overlay read it from there.
                txt_Multiple.Tag = StaticHelper.BinaryDeserialize(weakcurrentswitchbasicmodel.multiplelocation);
                textBox4.Text = weakcurrentswitchbasicmodel.opticalFiberCoreNumber;
                textBox3.Text = weakcurrentswitchbasicmodel.speechLargeLogarithms;
                radioButton1.Checked = weakcurrentswitchbasicmodel.isSingleMode;
                textBox6.Text = weakcurrentswitchbasicmodel.endPointOfNetPort;
                textBox7.Text = weakcurrentswitchbasicmodel.wirelessAPTerminalLocation;
                textBox8.Text = weakcurrentswitchbasicmodel.terminalPointOfSpeech;
                // Each restored box is checked once, so a formula the calculator rejects shows a
                // red background right away.
                foreach (TextBox textbox in new TextBox[] { textBox1, txt_Multiple, textBox3, textBox4, textBox6, textBox7, textBox8 })
                {
                    CheckCalc(textbox);
                }
                // Both boxes are set while ck_CheckedChanged is detached. Their mutual exclusion
                // is therefore not applied here, and the stored values are taken as they are.
                ck_考虑成本.Checked = weakcurrentswitchbasicmodel.isConsiderationCost;
                ck_光电互转.Checked = weakcurrentswitchbasicmodel.isOptoelectronicConversion;
                textBox1.TextChanged += textBox1_TextChanged;
                textBox3.TextChanged += textBox3_TextChanged;
                textBox4.TextChanged += textBox4_TextChanged;
                radioButton1.CheckedChanged += radioButton_CheckedChanged;
                radioButton2.CheckedChanged += radioButton_CheckedChanged;
                textBox6.TextChanged += textBox6_TextChanged;
                textBox7.TextChanged += textBox7_TextChanged;
                textBox8.TextChanged += textBox8_TextChanged;
                ck_考虑成本.CheckedChanged += ck_CheckedChanged;
                ck_光电互转.CheckedChanged += ck_CheckedChanged;
                // A full rebuild: every Load replaces its grid's list with fresh rows, and DoFunc
                // then runs the cabinet calculation.
                Action[] funcs = { Load机柜, Load光纤配线架, Load光纤收发器, Load交换机, LoadPOE交换机, Load网络配线架, Load语音配线架 };
                DoFunc(funcs);

                // Saved rows then replace the fresh ones, tab by tab, looked up by the stored tab
                // name. Setting DataSource to null first forces the grid to rebind even when the
                // same list object is assigned.
                foreach (var item in weakcurrentswitchbasicmodel.weakcurrentswitchtablist)
                {
                    var tabpage = tabControl1.TabPages[item.tabname];
                    foreach (Control control in tabpage.Controls)
                    {
                        if (control is DataGridView)
                        {
                            var dataGridView = control as DataGridView;
                            dataGridView.DataSource = null;
                            dataGridView.DataSource = item.weakcurrentswitchlist;
                            SetImage(tabpage, item.weakcurrentswitchlist);
                        }
                    }
                }
                // Headers, hidden columns and tab images are applied again after the rebinding
                // above.
                SetCss();
            }
        }

        /// <summary>
        /// comboBox1的LostFocus事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_LostFocus(object sender, EventArgs e)
        {
            // A typed name that matches no item's projectname exactly, after trimming, becomes a
            // new combo entry with a fresh GUID id. LoadUI then finds or creates its list entry by
            // name.
            string projecttext = comboBox1.Text.Trim();
            if (!string.IsNullOrEmpty(projecttext))
            {
                bool flag = true;
                foreach (var item in comboBox1.Items)
                {
                    if ((item as WeakCurrentSwitchBasicModel).projectname == projecttext)
                    {
                        flag = false;
                        break;
                    }
                }

                if (flag)
                {
                    var weakcurrentswitchbasicmodel = new WeakCurrentSwitchBasicModel();
                    weakcurrentswitchbasicmodel.id = Guid.NewGuid().ToString();
                    weakcurrentswitchbasicmodel.projectname = projecttext;
                    comboBox1.Items.Add(weakcurrentswitchbasicmodel);

                    comboBox1.DisplayMember = "projectname";//设置ComboBox控件项的显示值成员为Text
                    comboBox1.ValueMember = "id";//设置ComboBox控件项的实际值成员为Value
                    LoadUI();
                }
            }
        }
        #endregion
        #region 计算

        /// <summary>
        /// 加载机柜
        /// </summary>
        private void Load机柜()
        {
            // The category "机柜" must exist in name1dics.
            List<string[]> list = name1dics["机柜"];
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            // The row count is the larger of the specification count and the position count, and a
            // missing entry on either side becomes an empty string. Example: 3 specification rows
            // and 5 positions give 5 rows, and the last two have an empty name1 and calculation
            // field.
            for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    name1 = list[i][2];
                    calc = list[i][1];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                // SetID receives the specification and calculation field from columns 0 and 1 of
                // the specification row.
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_机柜.DataSource = weakcurrentswitchlist;
            // Only the cabinet table sets its tab image here. The other Load methods leave that to
            // SetCss, or to their Calc through AddDics.
            SetImage(tp_机柜, weakcurrentswitchlist);
        }

        /// <summary>
        /// 计算机柜
        /// </summary>
        private void Calc机柜()
        {
            // Every flagged row of the current project's other tabs counts as one device of 1U,
            // its count1 evaluated by the calculator ("2+1" counts 3). The cabinet whose first
            // number is the smallest at least that total gets count1 "1"; when none is big enough,
            // the largest one gets as many as are needed. The project's stored rows are read, so
            // the result is the same before and after LoadUI rebinds the saved rows.
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = dgv_机柜.DataSource as List<WeakCurrentSwitchModel>;
            if (weakcurrentswitchlist != null)
            {
                Clearlist(weakcurrentswitchlist);
                int 设备数 = 0;
                bool flag = false;
                var weakcurrentswitchbasicmodel = weakcurrentswitchbasiclist == null ? null : weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text);
                if (weakcurrentswitchbasicmodel != null && weakcurrentswitchbasicmodel.weakcurrentswitchtablist != null)
                {
                    foreach (var tabmodel in weakcurrentswitchbasicmodel.weakcurrentswitchtablist.Where(predicate => predicate.tabname != tp_机柜.Name))
                    {
                        foreach (var item in tabmodel.weakcurrentswitchlist.Where(predicate => predicate.flag && !string.IsNullOrEmpty(predicate.count1)))
                        {
                            int number;
                            var count1 = Calculator.Calculator.GetCalc(item.count1, ref flag);
                            if (flag && int.TryParse(count1, out number)) 设备数 += number;
                        }
                    }
                }
                Regex regex = new Regex(@"\d+");
                WeakCurrentSwitchModel 机柜 = null, 最大机柜 = null;
                foreach (var item in weakcurrentswitchlist.Where(predicate => !string.IsNullOrEmpty(predicate.name1)))
                {
                    var num = regex.Match(item.name1);
                    if (string.IsNullOrEmpty(num.Value)) continue;
                    int u = int.Parse(num.Value);
                    if (u >= 设备数 && (机柜 == null || u < int.Parse(regex.Match(机柜.name1).Value))) 机柜 = item;
                    if (最大机柜 == null || u > int.Parse(regex.Match(最大机柜.name1).Value)) 最大机柜 = item;
                }
                if (设备数 > 0)
                {
                    if (机柜 != null) 机柜.count1 = "1";
                    else if (最大机柜 != null) 最大机柜.count1 = ((设备数 + int.Parse(regex.Match(最大机柜.name1).Value) - 1) / int.Parse(regex.Match(最大机柜.name1).Value)).ToString();
                }
                SetImage(tp_机柜, weakcurrentswitchlist);
            }
        }

        /// <summary>
        /// 加载光纤配线架
        /// </summary>
        private void Load光纤配线架()
        {
            // Same row pairing as Load机柜, for the key "光纤配线架".
            List<string[]> list = name1dics["光纤配线架"];
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    calc = list[i][1];
                    name1 = list[i][2];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_光纤配线架.DataSource = weakcurrentswitchlist;
        }

        /// <summary>
        /// 计算光纤配线架
        /// </summary>
        private void Calc光纤配线架()
        {
            // Recomputes the fibre table in place on the bound list. Without such a list the work
            // is skipped and AddDics receives null, so it stores and marks nothing.
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = dgv_光纤配线架.DataSource as List<WeakCurrentSwitchModel>;
            if (weakcurrentswitchlist != null)
            {
                Clearlist(weakcurrentswitchlist);
                // textBox4 gives the required number. CheckCalc returns 0 for an empty, invalid or
                // non-positive value.
                int multiple = CheckCalc(textBox4);
                bool isSingleMode = radioButton1.Checked;
                string 光纤 = string.Empty;
                Regex regex = new Regex(@"\d+");
                // maxnumber ends as the smallest first number in a name that is at least the
                // required count. Only "终端盒" names count when 光电互转 is checked, otherwise only
                // "配线架" names. Names with 12, 24 and 48 and a requirement of 20 give 24; a
                // requirement of 0 leaves int.MaxValue.
                int maxnumber = int.MaxValue;
                foreach (var item in weakcurrentswitchlist.Where(predicate => !string.IsNullOrEmpty(predicate.name1)))
                {
                    if (item.name1.Contains(ck_光电互转.Checked ? "终端盒" : "配线架"))
                    {
                        // Only the first run of digits in each name is compared, so a name whose
                        // first number is something else is judged on that number.
                        var num = regex.Match(item.name1);
                        if (!string.IsNullOrEmpty(num.Value))
                        {
                            if (multiple != 0 && int.Parse(num.Value) < maxnumber && int.Parse(num.Value) >= multiple) maxnumber = int.Parse(num.Value);

                        }
                    }
                }
                //满足1台光纤配线架：光纤熔接、尾纤按光纤芯数
                //不满足1台光纤配线架：光纤熔接、光纤耦合器按光纤芯数
                List<string> calclist = new List<string> { "光纤熔接 尾纤", "光纤耦合器" };
                // calclist holds the name2 entries whose count2 gets the required count, and
                // calclist2 those whose count3 gets it. Both start with the same two entries, and
                // the mode and check boxes add more. Matching is by whole string, so these must
                // equal the name2 text exactly, including the double space in the 光模块 entries.
                List<string> calclist2 = new List<string> { "光纤熔接 尾纤", "光纤耦合器" };
                //单模
                if (isSingleMode)
                {
                    //光电互转
                    if (ck_光电互转.Checked)
                    {
                        // With 光电互转 checked, count3 gains only the splice entry, while count2 also
                        // gains the link test.
                        calclist.AddRange(new string[] { "光纤熔接 单模", "链路测试 光纤 单模" });
                        calclist2.AddRange(new string[] { "光纤熔接 单模" });
                    }
                    else
                    {
                        // With neither check box, count3 keeps only the two common entries. With
                        // 考虑成本, both columns gain the optical module, and count3 also gains the
                        // patch cord and the link test.
                        if (!ck_考虑成本.Checked)
                        {
                            calclist.AddRange(new string[] { "光纤熔接 单模", "链路测试 光纤 单模" });
                        }
                        else
                        {
                            calclist.AddRange(new string[] { "光纤熔接 单模", "光模块  单模" });
                            calclist2.AddRange(new string[] { "光纤熔接 单模", "光模块  单模", "跳线 光纤 单模", "链路测试 光纤 单模" });
                        }
                    }

                }
                //多模
                else
                {
                    //光电互转
                    if (ck_光电互转.Checked)
                    {
                        calclist.AddRange(new string[] { "光纤熔接 多模", "链路测试 光纤 多模" });
                        calclist2.AddRange(new string[] { "光纤熔接 多模" });
                    }
                    else
                    {
                        if (!ck_考虑成本.Checked)
                        {
                            calclist.AddRange(new string[] { "光纤熔接 多模", "链路测试 光纤 多模" });
                        }
                        else
                        {
                            calclist.AddRange(new string[] { "光纤熔接 多模", "光模块  多模" });
                            calclist2.AddRange(new string[] { "光纤熔接 多模", "光模块  多模", "跳线 光纤 多模", "链路测试 光纤 多模" });
                        }
                    }
                }
                // Every row is scored, not only the matching kind. A row is flagged with count1
                // "1" when its first number equals maxnumber, and count2 and count3 get the
                // required count where name2 is listed. With a requirement of 20, a row whose
                // first number is 24 is flagged and the "光纤耦合器" row gets "20".
                foreach (var item in weakcurrentswitchlist)
                {
                    var num = regex.Match(item.name1);
                    item.flag = num.Value == maxnumber.ToString();
                    item.count1 = item.flag ? "1" : string.Empty;
                    item.count2 = calclist.Contains(item.name2) ? multiple.ToString() : string.Empty;
                    item.count3 = calclist2.Contains(item.name2) ? multiple.ToString() : string.Empty;
                }
            }
            // AddDics runs after the update, so the normalised counts and current inputs are
            // written to the selected project.
            AddDics(tp_光纤配线架, weakcurrentswitchlist);
        }

        /// <summary>
        /// 加载光纤收发器
        /// </summary>
        private void Load光纤收发器()
        {
            // Same row pairing as Load机柜, for the key "光纤收发器"; the tab image is left to later
            // calls.
            List<string[]> list = name1dics["光纤收发器"];
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    string[] temp = list[i];
                    calc = temp[1];
                    name1 = list[i][2];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_光纤收发器.DataSource = weakcurrentswitchlist;
        }

        /// <summary>
        /// 计算光纤收发器
        /// </summary>
        private void Calc光纤收发器()
        {
            // Rows are reset first. Then, only with 光电互转 checked, rows named like the first row
            // containing "1光4电" get count1 "1+1", and rows whose name2 is "跳线 光纤 单模" or "跳线 光纤
            // 多模", matching the mode, get count2 "2". The loop body runs once.
            List<WeakCurrentSwitchModel> dics = dgv_光纤收发器.DataSource as List<WeakCurrentSwitchModel>;
            if (dics != null)
            {
                Clearlist(dics);
                bool isSingleMode = radioButton1.Checked;
                string value1 = Guid.NewGuid().ToString();
                while (true)
                {
                    // value1 starts as a fresh GUID string, which no name1 equals. Without a
                    // "1光4电" row, or with 光电互转 unchecked, count1 therefore stays null on every
                    // row.
                    value1 = System.Guid.NewGuid().ToString();
                    List<string> calclist = new List<string>();
                    List<string> calclist2 = new List<string>();
                    if (ck_光电互转.Checked)
                    {
                        //为了根据规格区分光纤收发器的规格，1光4电和1光2电需要进行双口，此处计算字段需要随机值与之对比
                        //不为空则为了计算用的随机值
                        var weakcurrentswitchmodel = dics.FirstOrDefault(predicate => predicate.name1.Contains("1光4电"));
                        if (weakcurrentswitchmodel != null) value1 = weakcurrentswitchmodel.name1;
                        if (isSingleMode) { calclist.AddRange(new string[] { "跳线 光纤 单模" }); calclist2.AddRange(new string[] { "" }); }
                        else { calclist.AddRange(new string[] { "跳线 光纤 多模" }); calclist2.AddRange(new string[] { "" }); }
                    }

                    foreach (var item in dics)
                    {
                        // count3 is set to null on every row, so this table never adds "机房设备"
                        // records when saving.
                        item.count1 = (item.name1 == value1) ? "1+1" : null;
                        item.count2 = item.count3 = null;
                        if (!string.IsNullOrEmpty(item.name2))
                        {
                            if (calclist.Contains(item.name2)) item.count2 = "2";
                        }
                    }
                    break;
                }
            }
            AddDics(tp_光纤收发器, dics);
        }

        /// <summary>
        /// 加载交换机
        /// </summary>
        private void Load交换机()
        {
            // Same row pairing as Load机柜, for the key "交换机".
            List<string[]> list = name1dics["交换机"];
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    calc = list[i][1];
                    name1 = list[i][2];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_交换机.DataSource = weakcurrentswitchlist;
        }

        /// <summary>
        /// 计算交换机
        /// </summary>
        private void Calc交换机()
        {
            // The network port points (textBox6) are served by switches: as many of the largest
            // port count as fill up, and for the rest the smallest switch that holds it. When both
            // are the same switch its count1 reads "n+1", so 60 ports with 24-port switches only
            // give "2+1".
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = dgv_交换机.DataSource as List<WeakCurrentSwitchModel>;
            if (weakcurrentswitchlist != null)
            {
                Clearlist(weakcurrentswitchlist);
                int 网口终端点 = CheckCalc(textBox6);
                Regex regex = new Regex(@"\d+");
                var ports = weakcurrentswitchlist.Where(predicate => !string.IsNullOrEmpty(predicate.name1) && regex.IsMatch(predicate.name1)).ToList();
                if (网口终端点 > 0 && ports.Count > 0)
                {
                    var 最大 = ports.OrderByDescending(predicate => int.Parse(regex.Match(predicate.name1).Value)).First();
                    int 最大口数 = int.Parse(regex.Match(最大.name1).Value);
                    int 整台 = 网口终端点 / 最大口数, 余数 = 网口终端点 % 最大口数;
                    var 余数交换机 = 余数 == 0 ? null : ports.Where(predicate => int.Parse(regex.Match(predicate.name1).Value) >= 余数).OrderBy(predicate => int.Parse(regex.Match(predicate.name1).Value)).First();
                    List<string> counts = new List<string>();
                    if (整台 > 0) counts.Add(整台.ToString());
                    if (余数交换机 == 最大) counts.Add("1");
                    if (counts.Count > 0) 最大.count1 = string.Join("+", counts);
                    if (余数交换机 != null && 余数交换机 != 最大) 余数交换机.count1 = "1";
                }
            }
            AddDics(tp_交换机, weakcurrentswitchlist);
        }

        /// <summary>
        /// 计算POE交换机
        /// </summary>
        private void CalcPOE交换机()
        {
            // The wireless AP points (textBox7) and the monitoring points (textBox1) are powered
            // by PoE switches. The smallest one that holds them all gets count1 "1"; otherwise the
            // largest gets as many as are needed. The count is a plain integer, as Calc网络配线架
            // parses it with int.Parse.
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = dgv_POE交换机.DataSource as List<WeakCurrentSwitchModel>;
            if (weakcurrentswitchlist != null)
            {
                Clearlist(weakcurrentswitchlist);
                int 终端点 = CheckCalc(textBox7) + CheckCalc(textBox1);
                Regex regex = new Regex(@"\d+");
                var ports = weakcurrentswitchlist.Where(predicate => !string.IsNullOrEmpty(predicate.name1) && regex.IsMatch(predicate.name1)).OrderBy(predicate => int.Parse(regex.Match(predicate.name1).Value)).ToList();
                if (终端点 > 0 && ports.Count > 0)
                {
                    var POE交换机 = ports.FirstOrDefault(predicate => int.Parse(regex.Match(predicate.name1).Value) >= 终端点);
                    if (POE交换机 != null) POE交换机.count1 = "1";
                    else
                    {
                        int 最大口数 = int.Parse(regex.Match(ports.Last().name1).Value);
                        ports.Last().count1 = ((终端点 + 最大口数 - 1) / 最大口数).ToString();
                    }
                }
            }
            AddDics(tp_POE交换机, weakcurrentswitchlist);
        }

        /// <summary>
        /// 加载POE交换机
        /// </summary>
        private void LoadPOE交换机()
        {
            // Same row pairing as Load机柜, for the key "POE交换机".
            Dictionary<string, List<string[]>> name1dicstemp = name1dics;
            string key = "POE交换机";
            {
                List<string[]> list = name1dicstemp[key];
                List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
                for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
                {
                    string name1 = string.Empty;
                    string position = string.Empty;
                    string specifications = string.Empty;
                    string calc = string.Empty;
                    if (list.Count > i)
                    {
                        specifications = list[i][0];
                        string[] temp = list[i];
                        calc = temp[1];
                        name1 = list[i][2];
                    }
                    if (name2s.Length > i) position = name2s[i];
                    WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                    weakcurrentswitchmodel.SetID(specifications, calc);
                    weakcurrentswitchlist.Add(weakcurrentswitchmodel);
                }
                dgv_POE交换机.DataSource = weakcurrentswitchlist;
            }
        }

        /// <summary>
        /// 加载核心交换机
        /// </summary>
        private void Load核心交换机()
        {
            // Same row pairing as Load机柜, for the key "核心交换机".
            List<string[]> list = name1dics["核心交换机"];
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    string[] temp = list[i];
                    calc = temp[1];
                    name1 = list[i][2];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_核心交换机.DataSource = weakcurrentswitchlist;
        }

        /// <summary>
        /// 加载网络配线架
        /// </summary>
        private void Load网络配线架()
        {
            // Same row pairing as Load机柜, for the key "网络配线架".
            List<string[]> list = name1dics["网络配线架"];
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            for (int i = 0; i < Math.Max(list.Count, name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    string[] temp = list[i];
                    calc = temp[1];
                    name1 = list[i][2];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_网络配线架.DataSource = weakcurrentswitchlist;
        }

        /// <summary>
        /// 计算网络配线架
        /// </summary>
        private void Calc网络配线架()
        {
            // Reads the switch and PoE switch grids, so their count1 values must already be
            // current. Callers run Calc交换机 and CalcPOE交换机 first.
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = dgv_网络配线架.DataSource as List<WeakCurrentSwitchModel>;

            if (weakcurrentswitchlist != null)
            {
                Clearlist(weakcurrentswitchlist);
                var 交换机 = dgv_交换机.DataSource as List<WeakCurrentSwitchModel>;
                var POE交换机 = dgv_POE交换机.DataSource as List<WeakCurrentSwitchModel>;
                // The original count1 strings are collected, not the evaluated totals, so the
                // result below keeps each switch's expression.
                List<string> 链路测试网线数量 = new List<string>();
                int 点数统计 = 0;
                var flag = false;
                // Switch counts pass through Calculator.Calculator.GetCalc and count only when it
                // reports success. PoE counts go straight to int.Parse, so a PoE count1 that is
                // not a plain integer, such as "2+1", throws FormatException.
                foreach (var item in 交换机.Where(predicate => !string.IsNullOrEmpty(predicate.count1)))
                {
                    var count1 = Calculator.Calculator.GetCalc(item.count1, ref flag);
                    if (flag)
                    {
                        点数统计 += int.Parse(count1);
                        链路测试网线数量.Add(item.count1);
                    }
                }
                var POE = POE交换机.Where(predicate => !string.IsNullOrEmpty(predicate.count1));
                foreach (var item in POE)
                {
                    点数统计 += int.Parse(item.count1);
                    链路测试网线数量.Add(item.count1);
                }

                // Only with 光电互转 checked: rows whose name1 contains "24" or "理线架" get all
                // collected counts joined by "+", and other rows are unflagged and cleared. Switch
                // counts "3" and "2+1" plus PoE "4" give "3+2+1+4". When it is unchecked, every
                // count stays empty from Clearlist.
                if (ck_光电互转.Checked)
                {
                    foreach (var item in weakcurrentswitchlist)
                    {
                        if (item.name1.Contains("24") || item.name1.Contains("理线架"))
                        {
                            var falg = 链路测试网线数量.Count == 0;
                            item.count1 = (falg) ? null : string.Join("+", 链路测试网线数量);
                        }
                        else
                        {
                            item.flag = false;
                            item.count1 = null;
                        }
                    }
                }
            }
            AddDics(tp_网络配线架, weakcurrentswitchlist);
        }

        /// <summary>
        /// 加载语音配线架
        /// </summary>
        private void Load语音配线架()
        {
            // Same row pairing for the key "语音配线架"; the nested Math.Max gives the same row count
            // as the other Load methods.
            List<string[]> list = name1dics["语音配线架"];

            List<WeakCurrentSwitchModel> weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            for (int i = 0; i < Math.Max(Math.Max(list.Count, name2s.Length), name2s.Length); i++)
            {
                string name1 = string.Empty;
                string position = string.Empty;
                string specifications = string.Empty;
                string calc = string.Empty;
                if (list.Count > i)
                {
                    specifications = list[i][0];
                    string[] temp = list[i];
                    calc = temp[1];
                    name1 = list[i][2];
                }
                if (name2s.Length > i) position = name2s[i];
                WeakCurrentSwitchModel weakcurrentswitchmodel = new WeakCurrentSwitchModel(name1, position);
                weakcurrentswitchmodel.SetID(specifications, calc);
                weakcurrentswitchlist.Add(weakcurrentswitchmodel);
            }
            dgv_语音配线架.DataSource = weakcurrentswitchlist;
        }

        /// <summary>
        /// 计算语音配线架
        /// </summary>
        private void Calc语音配线架()
        {
            List<WeakCurrentSwitchModel> weakcurrentswitchlist = dgv_语音配线架.DataSource as List<WeakCurrentSwitchModel>;

            if (weakcurrentswitchlist != null)
            {
                Clearlist(weakcurrentswitchlist);

                // textBox3 gives the required size and textBox8 the count for the link test row.
                // Both are 0 when empty, invalid or not positive.
                int 语音大对数 = CheckCalc(textBox3);
                int 终端点度数 = CheckCalc(textBox8);
                Regex regex = new Regex(@"\d+");
                // Ends as the smallest first number in a name that is at least 语音大对数. Names with
                // 25, 50 and 100 and a value of 30 give 50. If no name qualifies, it stays
                // int.MaxValue.
                int 语音大对数配线架 = int.MaxValue;
                foreach (var item in weakcurrentswitchlist.Where(predicate => !string.IsNullOrEmpty(predicate.name1)))
                {
                    var num = regex.Match(item.name1);
                    if (!string.IsNullOrEmpty(num.Value) && int.Parse(num.Value) < 语音大对数配线架 && int.Parse(num.Value) >= 语音大对数) 语音大对数配线架 = int.Parse(num.Value);
                }

                // Only the name2 "链路测试 网线" receives 终端点度数 in count2; all other rows get null
                // there.
                List<string> L = new List<string>();
                L.Add("链路测试 网线");
                foreach (var item in weakcurrentswitchlist)
                {
                    // A substring test on the chosen number's digits. With 50, every name
                    // containing "50" anywhere keeps its flag and gets count1 "1", unless 语音大对数 is
                    // 0. All other rows are unflagged and cleared.
                    if (item.name1.Contains(语音大对数配线架.ToString()))
                    {
                        if (语音大对数 != 0) item.count1 = "1";
                    }
                    else
                    {
                        item.flag = false;
                        item.count1 = null;
                    }
                    if (L.Contains(item.name2)) item.count2 = 终端点度数.ToString();
                    else item.count2 = null;
                }
            }
            AddDics(tp_语音配线架, weakcurrentswitchlist);
        }

        #endregion

        #region 辅助


        /// <summary>
        /// 设置窗口样式
        /// </summary>
        private void SetCss()
        {
            // Maps bound property names to headers. A null value hides the column, and any other
            // value sets the header text and automatic sorting. Properties not listed keep their
            // generated column.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("id", null);
            dic.Add("basicid", null);
            dic.Add("name1", "名称");
            dic.Add("flag", "选择");
            dic.Add("count1", "数量");
            dic.Add("name2", "名称");
            dic.Add("posistion2", "部位");
            dic.Add("count2", "数量");
            dic.Add("posistion3", "部位");
            dic.Add("count3", "数量");
            dic.Add("textureid", null);
            dic.Add("specificationid", null);
            // Goes over every tab page and grid, then refreshes each tab image from its bound
            // list; a list of another type is skipped.
            foreach (var tabpagectrl in tabControl1.Controls)
            {
                if (!(tabpagectrl is TabPage)) continue;
                var tabpage = (tabpagectrl as TabPage);
                var gvctls = tabpage.Controls;
                foreach (var gvctl in gvctls)
                {
                    if (gvctl is DataGridView)
                    {
                        var gv = gvctl as DataGridView;
                        if (gv != null)
                        {
                            foreach (var item in dic)
                            {
                                if (gv.Columns.Contains(item.Key))
                                {
                                    if (string.IsNullOrEmpty(item.Value)) gv.Columns[item.Key].Visible = false;
                                    else
                                    {
                                        gv.Columns[item.Key].HeaderText = item.Value;
                                        gv.Columns[item.Key].SortMode = DataGridViewColumnSortMode.Automatic;
                                    }
                                }
                            }
                        }
                        var datasource = gv.DataSource;
                        if (datasource != null)
                        {
                            var weakcurrentswitchtemplist = datasource as List<WeakCurrentSwitchModel>;
                            if (weakcurrentswitchtemplist != null) SetImage(tabpagectrl as TabPage, weakcurrentswitchtemplist);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 清空表格计算列
        /// </summary>
        /// <param name="list"></param>
        private void Clearlist(List<WeakCurrentSwitchModel> list)
        {
            // The loop body runs once. A null list returns at once; otherwise all three count
            // columns become empty strings before a Calc fills them.
            while (true)
            {
                if (list == null) return;
                foreach (var item in list)
                {
                    item.count3 = item.count2 = item.count1 = string.Empty;
                }
                break;
            }
        }

        /// <summary>
        /// 根据数据设置图标
        /// </summary>
        /// <param name="tabpage"></param>
        /// <param name="list"></param>
        private void SetImage(TabPage tabpage, List<WeakCurrentSwitchModel> list)
        {
            // A null list leaves the tab image and the unsaved marker untouched.
            if (list == null)
            {
                return;
            }
            while (true)
            {
                // A tab gets no image when any row has a count1, count2 or count3; otherwise it
                // gets the "Red" image made in the constructor.
                var flag = list.FirstOrDefault(predicate => !string.IsNullOrEmpty(predicate.count1)) != null;
                var flag2 = list.FirstOrDefault(predicate => !string.IsNullOrEmpty(predicate.count2) || !string.IsNullOrEmpty(predicate.count3)) != null;
                if (flag || flag2) tabpage.ImageKey = null;
                else tabpage.ImageKey = "Red";
                foreach (Control item in tabpage.Controls)
                {
                    if (item is DataGridView)
                    {
                        var dgv = item as DataGridView;
                        dgv.Refresh();
                    }
                }
                // Every call, even one that changed nothing, turns button2 red and sets issaved,
                // and FormClosing then treats the form as changed.
                button2.BackColor = Color.Red;
                issaved = true;
                break;
            }
        }
        #endregion

        #region Checked计算

        /// <summary>
        /// CheckBox的Checked事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ck_CheckedChanged(object sender, EventArgs e)
        {
            // Both handlers are detached while the other box is unchecked, so that change does not
            // call back into this method and recalculate twice.
            ck_光电互转.CheckedChanged -= new System.EventHandler(ck_CheckedChanged);
            ck_考虑成本.CheckedChanged -= new System.EventHandler(ck_CheckedChanged);
            CheckBox checkBox = (sender as CheckBox);
            // The Tag texts pick the branch, so a box with a null Tag throws here. Checking one
            // box unchecks the other, leaving at most one checked.
            if (checkBox.Tag.ToString() == "光电互转")
            {
                if (checkBox.Checked) ck_考虑成本.Checked = false;
            }
            else if (checkBox.Tag.ToString() == "考虑成本")
            {
                if (checkBox.Checked) ck_光电互转.Checked = false;
            }
            ck_光电互转.CheckedChanged += new System.EventHandler(ck_CheckedChanged);
            ck_考虑成本.CheckedChanged += new System.EventHandler(ck_CheckedChanged);

            // The switch and PoE switch tables are recalculated before 网络配线架, which reads their
            // counts; DoFunc then adds the cabinet calculation.
            Action[] actions = new Action[5];
            actions[0] = Calc光纤配线架;
            actions[1] = Calc光纤收发器;
            actions[2] = Calc交换机;
            actions[3] = CalcPOE交换机;
            actions[4] = Calc网络配线架;
            DoFunc(actions);
        }
        /// <summary>
        /// 检查窗口计算公式
        /// </summary>
        private void CheckCalc()
        {
            // flag is passed by ref and tested after each call. Any box whose text the calculator
            // rejects is set to "0".
            bool flag = false;
            var controls = new TextBox[] { textBox3, textBox4, textBox6, textBox7, textBox8 ,textBox1};
            for (int i = 0; i < controls.Length; i++)
            {
                TextBox textbox = controls[i];
                Calculator.Calculator.GetCalc(textbox.Text, ref flag);
                if (!flag)
                {
                    textbox.Text = "0";
                }

            }
        }

        /// <summary>
        /// 检查单个计算公式
        /// </summary>
        /// <param name="textbox"></param>
        /// <returns></returns>
        private int CheckCalc(TextBox textbox)
        {
            // Returns an int only when the calculator accepts the text and its result parses as an
            // integer above zero; otherwise it returns 0. A rejected formula also turns the box
            // red, and any other text leaves it white. A result of "24" returns 24, while a result
            // of "0" or "-3" returns 0 with a white box.
            textbox.BackColor = Color.White;
            bool flag = false;
            string calcstr = textbox.Text.Trim();
            while (true)
            {
                string calc = Calculator.Calculator.GetCalc(calcstr, ref flag);
                int number = -1;
                if (!flag)
                {
                    textbox.BackColor = Color.Red;
                    break;
                }
                if (!int.TryParse(calc, out number)) break;
                int minnumber = 0;
                if (number > minnumber) return number;
                break;
            }
            return 0;
        }

        #endregion

        #region 其它函数

        /// <summary>
        /// 执行一系列函数
        /// </summary>
        /// <param name="actions"></param>
        private void DoFunc(params Action[] actions)
        {
            // Actions run in the given order, so callers list producers before consumers. Calc机柜
            // and AddWeakCurrentSwitchBasicList always follow, whatever was passed.
            foreach (var action in actions)
            {
                action();
            }
            Calc机柜();
            AddWeakCurrentSwitchBasicList();
        }

        /// <summary>
        /// 添加到项目列表
        /// </summary>
        private void AddWeakCurrentSwitchBasicList()
        {
            // The project named in comboBox1 gets its entry in weakcurrentswitchbasiclist, with a
            // new GUID id and an empty tab list where it lacks them, so AddDics and LoadUI can store
            // and read its tabs. The cabinet table computed by Calc机柜 is then stored in it.
            if (string.IsNullOrEmpty(comboBox1.Text.Trim())) return;
            var weakcurrentswitchbasicmodel = weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text);
            if (weakcurrentswitchbasicmodel == null)
            {
                weakcurrentswitchbasicmodel = new WeakCurrentSwitchBasicModel();
                weakcurrentswitchbasicmodel.projectname = comboBox1.Text;
                weakcurrentswitchbasiclist.Add(weakcurrentswitchbasicmodel);
            }
            if (string.IsNullOrEmpty(weakcurrentswitchbasicmodel.id)) weakcurrentswitchbasicmodel.id = Guid.NewGuid().ToString();
            if (weakcurrentswitchbasicmodel.weakcurrentswitchtablist == null) weakcurrentswitchbasicmodel.weakcurrentswitchtablist = new List<WeakCurrentSwitchBasicModel.WeakCurrentSwitchTabModel>();
            AddDics(tp_机柜, dgv_机柜.DataSource as List<WeakCurrentSwitchModel>);
        }

        private void AddDics(TabPage tabpage, List<WeakCurrentSwitchModel> list)
        {
            // Does nothing without a project name, so grids edited while the combo is empty are
            // not stored.
            if (!string.IsNullOrEmpty(comboBox1.Text))
            {
                // Each count keeps only numbers without leading zeros, joined with "+". "10+0+5"
                // becomes "10+5", "05" becomes "5", "3*2" becomes "3+2", and "0" becomes empty,
                // which later means no record for that column.
                Regex regex = new Regex(@"[1-9][0-9]+|[1-9]+");
                if (list != null)
                {
                    foreach (var weakcurrentswitchmodel in list)
                    {
                        if (!string.IsNullOrEmpty(weakcurrentswitchmodel.count1))
                        {
                            var ms = regex.Matches(weakcurrentswitchmodel.count1);
                            List<string> dds = new List<string>();
                            foreach (Match item in ms)
                            {
                                if (!string.IsNullOrEmpty(item.Value)) dds.Add(item.Value);
                            }
                            var t = string.Join("+", dds);
                            if (weakcurrentswitchmodel.count1 != t) weakcurrentswitchmodel.count1 = t;
                        }
                        if (!string.IsNullOrEmpty(weakcurrentswitchmodel.count2))
                        {
                            var ms = regex.Matches(weakcurrentswitchmodel.count2);
                            List<string> dds = new List<string>();
                            foreach (Match item in ms)
                            {
                                if (!string.IsNullOrEmpty(item.Value)) dds.Add(item.Value);
                            }
                            var t = string.Join("+", dds);
                            if (weakcurrentswitchmodel.count2 != t) weakcurrentswitchmodel.count2 = t;
                        }
                        if (!string.IsNullOrEmpty(weakcurrentswitchmodel.count3))
                        {
                            var ms = regex.Matches(weakcurrentswitchmodel.count3);
                            List<string> dds = new List<string>();
                            foreach (Match item in ms)
                            {
                                if (!string.IsNullOrEmpty(item.Value)) dds.Add(item.Value);
                            }
                            var t = string.Join("+", dds);
                            if (weakcurrentswitchmodel.count3 != t) weakcurrentswitchmodel.count3 = t;
                        }

                    }
                }
                // Copies the current inputs into the project model found by the untrimmed combo
                // text. A model missing from the list is created with a new GUID id.
                if (!string.IsNullOrEmpty(comboBox1.Text.Trim()) && list != null)
                {
                    var weakcurrentswitchbasicmodel = weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text);
                    if (weakcurrentswitchbasicmodel == null)
                    {
                        weakcurrentswitchbasicmodel = new WeakCurrentSwitchBasicModel();
                        weakcurrentswitchbasicmodel.id = Guid.NewGuid().ToString();
                        weakcurrentswitchbasiclist.Add(weakcurrentswitchbasicmodel);
                    }
                    weakcurrentswitchbasicmodel.projectname = comboBox1.Text;
                    weakcurrentswitchbasicmodel.multiple = this.txt_Multiple.Text.Trim();
                    weakcurrentswitchbasicmodel.opticalFiberCoreNumber = textBox4.Text.Trim();
                    weakcurrentswitchbasicmodel.speechLargeLogarithms = textBox3.Text.Trim();
                    weakcurrentswitchbasicmodel.isSingleMode = radioButton1.Checked;
                    weakcurrentswitchbasicmodel.endPointOfNetPort = textBox6.Text.Trim();
                    weakcurrentswitchbasicmodel.wirelessAPTerminalLocation = textBox7.Text.Trim();
                    weakcurrentswitchbasicmodel.terminalPointOfSpeech = textBox8.Text.Trim();
                    weakcurrentswitchbasicmodel.isConsiderationCost = ck_考虑成本.Checked;
                    weakcurrentswitchbasicmodel.isOptoelectronicConversion = ck_光电互转.Checked;
                    weakcurrentswitchbasicmodel.monitoringTerminalPoint = this.textBox1.Text.Trim();
                    // The tab's rows are stored under its TabIndex, in an entry created on first
                    // use with the tab's Name; LoadUI later finds the tab by that Name. A new list
                    // object is stored, so rebinding the grid does not replace the saved one.
                    if (tabpage != null)
                    {
                        var tabmodel = weakcurrentswitchbasicmodel.weakcurrentswitchtablist.FirstOrDefault(predicate => predicate.index == tabpage.TabIndex);
                        if (tabmodel == null)
                        {
                            tabmodel = new WeakCurrentSwitchBasicModel.WeakCurrentSwitchTabModel(tabpage.TabIndex, tabpage.Name);
                            weakcurrentswitchbasicmodel.weakcurrentswitchtablist.Add(tabmodel);
                        }
                        WeakCurrentSwitchModel[] currentswitchmodels = new WeakCurrentSwitchModel[list.Count];
                        list.CopyTo(currentswitchmodels);
                        tabmodel.weakcurrentswitchlist = currentswitchmodels.ToList();
                    }
                }
                // Ends by refreshing the tab image and marking the form unsaved.
                SetImage(tabpage, list);
            }
        }
        #endregion

        #region 文字框事件

        /// <summary>
        /// 文本框的TextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // The monitoring points feed CalcPOE交换机; 网络配线架 follows the switch tables.
            Action[] actions = new Action[3];
            actions[0] = Calc交换机;
            actions[1] = CalcPOE交换机;
            actions[2] = Calc网络配线架;
            DoFunc(actions);
        }

        /// <summary>
        /// 文本框的TextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox4_TextChanged(object sender, EventArgs e)
        {
            // textBox4 gives the fibre core count of Calc光纤配线架.
            Action[] actions = new Action[1];
            actions[0] = Calc光纤配线架;
            DoFunc(actions);
        }

        /// <summary>
        /// 文本框的TextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox6_TextChanged(object sender, EventArgs e)
        {
            // The network port points feed Calc交换机; 网络配线架 follows the switch tables.
            Action[] actions = new Action[3];
            actions[0] = Calc交换机;
            actions[1] = CalcPOE交换机;
            actions[2] = Calc网络配线架;
            DoFunc(actions);
        }

        /// <summary>
        /// 单模/多模切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both fibre tables pick their entries by mode.
            Action[] actions = new Action[2];
            actions[0] = Calc光纤配线架;
            actions[1] = Calc光纤收发器;
            DoFunc(actions);
        }

        /// <summary>
        /// 文本框的TextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox3_TextChanged(object sender, EventArgs e)
        {
            // textBox3 feeds only Calc语音配线架, followed by the cabinet calculation in DoFunc.
            Action[] actions = new Action[1];
            actions[0] = Calc语音配线架;
            DoFunc(actions);
        }

        /// <summary>
        /// 文本框的TextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox7_TextChanged(object sender, EventArgs e)
        {
            // 网络配线架 comes after the switch and PoE tables, because it sums their count1 values.
            Action[] actions = new Action[3];
            actions[0] = Calc交换机;
            actions[1] = CalcPOE交换机;
            actions[2] = Calc网络配线架;
            DoFunc(actions);
        }

        /// <summary>
        /// 文本框的TextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox8_TextChanged(object sender, EventArgs e)
        {
            // textBox8 sets the link test count of the 语音配线架 table.
            Action[] actions = new Action[1];
            actions[0] = Calc语音配线架;
            DoFunc(actions);
        }
        #endregion

        #region 表格

        #region 事件

        /// <summary>
        /// 控制DataGridView的可编辑模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var dgv = sender as DataGridView;
            var str = dgv.Columns[e.ColumnIndex].Name;
            var name1Column = "name1";
            var name2Column = "name2";
            var position2Column = "posistion2";
            var position3Column = "posistion3";
            // Only the name and position columns accept typing. The count and flag columns are
            // computed, and edits to them are cancelled.
            if (str != name1Column && str != name2Column && str != position2Column && str != position3Column) e.Cancel = true;
        }
        /// <summary>
        /// 控制DataGridView的编辑完后Form的变量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // After any edit, the grid's parent tab and bound list go to AddDics, which normalises
            // the counts and stores the rows in the current project.
            var dgv = sender as DataGridView;
            var tabpage = dgv.Parent as TabPage;
            var list = dgv.DataSource as List<WeakCurrentSwitchModel>;
            AddDics(tabpage, list);
        }

        /// <summary>
        /// 表格的KeyDown事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            // Back and Delete clear every selected cell outside the name and position columns.
            // Each change goes through dgv_CellEndEdit, so a cleared count drops out of the stored
            // project rows.
            switch (e.KeyCode)
            {
                //Back为退格键，Delete为Delete键
                case Keys.Back:
                case Keys.Delete:
                    var dgv = sender as DataGridView;
                    var cells = dgv.SelectedCells;
                    foreach (DataGridViewCell item in cells)
                    {
                        var columnname = dgv.Columns[item.ColumnIndex].Name;
                        if (columnname == "name1" || columnname == "name2" || columnname == "posistion2" || columnname == "posistion3") continue;
                        item.Value = null;
                        dgv_CellEndEdit(dgv, new DataGridViewCellEventArgs(item.ColumnIndex, item.RowIndex));
                    }
                    dgv.Refresh();
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion

        #region 保存

        private void button2_Click(object sender, EventArgs e)
        {
            // Saving needs a multiple that the calculator turns into a positive integer. Otherwise
            // focus moves to txt_Multiple and nothing is written.
            comboBox1.BackColor = Color.White;
            var num = CheckCalc(txt_Multiple);
            if (num == 0)
            {
                txt_Multiple.Focus();
                return;
            }
            allsaveprojectlist = new List<ProjectModel>();
            weakcurrentbasiclist = new List<WeakCurrentBasicModel>();
            weakcurrentlist = new List<WeakCurrentModel>();
            multipledics = new Dictionary<string, string>();
            // Loads the "弱电智能化" textures once, plus the specifications of those whose type is
            // "机房设备" or "楼层机柜"; AddData searches both.
            texturelist = BllInstance.Texturebll.GetSet("弱电智能化");
            specificationlist = BllInstance.Specificationsbll.GetSet(texturelist.Where(texturemodel => texturemodel.textureType == "机房设备" || texturemodel.textureType == "楼层机柜").Select(texturemodel => texturemodel.ID).ToArray());
            // Each row gives up to three records. A flagged row adds name1 with count1 under
            // "楼层机柜", a count2 adds name2 under "楼层机柜", and a count3 adds name2 under "机房设备".
            // AddData throws when no matching texture exists, which ends the save before anything
            // is deleted or written.
            foreach (var item in weakcurrentswitchbasiclist)
            {
                foreach (var weakcurrentswitchtabmodel in item.weakcurrentswitchtablist)
                {
                    foreach (var weakcurrentswitchmodel in weakcurrentswitchtabmodel.weakcurrentswitchlist)
                    {
                        if (weakcurrentswitchmodel.flag) AddData("楼层机柜", weakcurrentswitchmodel.name1, weakcurrentswitchmodel.count1, item.projectname, item.multiple);
                        if (!string.IsNullOrEmpty(weakcurrentswitchmodel.count2)) AddData("楼层机柜", weakcurrentswitchmodel.name2, weakcurrentswitchmodel.count2, item.projectname, item.multiple);
                        if (!string.IsNullOrEmpty(weakcurrentswitchmodel.count3)) AddData("机房设备", weakcurrentswitchmodel.name2, weakcurrentswitchmodel.count3, item.projectname, item.multiple);
                    }
                }
            }
            List<WeakCurrentModel> tempweakcurrentlist = new List<WeakCurrentModel>();
            List<WeakCurrentModel> weakcurrentlist2 = new List<WeakCurrentModel>();
            // First merge: records of one project with the same basicid and specification are
            // combined, after each expression is cut at its first "=". The parts are joined with
            // "+", so counts "1" and "2" become "1+2".
            foreach (var item in weakcurrentlist.GroupBy(predicate => predicate.name))
            {
                {
                    string key = item.Key;
                    foreach (WeakCurrentModel weakcurrentmodel in item)
                    {
                        string exp = weakcurrentmodel.ExtCalc;
                        if (exp.Contains('=')) { exp = exp.Split('=').FirstOrDefault(); }//n和n+1台机柜弱电箱的计算字段
                        WeakCurrentModel weakcurrentmodel2 = StaticHelper.CloneModel(weakcurrentmodel);
                        weakcurrentmodel2.ExtCalc = exp;
                        var weakcurrentmodel3 = weakcurrentlist2.FirstOrDefault(p =>p.basicid == weakcurrentmodel.basicid && p.specifications == weakcurrentmodel.specifications && p.name == weakcurrentmodel.name);
                        if (weakcurrentmodel3 == null) weakcurrentlist2.Add(weakcurrentmodel2);
                        else if (string.IsNullOrEmpty(weakcurrentmodel3.ExtCalc)) weakcurrentmodel3.ExtCalc = weakcurrentmodel2.ExtCalc;
                        else weakcurrentmodel3.ExtCalc += "+" + weakcurrentmodel2.ExtCalc;
                    }
                }
            }
            // Second merge: each expression gets its project name in brackets and, unless the
            // multiple is "1", is multiplied by it. All projects' expressions for the same basicid
            // and specification are then joined with "+". Project P with "1+2" and multiple 1,
            // plus project Q with "4" and multiple 3, give "[P]1+2+([Q]4)*3".
            foreach (var item in weakcurrentlist2.GroupBy(predicate => predicate.basicid))
            {
                foreach (var item2 in item.GroupBy(predicate => predicate.name))
                {
                    foreach (var item3 in item2.GroupBy(predicate => predicate.specifications))
                    {
                        foreach (var weakcurrentmodel in item3)
                        {
                            {
                                var multiple = "1";
                                // The multiple is looked up by the record's ID in multipledics,
                                // which AddData filled; an ID not found there counts as "1".
                                if (multipledics.ContainsKey(weakcurrentmodel.ID)) multiple = multipledics[weakcurrentmodel.ID];
                                if (multiple == "1") weakcurrentmodel.ExtCalc = string.Format("[{0}]{1}", weakcurrentmodel.name, weakcurrentmodel.ExtCalc);
                                else weakcurrentmodel.ExtCalc = string.Format("([{0}]{1})*{2}", weakcurrentmodel.name, weakcurrentmodel.ExtCalc, multiple);
                                var weakcurrentmodel2 = tempweakcurrentlist.FirstOrDefault(p => p.basicid == item.Key && p.specifications == item3.Key);
                                weakcurrentmodel.sign = StaticHelper.GetSign(Sign.Default, Sign.Default);
                                if (weakcurrentmodel2 == null) tempweakcurrentlist.Add(weakcurrentmodel);
                                else weakcurrentmodel2.ExtCalc = weakcurrentmodel2.ExtCalc + "+" + weakcurrentmodel.ExtCalc;
                            }
                        }
                    }
                }
            }
            {
                // Records are numbered in list order: position "1", endload "(1)", OrderID "1.0",
                // and so on.
                int i = 1;
                foreach (var weakCurrentModel in tempweakcurrentlist)
                {
                    weakCurrentModel.position = i.ToString();
                    weakCurrentModel.endload = string.Format("({0})", i);
                    weakCurrentModel.OrderID = string.Format("{0}.0", i);
                    weakCurrentModel.DataType = "弱电交换机数据";
                    i++;
                }
            }
            // Collects, per texture ID, the specification names about to be saved. GetSwitchboard
            // reports how many stored records these keys would overwrite, and any count above zero
            // needs confirmation.
            Dictionary<string, List<string>> specificationstempdics = new Dictionary<string, List<string>>();
            foreach (var weakcurrentbasicmodel in weakcurrentbasiclist)
            {
                if (!specificationstempdics.ContainsKey(weakcurrentbasicmodel.TextureID)) { specificationstempdics.Add(weakcurrentbasicmodel.TextureID, new List<string>()); }
                foreach (var item in tempweakcurrentlist.Where(p => p.basicid == weakcurrentbasicmodel.ID))
                {
                    if (!specificationstempdics[weakcurrentbasicmodel.TextureID].Contains(item.specifications))
                        specificationstempdics[weakcurrentbasicmodel.TextureID].Add(item.specifications);
                }
            }
            var count = BllInstance.Weakcurrentbasicbll.GetSwitchboard(systemmodel.ID, specificationstempdics);
            if (count > 0)
            {
                var dr = NoticeBox.ShowBox(null, string.Format("检测到弱电数据中有{0}条数据将会被覆盖，是否覆盖保存？", count), MessageBoxButtons.YesNo);
                if (dr != System.Windows.Forms.DialogResult.Yes) return;
            }

            // A new texture group is matched with a stored one of the same system and texture.
            // Where one exists, its ID replaces the new GUID in the group, its project entry and
            // every record's basicid, so the save reuses the stored group.
            var weakcurrentbasicmodels = BllInstance.Weakcurrentbasicbll.GetSet(null);
            Dictionary<string, string> dicweakcurrentbasicmodoeldics = new Dictionary<string, string>();
            foreach (var weakcurrentbasicmodel in weakcurrentbasiclist)
            {
                var weakcurrentbasicmodel2 = weakcurrentbasicmodels.FirstOrDefault(p => p.systemid == weakcurrentbasicmodel.systemid && p.TextureID == weakcurrentbasicmodel.TextureID);
                if (weakcurrentbasicmodel2 != null && weakcurrentbasicmodel2.ID != weakcurrentbasicmodel.ID)
                {
                    dicweakcurrentbasicmodoeldics.Add(weakcurrentbasicmodel.ID, weakcurrentbasicmodel2.ID);
                    weakcurrentbasicmodel.ID = weakcurrentbasicmodel2.ID;
                }
            }
            foreach (var item in allsaveprojectlist)
            {
                if (dicweakcurrentbasicmodoeldics.ContainsKey(item.ID)) item.ID = dicweakcurrentbasicmodoeldics[item.ID];
            }
            foreach (var weakcurrentmodel in tempweakcurrentlist)
            {
                if (dicweakcurrentbasicmodoeldics.ContainsKey(weakcurrentmodel.basicid)) weakcurrentmodel.basicid = dicweakcurrentbasicmodoeldics[weakcurrentmodel.basicid];
            }
            // Order matters here: stored records for these specifications are deleted before the
            // bulk inserts. The per-project input list is saved last, under the same key Load
            // reads.
            BllInstance.Weakcurrentbasicbll.DeleteSwitchboard(systemmodel.ID, specificationstempdics);
            BllInstance.Projectbll.BulkCopy(allsaveprojectlist);
            BllInstance.Weakcurrentbasicbll.BulkCopy(weakcurrentbasiclist);
            BllInstance.Weakcurrentbll.BulkSave(tempweakcurrentlist);
            BllInstance.Dictionarybll.Save("弱电交换机", systemmodel.ID, StaticHelper.BinarySerialize(weakcurrentswitchbasiclist), "弱电交换机数据");
            NoticeBox.ShowBox("保存完成！");
            // Resetting button2 to the form colour clears the unsaved marker that FormClosing
            // checks.
            button2.BackColor = this.BackColor;
        }

        /// <summary>
        /// 创建WeakCurrentModel数据
        /// </summary>
        private void AddData(string textureType, string specificationname, string calc, string projectname, string multiple)
        {
            // The texture is the last one, among specifications with exactly this name, whose type
            // equals textureType. If none is found, a NullReferenceException is thrown that names
            // the type and the specification.
            TextureModel texturemodel = null;
            foreach (var specificationmodel in specificationlist.Where(p => p.name == specificationname))
            {
                var texturemodel2 = texturelist.FirstOrDefault(p2 => p2.textureType == textureType && p2.ID == specificationmodel.TextureID);
                if (texturemodel2 != null) texturemodel = texturemodel2;
            }
            if (texturemodel == null) throw new NullReferenceException(string.Format("未能找到 {0} 的规格 {1} 对应的材质！", textureType, specificationname));
            // Keeps one WeakCurrentBasicModel per system and texture, with multiple "1", and one
            // ProjectModel with the same ID. Later calls for the same texture reuse both.
            var weakcurrentbasicmodel = weakcurrentbasiclist.FirstOrDefault(predicate => predicate.systemid == systemmodel.ID && predicate.TextureID == texturemodel.ID);
            if (weakcurrentbasicmodel == null)
            {
                weakcurrentbasicmodel = new WeakCurrentBasicModel();
                weakcurrentbasicmodel.ID = Guid.NewGuid().ToString();
                weakcurrentbasicmodel.systemid = systemmodel.ID;
                weakcurrentbasicmodel.TextureID = texturemodel.ID;
                weakcurrentbasicmodel.Multiple = "1";
                weakcurrentbasiclist.Add(weakcurrentbasicmodel);
            }
            var projectmodel = allsaveprojectlist.FirstOrDefault(predicate => predicate.ID == weakcurrentbasicmodel.ID);
            if (projectmodel == null)
            {
                projectmodel = new ProjectModel(weakcurrentbasicmodel.ID, texturemodel.name, null, systemmodel.ID, "弱电智能化", "倍", "1");
                allsaveprojectlist.Add(projectmodel);
            }
            // Each call adds one record with a fresh GUID, the project name as name and the count
            // string as expression. Its ID is registered in multipledics with the project's
            // multiple for the second merge.
            var weakcurrentmodel = new WeakCurrentModel();
            weakcurrentmodel.ID = Guid.NewGuid().ToString();
            weakcurrentmodel.basicid = weakcurrentbasicmodel.ID;
            weakcurrentmodel.name = projectname;
            weakcurrentmodel.specifications = specificationname;
            weakcurrentmodel.ExtCalc = calc;
            weakcurrentmodel.Remark = "弱电交换机数据";
            weakcurrentmodel.oprationType = OprationType.AutoMatic.ToString();
            multipledics.Add(weakcurrentmodel.ID, multiple);
            weakcurrentlist.Add(weakcurrentmodel);
        }
        #endregion

        #region 挂接

        private void Add_BlockToCenter(TextBox textbox)
        {
            // An empty project name discards the pending keys, so no block is added.
            if (string.IsNullOrEmpty(comboBox1.Text.Trim())) keydownlist.Clear();
            if (keydownlist != null && keydownlist.Count > 0)
            {
                // The pending keys form the symbol name, and JoinData provides the block text for
                // the current project. The list is cleared before the drawing is touched, so a
                // failed insert does not reuse the same keys.
                var symbollname = string.Join("", keydownlist);
                var weakcurrentswitchbasicmodel = weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text.Trim());
                var text = JoinData(weakcurrentswitchbasicmodel);
                keydownlist.Clear();
                var cen = DBFunction.GetCenter();
                // No centre means no block. DBFunction.GetCenter is then called again to build the
                // step.
                if (cen == null) return;
                Step step = new Step(DBFunction.GetCenter());
                DBResult dBResult = DBFunction.func_AddBlockToCenter(string.Format("{0}:{1}", systemmodel.name, comboBox1.Text), null, text, string.Format("交换机数据:{0}", symbollname), "CCZA界面输入专用图层", step);
                // Only a successful result is recorded. It is appended under "手动输入" in the box's
                // Tag dictionary, which is created when the Tag is null, and the box's text
                // becomes the project's multiple.
                if (dBResult == null || dBResult.state != DBResultState.Success)
                    return;
                if (textbox != null)
                {
                    Dictionary<string, List<DBResult>> multipledics = null;
                    if (textbox.Tag == null) multipledics = new Dictionary<string, List<DBResult>>();
                    else multipledics = textbox.Tag as Dictionary<string, List<DBResult>>;
                    if (!multipledics.ContainsKey("手动输入")) multipledics.Add("手动输入", new List<DBResult>());
                    multipledics["手动输入"].Add(dBResult);
                    textbox.Tag = multipledics;
                    weakcurrentswitchbasicmodel.multiple = textbox.Text;
                }
            }
        }

        /// <summary>
        /// 拼接项目数据
        /// </summary>
        /// <param name="weakcurrentswitchbasicmodel">The project whose inputs are written on the block; null gives an empty text.</param>
        private string JoinData(WeakCurrentSwitchBasicModel weakcurrentswitchbasicmodel)
        {
            if (weakcurrentswitchbasicmodel == null) return string.Empty;
            return string.Format("光纤芯数{0} {1} 语音大对数{2} 网口终端点{3} 无线AP终端点{4} 语音终端点{5} 监控点{6}",
                weakcurrentswitchbasicmodel.opticalFiberCoreNumber, weakcurrentswitchbasicmodel.isSingleMode ? "单模" : "多模",
                weakcurrentswitchbasicmodel.speechLargeLogarithms, weakcurrentswitchbasicmodel.endPointOfNetPort,
                weakcurrentswitchbasicmodel.wirelessAPTerminalLocation, weakcurrentswitchbasicmodel.terminalPointOfSpeech,
                weakcurrentswitchbasicmodel.monitoringTerminalPoint);
        }
        #endregion

        #region 其他

        /// <summary>
        /// 修改配线柜数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button3_Click(object sender, EventArgs e)
        {
            // Acts only when txt_Multiple.Tag holds the dictionary of linked results. An owned
            // 详细数据 window is reused through update and focused, so this button opens at most one.
            Dictionary<string, List<DBResult>> multipledics = txt_Multiple.Tag as Dictionary<string, List<DBResult>>;
            if (multipledics != null)
            {
                foreach (var item in OwnedForms)
                {
                    if (item.Name == "详细数据")
                    {
                        详细数据 eDIT = (item as 详细数据);
                        eDIT.update(new object[] { 1, 1, multipledics });
                        item.Focus();
                        return;
                    }
                }
                详细数据 eDIT2 = new 详细数据(new object[] { 1, 1, multipledics });
                eDIT2.Owner = this;
                eDIT2.Show();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (weakcurrentswitchbasiclist != null && weakcurrentswitchbasiclist.Count != 0 && !string.IsNullOrEmpty(comboBox1.Text.Trim()))
            {
                // The rename dialog gets the current project and the whole list. After OK the
                // combo is rebuilt from the list; then the new name is put into the combo text and
                // loaded, or, without a new name, the first project is selected.
                var project = new Frm_UpdateSwitchboardProjectName(weakcurrentswitchbasiclist.FirstOrDefault(predicate => predicate.projectname == comboBox1.Text.Trim()), weakcurrentswitchbasiclist);
                var dialogResult = project.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    comboBox1.Text = string.Empty;
                    comboBox1.Items.Clear();
                    foreach (var item in weakcurrentswitchbasiclist)
                    {
                        comboBox1.Items.Add(item);
                    }
                    comboBox1.DisplayMember = "projectname";//设置ComboBox控件项的显示值成员为Text
                    comboBox1.ValueMember = "id";//设置ComboBox控件项的实际值成员为Value
                    if (!string.IsNullOrEmpty(project.newprojectname))
                    {
                        comboBox1.SelectedText = project.newprojectname;
                        LoadUI();
                        return;
                    }
                    if (comboBox1.Items.Count > 0)
                    {
                        comboBox1.SelectedIndex = 0;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm_弱电交换机计算窗口_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A red button2 means unsaved changes. Cancel keeps the form open, and No closes
            // without saving. Yes saves through button2_Click; if the multiple is empty or the
            // save does not complete, focus moves to it and the form stays open.
            if (button2.BackColor == Color.Red)
            {
                var dialogResult = NoticeBox.ShowBox(null, "检测到弱点交换机数据没有保存，是否保存？", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                switch (dialogResult)
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                    case DialogResult.Yes:
                        if (string.IsNullOrEmpty(txt_Multiple.Text.Trim()))
                        {
                            txt_Multiple.Focus();
                            e.Cancel = true;
                            return;
                        }
                        button2.PerformClick();
                        if (button2.BackColor == Color.Red)
                        {
                            e.Cancel = true;
                            return;
                        }
                        break;
                    default:
                        break;
                }
            }
            // SavedAction runs only when SetImage has set issaved, whether or not a save happened.
            if (SavedAction != null)
            {
                if (!issaved)
                {
                    return;
                }
                SavedAction();
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.TopMost = checkBox1.Checked;
        }

        /// <summary>
        /// 打开放大的倍数输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Multiple_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A larger multiline overlay with the same text and Tag is placed over txt_Multiple on
            // panel2, with the caret at the end. txt_BigMultiple_LostFocus writes it back.
            var txt_BigMultiple = new TextBox();
            txt_BigMultiple.Tag = txt_Multiple.Tag;
            txt_BigMultiple.Multiline = true;
            txt_BigMultiple.ScrollBars = ScrollBars.Vertical;
            txt_BigMultiple.Font = new Font("宋体", 12.5F);
            txt_BigMultiple.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txt_BigMultiple.MinimumSize = new System.Drawing.Size(50, 50);
            txt_BigMultiple.Size = new System.Drawing.Size(txt_Multiple.Width * 2, txt_Multiple.Height * 3);
            txt_BigMultiple.LostFocus += txt_BigMultiple_LostFocus;
            txt_BigMultiple.KeyDown += txt_BigMultiple_KeyDown;
            panel2.Controls.Add(txt_BigMultiple);
            txt_BigMultiple.Location = txt_Multiple.Location;
            txt_BigMultiple.BringToFront();
            var focused = txt_BigMultiple.Focus();
            txt_BigMultiple.Text = txt_Multiple.Text;
            txt_BigMultiple.SelectionStart = txt_BigMultiple.Text.Length;
        }

        private void txt_BigMultiple_LostFocus(object sender, EventArgs e)
        {
            // Only while the form is visible is the text and Tag copied back, relinked through
            // StaticHelper.AddManualInputMarkers with the stored step, and the overlay removed.
            bool isvisible = this.Visible;
            if (isvisible)
            {
                txt_Multiple.Text = (sender as TextBox).Text;
                txt_Multiple.Tag = (sender as TextBox).Tag;
                StaticHelper.AddManualInputMarkers(this.txt_Multiple, "倍数", systemmodel.name, "弱电智能化-交换机", "倍数", null, step);
                panel2.Controls.Remove(sender as TextBox);
            }
        }

        /// <summary>
        /// 放大的倍数输入框按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_BigMultiple_KeyDown(object sender, KeyEventArgs e)
        {
            // Typed digits and points are kept in keydownlist (Back drops the last one); any other
            // key first places them as a block through Add_BlockToCenter. F1 measures a length and
            // F2 counts blocks in the drawing; a successful result is appended with "+" and kept in
            // the box's Tag under "量取长度" or "统计个数".
            var textbox = sender as TextBox;
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (!e.Shift) keydownlist.Add((e.KeyValue - 48).ToString());
            }
            else if (e.KeyValue >= 96 && e.KeyValue <= 105)
            {
                keydownlist.Add((e.KeyValue - 96).ToString());
            }
            else if (e.KeyValue == 110 || e.KeyValue == 190)
            {
                keydownlist.Add(".");
            }
            else if (e.KeyValue == 8)
            {
                if (keydownlist.Count > 0) keydownlist.RemoveAt(keydownlist.Count - 1);
            }
            else
            {
                Add_BlockToCenter(textbox);
            }
            DBResult dBResult = null;
            string key = null;
            switch (e.KeyCode)
            {
                case Keys.F1:
                    textbox.LostFocus -= txt_BigMultiple_LostFocus;
                    Hide();
                    dBResult = DBFunction.func_MesureLength(this, systemmodel.name, comboBox1.Text, null);
                    key = "量取长度";
                    break;
                case Keys.F2:
                    textbox.LostFocus -= txt_BigMultiple_LostFocus;
                    Hide();
                    dBResult = DBFunction.func_Click(this, systemmodel.name, comboBox1.Text, "倍数", 1, null);
                    key = "统计个数";
                    break;
                default:
                    return;
            }
            if (dBResult != null && dBResult.state == DBResultState.Success)
            {
                textbox.Text = textbox.Text.Length > 0 ? textbox.Text + "+" + dBResult.Result : dBResult.Result;
                Dictionary<string, List<DBResult>> dictionary = textbox.Tag == null ? new Dictionary<string, List<DBResult>>() : textbox.Tag as Dictionary<string, List<DBResult>>;
                if (!dictionary.ContainsKey(key)) dictionary.Add(key, new List<DBResult>());
                dictionary[key].Add(dBResult);
                textbox.Tag = dictionary;
                textbox.SelectionStart = textbox.Text.Length;
            }
            Show();
            textbox.LostFocus += txt_BigMultiple_LostFocus;
            SetForegroundWindow(Handle);
        }
        #endregion

        private void comboBox1_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Handles message 0x60 only when LParam is 1. For WParam 1, 2 and 4 it registers the
        /// system model and the active control with BasicCADFunc and sends "GetLength", "GetCount"
        /// or "GetText" through DBFunction.func_SendCommand. WParam 3 and all other messages get no
        /// extra handling, and base.DefWndProc always runs afterwards.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            Control ctrl;
            switch (m.Msg)
            {
                case 0x60://修正版
                    switch ((int)m.WParam)
                    {
                        case (int)Type_ActiveForm.选择长度://获取长度
                            if ((int)m.LParam == (int)RightMenu.Enable)
                            {

                                ctrl = this.ActiveControl; //记录焦点对象

                                BasicCADFunc.SetData("SystemModel", systemmodel);

                                BasicCADFunc.SetControl(ctrl);

                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetLength", this, true, true, true, new object[4]);

                            }
                            ;
                            break;
                        case (int)Type_ActiveForm.选择数量://获取数量

                            if ((int)m.LParam == (int)RightMenu.Enable)
                            {

                                ctrl = this.ActiveControl; //记录焦点对象

                                BasicCADFunc.SetData("SystemModel", systemmodel);

                                BasicCADFunc.SetControl(ctrl);

                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetCount", this, true, true, true, new object[4]);

                            }
                            ; break;
                        case (int)Type_ActiveForm.被激活:
                            break;
                        case (int)Type_ActiveForm.获得文字://获取文本
                            if ((int)m.LParam == (int)RightMenu.Enable)
                            {
                                ctrl = this.ActiveControl; //记录焦点对象

                                BasicCADFunc.SetData("SystemModel", systemmodel);

                                BasicCADFunc.SetControl(ctrl);

                                DBFunction.func_SendCommand(BasicCADFunc.action, "GetText", this, true, true, true, new object[] { CADLocation.DefineAttribute.colorattr.textColor.GetRGB(), true, 256 });
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            base.DefWndProc(ref m);
        }

        private void dgv_机柜_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click in the cabinet grid clears BasicCADFunc's data, so anything set for a
            // previously focused text box is dropped.
            BasicCADFunc.CLearData();
        }

        private void Frm_弱电交换机计算窗口_Activated(object sender, EventArgs e)
        {
            // Each activation makes this form BasicCADFunc's current form again.
            BasicCADFunc.SetForm(this);
        }
    }
}
