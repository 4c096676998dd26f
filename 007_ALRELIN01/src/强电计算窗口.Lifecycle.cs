/*
 * Shows the distribution boxes of the chosen power system as a tree, edits their multipliers, and
 * reacts to messages sent by other windows. The constructor builds the form and registers the
 * messenger handlers. Load records the database path, reads templates and the quota type, and
 * starts a background thread. Each change of system clears the grid and rebuilds the tree through
 * LoadTreeView. The grouping for every system is kept in one dictionary entry and is created or
 * extended when missing. instancePath is compared with SqliteHelper.Instance.path on reload, on
 * CloseFile messages and on closing, and a red bt_Save marks unsaved data.
 */
using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using EnumCollection;
namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : System.Windows.Forms.Form, IMessageFilter
    {
        private IMessageFilter previousComMessageFilter;
        /// <summary>
        /// Private, so every instance comes from the public constructor, which chains here through
        /// this() and always gets this setup first.
        /// </summary>
        private 强电计算窗口()
        {
            
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;//允许跨线程访问窗体。
            StaticHelper.ApplyNightMode(this);
            IMessageFilter o;
            // Registers this form as the thread's COM message filter; the filter that was
            // registered before comes back in o.
            CoRegisterMessageFilter(this, out o);
            this.previousComMessageFilter = o;
            //记录打开的这个版本。
            System.IO.FileInfo f = new System.IO.FileInfo(SqliteHelper.Instance.path);
            // The title shows the database file name with its extension removed, e.g. "project.db"
            // gives "电气计算窗口 - project".
            this.Text = string.Format("电气计算窗口 - {0}", Path.GetFileNameWithoutExtension(f.Name));
            timer = new System.Windows.Forms.Timer();
            // 600000 ms means timer_Tick runs every ten minutes until FormClosing detaches it.
            timer.Interval = 600000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
            //防止屏幕闪烁（双缓冲)
            this.DoubleBuffered = true;
            // Together with DoubleBuffered, these styles make the form paint through an off-screen
            // buffer.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            tree_EleBox.HideSelection = true; //消除焦点
            //电流标定值和系数，重量预处理系数只允许存在两位小数
            tx_Height.LostFocus += new EventHandler(valueChange);
            tx_PreData.LostFocus += new EventHandler(valueChange);
            //修改失去焦点后 让其不选择说有的行
            dgv_data.LostFocus += new EventHandler(dgv_data_LostFocus);
            dgv_data.GotFocus += new EventHandler(dgv_data_GotFocus);
            com_System.GotFocus += new EventHandler(com_System_GotFocus);
            // The handlers registered here stay active until FormClosing calls
            // messenger.Unregister.
            RegisterMessage();
        }

        /// <summary>
        /// 自己控件使用的窗口。
        /// </summary>
        /// <param name="systemArray">可选的系统数据。</param>
        /// <param name="model">要定位到的这个配电箱数据。</param>
        public 强电计算窗口
            (SystemModel[] systemArray,ElectricalBasicModel model) : this()
        {
            // The combo box shows each system's name and uses its ID as the value; the tree itself
            // is built by com_System_SelectedIndexChanged when the selection changes.
            com_System.DataSource = systemArray;
            com_System.DisplayMember = "name";
            com_System.ValueMember = "ID";
            if (com_System.Items.Count > 0) com_System.SelectedIndex = 0;            
            if (model == null) return;
            List<ElectricalModel> arra = BllInstance.Electricalbll.GetList();
            // Picks the first ElectricalModel whose basicId equals the box's ID; when none
            // matches, SelectedModel keeps its previous value.
            if (arra != null && arra.Count > 0 && arra.Exists(g => g.basicId == model.ID))
            {
                SelectedModel = arra.FirstOrDefault(s => s.basicId == model.ID);
            }
            ToLocationByViewModel();
        }

        private void 强电计算窗口_Load(object sender, EventArgs e)
        {
            // The database path at load time; later checks compare against it to find out whether
            // another file has been opened since.
            instancePath = SqliteHelper.Instance.path;
            // Subscribes to AgainLoaded so that Instance_AgainLoad runs each time the helper reloads.
            SqliteHelper.Instance.AgainLoaded += new SqliteHelper.AgainLoadHandle(Instance_AgainLoad);
            electmodes = SerializableHelp.Read(StaticHelper.ExtensionFilePath(ExtensionEnum.强电模板)) as List<ElectricType>;
            dgv_data.ColumnHeadersDefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleCenter;            
            if (StaticHelper.IsRelease)
            {
                ck_TopMost.Checked = true;
            }
            // Default quota type, kept when the dictionary entry is missing; in that case the
            // method returns early and the menu-loading thread is never started.
            quotatype = "13";
            DictionaryModel m = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (m == null)
            {
                return;
            }
            object proper = StaticHelper.BinaryDeserialize(m.value);
            if (proper != null) quotatype = proper.ToString();
            Control.CheckForIllegalCrossThreadCalls = false;
            // LoadToolstripmenuitem runs on its own thread, and the reference is kept so that
            // FormClosing can abort it.
            Thread thread = new Thread(LoadToolstripmenuitem);
            this.loadtoolstripmenuitemthread = thread;
            this.loadtoolstripmenuitemthread.Start();
        }
        private void txt_Multiple_LostFocus(object sender, EventArgs e)
        {
            // Section nodes have no parent, so only a box node with text may receive a multiplier.
            if (this.tree_EleBox.SelectedNode == null || this.tree_EleBox.SelectedNode.Parent == null || string.IsNullOrEmpty(this.tree_EleBox.SelectedNode.Text))
            {
                SetStripStatus("当前没有选择配电箱，不能设置倍数！", Color.Red);
                return;
            }
            if (txt_Multiple.Visible)
            {
                this.isScale = true;
                // An empty multiplier on a text box whose Tag holds a linked block asks whether to
                // remove that link; on Yes the multiplier is reset to "1".
                if (string.IsNullOrEmpty(this.txt_Multiple.Text))
                {
                    if (this.txt_Multiple.Tag != null)
                    {
                        DialogResult d = NoticeBox.ShowBox(null, "检测到倍数为空，是否删除CAD中关联的图块？", MessageBoxButtons.YesNo);
                        if (d == DialogResult.Yes)
                        {
                            StaticHelper.DeleteTagEntities(this.txt_Multiple);
                            txt_Multiple.Text = "1";
                        }
                    }
                }
                // Full-width brackets become ASCII ones, e.g. "【2】" becomes "[2]", before the text
                // is passed on and stored.
                this.txt_Multiple.Text = this.txt_Multiple.Text.Replace("【", "[").Replace("】", "]");
                StaticHelper.AddManualInputMarkers(this.txt_Multiple, "倍数", this.com_System.Text, this.tree_EleBox.SelectedNode.Text, "倍数", null, this.step);
                // The node's Tag is the ElectricalBasicModel set in LoadTreeView, so the new
                // values change that in-memory model only.
                ElectricalBasicModel model = this.tree_EleBox.SelectedNode.Tag as ElectricalBasicModel;
                model.Multiple = this.txt_Multiple.Text;
                model.Multiplelocation = StaticHelper.BinarySerialize(txt_Multiple.Tag);
            }
        }
        private void Instance_AgainLoad()
        {
            // The submit panel stays usable only while the open database is the one this window
            // was loaded from.
            bool b = this.instancePath == SqliteHelper.Instance.path;
            this.panel8.Enabled = b;
            if(!b)SetStripStatus("当前选中的文件发生改变，无法提交，请选择到该小表所在的项目再重试！", Color.Red);
            else SetStripStatus(null);
        }
        /// <summary>
        /// 根据水暖项的ID加载配电箱。
        /// </summary>
        private void LoadTreeView()
        {
            try
            {
                if (this.com_System.SelectedItem == null ||this.com_System.SelectedItem as SystemModel==null) return;
                List<ElectricalBasicModel> basic = BllInstance.Electricalbasicbll.GetSetBySystemID((this.com_System.SelectedItem as SystemModel).ID);
                List<ElectricalModel> items = new List<ElectricalModel>();
                // items is used only to choose the icons; it stays empty when the system has no
                // boxes.
                if (basic.Count > 0)
                    items = BllInstance.Electricalbll.GetSetByProjectIDs(basic.Select(basemodel => basemodel.ID).ToArray());
                // One entry holds the grouping of all systems: the outer key is the system ID, the
                // inner key is a section name, and the value is that section's box list.
                DictionaryModel model = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
                Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> dic = null;
                string parentidagin=(this.com_System.SelectedItem as SystemModel).ID;
                // First use: creates the entry with one section "系统图分部1" holding the boxes sorted
                // by orderID, and saves it.
                if (model == null)
                {//如果不存在这个值,就添加一个默认的值。
                    model = new DictionaryModel();
                    model.type = "强电";
                    model.key = "系统图分部";
                    dic = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
                    dic.Add(parentidagin, new Dictionary<string, List<ElectricalBasicModel>>());
                    dic[parentidagin].Add("系统图分部1", new List<ElectricalBasicModel>());
                    foreach (ElectricalBasicModel electricalBasicmodel in basic.OrderBy(predicate => predicate.orderID))
                        dic[parentidagin]["系统图分部1"].Add(electricalBasicmodel);
                    model.value = StaticHelper.BinarySerialize(dic);
                    model.remark = "配电箱树的分部结构。";
                    BllInstance.Dictionarybll.Save(model);
                }
                else
                {
                    dic = StaticHelper.BinaryDeserialize(model.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
                    if (dic == null) dic = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();
                    //之前的结构进行下兼容。//如果之前没有数据//有数据然后就寻找指定数据。
                    if(!dic.ContainsKey(parentidagin))
                    {//如果之前都没有对这个项分添加过。
                        dic.Add(parentidagin, new Dictionary<string, List<ElectricalBasicModel>>());
                        dic[parentidagin].Add("系统图分部1", new List<ElectricalBasicModel>());
                        foreach (ElectricalBasicModel model1 in basic)
                            dic[parentidagin]["系统图分部1"].Add(model1);
                        model.value = StaticHelper.BinarySerialize(dic);
                        model.remark = "配电箱树的分部结构。";
                        BllInstance.Dictionarybll.Save(model);
                    }
                    else
                    {//过滤部分的配电箱。
                        // Any box whose ID is not found in any section goes into the last section.
                        // For sections A and B, a new box lands in B. This change is not saved
                        // here; known boxes are replaced by the copies just fetched and boxes no
                        // longer fetched are dropped.
                        foreach (KeyValuePair<string, List<ElectricalBasicModel>> section in dic[parentidagin])
                            for (int i = section.Value.Count - 1; i >= 0; i--)
                            {
                                ElectricalBasicModel fresh = basic.FirstOrDefault(b => b.ID == section.Value[i].ID);
                                if (fresh == null) section.Value.RemoveAt(i);
                                else section.Value[i] = fresh;
                            }
                        foreach (ElectricalBasicModel item in basic)
                        {
                            bool isexist = false;
                            foreach (KeyValuePair<string, List<ElectricalBasicModel>> section in dic[parentidagin])
                                if (section.Value.Exists(box => box.ID == item.ID))
                                {
                                    isexist = true;
                                    break;
                                }
                            if (!isexist) dic[parentidagin].LastOrDefault().Value.Add(item);
                        }
                    }

                }
                this.tree_EleBox.Nodes.Clear();
                #region 开关柜表结构操作。
                foreach (KeyValuePair<string, List<ElectricalBasicModel>> parimary in dic[parentidagin])
                {
                    // Section nodes get a random name and a string Tag, while box nodes carry an
                    // ElectricalBasicModel, so code that reads Tag can tell the two kinds apart.
                    TreeNode eleBoxNode = new TreeNode();
                    eleBoxNode.Name = System.Guid.NewGuid().ToString();
                    eleBoxNode.Text = parimary.Key;
                    eleBoxNode.Tag = "系统图分部";
                    this.tree_EleBox.Nodes.Add(eleBoxNode);
                    eleBoxNode.ContextMenuStrip = this.contextMenuStrip_系统图分部;
                    eleBoxNode.ImageKey = "dir1.png";
                    foreach (ElectricalBasicModel electricalBasicmodel in parimary.Value)
                    {
                        TreeNode childNode = new TreeNode();
                        // The name "node_{ID}" lets a box node be found by its key.
                        childNode.Name = string.Format("node_{0}", electricalBasicmodel.ID);
                        childNode.Text = electricalBasicmodel.name;
                        childNode.Tag = electricalBasicmodel;
                        eleBoxNode.Nodes.Add(childNode);
                        childNode.ContextMenuStrip = contextMenuStrip_配电箱;
                        // Icons: file3 for boxes marked 此项不计, file2 for boxes that already have
                        // ElectricalModel rows, file1 for all others.
                        if (electricalBasicmodel.sign == Sign.此项不计)
                        {
                            childNode.ImageKey = "file3.png";
                            continue;
                        }
                        if (items.Exists(eleModel => eleModel.basicId == electricalBasicmodel.ID))
                            childNode.ImageKey = "file2.png";
                        else childNode.ImageKey = "file1.png";
                    }
                #endregion
                }
                if (this.tree_EleBox.Nodes.Count > 0)
                {
                    // thisnode points to the first section, or is null when the tree is empty.
                    this.thisnode = this.tree_EleBox.Nodes[0];
                }
                else this.thisnode = null;
                this.tree_EleBox.ExpandAll();
            }
            catch (Exception error)
            {
                error.Data.Remove(error.Data.Count - 1);
                StaticHelper.DebugPrint("Line.408:【rootNode.Nodes.Clear(); 】" + error.Message);
            }
        }
        private void RegisterMessage()
        {
            // Accepts only systems of type "电气" whose ID is not already listed, rebinds the combo
            // box with the extended array, and selects the new system.
            this.messenger.Register<Message<SystemModel>>(this, "AddBigSystem", bigSystem =>
            {
                SystemModel[] arr1 = this.com_System.DataSource as SystemModel[];
                List<SystemModel> list = arr1.ToList();
                if (bigSystem.Content.systemtype != "电气") return;
                if (list.Exists(g => g.ID == bigSystem.Content.ID)) return;
                list.Add(bigSystem.Content);
                this.com_System.DataSource = list.ToArray();
                this.com_System.SelectedItem = bigSystem.Content;//添加新选项后选择新添加的选项
            });
            this.messenger.Register<Message<object>>(this, "GoToLocation", _model =>
            {
                // Restores a minimized window and jumps only when the content is an
                // ElectricalModel.
                if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
                this.SelectedModel = _model.Content as ElectricalModel;
                if (this.SelectedModel != null)
                {
                    ToLocationByViewModel();
                }
            });
            this.messenger.Register<Message<object>>(this, "GoToLocationSmallTable", _model =>
            {
                // Unlike GoToLocation, this calls ToLocationByViewModel without checking the
                // result of the cast.
                if (this.WindowState == FormWindowState.Minimized) this.WindowState = FormWindowState.Normal;
                this.SelectedModel = _model.Content as ElectricalModel;
                ToLocationByViewModel();
            });
            this.messenger.Register<Message<string>>(this, "CloseFile", path =>
            {
                // Closes only when the closed file is the one this window was loaded from.
                if (this.instancePath != path.Content) return;
                this.Close();
            });
        }
        /// <summary>
        /// 关闭窗口前提示保存未保存的数据，并释放线程、定时器和消息注册。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unsaved data is signalled by a red save button together with a non-empty tables
            // collection.
            if (bt_Save.BackColor == Color.Red && tables.Count > 0)
            {
                // When the open database differs from the one recorded at load, the user can only
                // choose between leaving and staying; no save is offered.
                if (this.instancePath != SqliteHelper.Instance.path)
                {
                    DialogResult dr = NoticeBox.ShowBox(title: "关闭提醒", content: "检测到该文件的数据没有保存，关闭可能丢失数据，是否继续退出？", messageBoxButtons: MessageBoxButtons.YesNo);
                    if (dr != DialogResult.Yes)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    DialogResult dr = NoticeBox.ShowBox(title: "关闭提醒", content: "您有数据没有保存，是否保存后关闭?", messageBoxButtons: MessageBoxButtons.YesNoCancel);
                    switch (dr)
                    {
                        case DialogResult.Yes:
                            // Yes runs the save button's handler and then closing goes on; No
                            // closes without saving; Cancel, or dismissing the box, keeps the
                            // window open.
                            bt_Save.PerformClick();
                            break;
                        case DialogResult.No:
                            break;
                        default:
                            e.Cancel = true;
                            return;
                    }
                }
            }
            //把老线程给停止，防止卡死；
            if (this.loadtoolstripmenuitemthread != null) this.loadtoolstripmenuitemthread.Abort();
            // Removing a new delegate works because delegates for the same method on the same
            // target compare equal.
            this.timer.Tick -= new EventHandler(timer_Tick);
            this.messenger.Unregister(this);
            SqliteHelper.Instance.AgainLoaded -= new SqliteHelper.AgainLoadHandle(Instance_AgainLoad);
            IMessageFilter revokedFilter;
            CoRegisterMessageFilter(this.previousComMessageFilter, out revokedFilter);
        }

        private void com_System_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the grid so that it shows no rows from the previous system while the tree is
            // rebuilt.
            dgv_data.DataSource = null;
            LoadTreeView();
        }

    }
}
