/*
 * The form lists building systems in a tree and shows a header of checkbox groups that behave as a
 * single exclusive set. Checking a box unchecks every other box, clears the data panel, and loads
 * the rule entry whose Name matches the checkbox's control Name. AddDefaultKey builds those
 * entries from the serialized rules and the incoming reprojects. action rebuilds or prunes the
 * data nodes under each system node using datas. Refresh empties datas and the data nodes; Clear
 * does the same, then clears the stored reprojects and sends messages to the rest of the program.
 * Two serializable entity classes at the end hold the calculation rows and their named
 * collections.
 */
using CADLocation;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 附属工程 : Form, IMessageFilter
    {
        /// <summary>
        /// Searched by SystemName when a level-1 tree node is clicked; if names repeat, the first
        /// matching entry wins.
        /// </summary>
        List<Systems> systems;
        /// <summary>
        /// Set on each level-1 click, and null when no system has the clicked node's text.
        /// </summary>
        Systems selectSystem;
        /// <summary>
        /// Rule entries built by AddDefaultKey. CheckedChanged finds an entry by checkbox control
        /// Name, so each entry's Name must equal the name of a checkbox in the header for that box
        /// to show anything.
        /// </summary>
        List<DefaultKeyValue> keyValues;
        /// <summary>
        /// Computed results per system, matched to tree nodes by comparing Guid with the node's
        /// Tag; refresh empties this list in place.
        /// </summary>
        List<Systems> datas;
        OtherContainer container;
        /// <summary>
        /// Suppression flag: set just before a box is unchecked in code, so the CheckedChanged
        /// raised for that box returns at once instead of clearing the panel and looping through
        /// the boxes again.
        /// </summary>
        bool suppressCheckedChanged;

        /// <summary>
        /// Static, so one value is shared by all instances; each AddDefaultKey call that reads a
        /// Rules object replaces it.
        /// </summary>
        public static Rules rules;

        /// <summary>
        /// MessageFilter
        /// </summary>
        /// <param name="lpMessageFilter"></param>
        /// <param name="lplpMessageFilter"></param>
        /// <returns></returns>
        [DllImport("ole32.dll")]
        static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        /// <summary>
        /// Used by the clear handler to send the "ChangeRefreshColor" and "Save" messages.
        /// </summary>
        private readonly IMessenger messenger;

        private System.ComponentModel.IContainer components;
        private SplitContainer SplitContainer;
        private TreeView Tree_System;
        private NotifyIcon notifyIcon1;
        private Panel Panel_Data;
        private Panel Panel_Head;
        private GroupBox Group_Electric;
        private CheckBox 电气其他部分;
        private CheckBox 桥架支架;
        private GroupBox Group_Wind;
        private CheckBox 风管下喷头计算;
        private CheckBox 风口风阀扣减;
        private CheckBox 风系统调试;
        private CheckBox 风管保温;
        private GroupBox Group_Water;
        private CheckBox 管道支架带保温;
        private CheckBox 防腐;
        private CheckBox 压槽;
        private CheckBox 管道支架;
        private CheckBox 管道保温;
        private CheckBox 刷油;
        private CheckBox 土方;
        private Panel Panel_Function;
        private Button btn_RefreshData;
        private Button btn_InsertData;
        private Label lb_Title;
        private ImageList imageList1;
        private Button btn_Clear;

        public 附属工程()
        {
            InitializeComponent();
            messenger = ServiceLocator.Default.GetService<IMessenger>();
            CoRegisterMessageFilter(this, out IMessageFilter oldFilter);
            FormClosed += (s, e) => CoRegisterMessageFilter(oldFilter, out _);
        }

        /// <param name="systems"></param>
        /// <param name="reprojects"></param>
        public 附属工程(List<Systems> systems,List<RePrejects> reprojects) : this()
        {
            // The parameterless constructor runs first through this(), then Init and AddPic run
            // with the given lists.
            Init(systems, reprojects);
            AddPic();
        }

        /// <summary>
        /// 初始化：读取规则，按系统类型建立系统树，绑定复选框事件
        /// </summary>
        void Init(List<Systems> systems, List<RePrejects> reprojects)
        {
            this.systems = systems;
            datas = new List<Systems>();
            AddDefaultKey(reprojects);
            // Level 0 is the system type, level 1 the system: its Text is the SystemName that
            // Tree_System_NodeMouseClick looks up and its Tag the Guid that action matches.
            Tree_System.Nodes.Clear();
            foreach (var group in systems.GroupBy(predicate => predicate.SystemType))
            {
                TreeNode typenode = Tree_System.Nodes.Add(group.Key, group.Key);
                foreach (var system in group)
                    typenode.Nodes.Add(system.Guid, system.SystemName).Tag = system.Guid;
            }
            Tree_System.ExpandAll();
            BindingCheckedEvent();
        }

        /// <summary>
        /// 系统树图标：系统类型与系统各用一种颜色
        /// </summary>
        void AddPic()
        {
            foreach (var color in new[] { Color.SteelBlue, Color.SeaGreen })
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                    g.FillRectangle(new SolidBrush(color), 3, 3, 10, 10);
                imageList1.Images.Add(bmp);
            }
            Tree_System.ImageList = imageList1;
            foreach (TreeNode node in Tree_System.Nodes)
            {
                node.ImageIndex = node.SelectedImageIndex = 0;
                foreach (TreeNode sub in node.Nodes)
                    sub.ImageIndex = sub.SelectedImageIndex = 1;
            }
        }

        /// <summary>
        /// 添加数据面板：为选中的规则项建立计算容器
        /// </summary>
        void AddDataPanel(DefaultKeyValue keyValue)
        {
            lb_Title.Text = keyValue.Name;
            container = new OtherContainer();
            container.Dock = DockStyle.Fill;
            container.Load(selectSystem, keyValue, datas);
            container.AddOperation(keyValue.Values);
            container.AddBasicData();
            // Each added or removed method column rebuilds or prunes the data nodes of the tree.
            container.update_Action = action;
            Panel_Data.Controls.Add(container);
        }

        /// <summary>
        /// 切换系统后刷新数据面板
        /// </summary>
        void UpdateDgv()
        {
            // Only an open data panel follows the clicked system; with no checked rule item
            // there is nothing to show.
            if (container == null || selectSystem == null || Panel_Data.Controls.Count == 0) return;
            container.Load(selectSystem, keyValues.FirstOrDefault(predicate => predicate.Name == lb_Title.Text), datas);
            container.AddBasicData();
        }

        /// <summary>
        /// 树状菜单双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Tree_System_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// 绑定调用事件
        /// </summary>
        public void BindingCheckedEvent()
        {
            // Each direct child of Panel_Head is cast to GroupBox and each child of a group to
            // CheckBox, so the header must hold only groups of checkboxes. Calling this method
            // twice would subscribe the handler twice.
            foreach (GroupBox ctl in Panel_Head.Controls)
            {
                if (ctl != null)
                {
                    foreach (CheckBox c in ctl.Controls)
                    {
                        if (c != null)
                        {
                            //绑定Checked事件
                            c.CheckedChanged += CheckedChanged;
                        }
                        else
                        {
                            throw new Exception("控件为空值");
                        }
                    }
                }
                else
                {
                    throw new Exception("控件为空值");
                }
            }
        }

        /// <summary>
        /// 复选框改变值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CheckedChanged(object sender, EventArgs e)
        {
            //重置checkbox选中状态
            if (suppressCheckedChanged)
            {
                // Worked case: the user checks 刷油 while 防腐 is checked. The handler for 刷油 sets
                // suppressCheckedChanged and unchecks 防腐; the nested event for 防腐 reaches this point, resets it
                // and returns, and then handling of 刷油 continues.
                suppressCheckedChanged = false;
                return;
            }
            var check = sender as CheckBox;
            // Runs for every change the user makes, unchecking included, so unchecking the only
            // checked box leaves the panel empty.
            RemoveDataPanel();
            //这边改变逻辑
            foreach (var item in Panel_Head.Controls)
            {
                if (item is GroupBox)
                {
                    GroupBox group = item as GroupBox;
                    foreach (var i in group.Controls)
                    {
                        if (i is CheckBox)
                        {
                            var c = i as CheckBox;
                            if (c == check)
                            {
                                // The sender keeps its new state; only the other boxes are reset.
                                continue;
                            }
                            else
                            {
                                if (c.Checked)
                                {
                                    // Setting Checked raises CheckedChanged synchronously, so suppressCheckedChanged
                                    // has to be true before the assignment for the nested call to
                                    // see it.
                                    suppressCheckedChanged = true;
                                    c.Checked = false;
                                }
                            }
                        }
                    }
                }
            }
            // A panel is built only when the sender is now checked. It uses the first entry whose
            // Name equals the control Name; if none matches, the panel stays empty.
            if (check.Checked)
            {
                var result = keyValues.FirstOrDefault(predicate => predicate.Name == check.Name);
                if (result != null)
                {
                    // Cleared before the panel is built so that the next change event is handled
                    // normally.
                    suppressCheckedChanged = false;
                    AddDataPanel(result);
                }
            }
        }

        /// <summary>
        /// 添加删除事件
        /// </summary>
        void action(string operation,bool add)
        {
            // With add true, operation is ignored and every data node is rebuilt from datas. With
            // add false, child nodes whose Name equals operation are removed under every system
            // node.
            if (add)
            {
                //添加选中节点
                if (datas == null || datas.Count == 0)
                    return;
                foreach (TreeNode node in Tree_System.Nodes)
                {
                    TreeNode th = node;
                    foreach (TreeNode item in th.Nodes)
                    {
                        // Old children are removed first so repeated calls don't add duplicates; a
                        // system with no matching data ends up with no children.
                        item.Nodes.Clear();
                        if (item.Tag != null)
                        {
                            // The node's Tag is compared as a string with the system's Guid.
                            var result = datas.FirstOrDefault(predicate => predicate.Guid == item.Tag.ToString());
                            if (result != null)
                            {
                                if (result.Collection != null && result.Collection.Count > 0)
                                {
                                    foreach (DefinedataCollection data in result.Collection)
                                    {
                                        // Only collections holding at least one row get a node.
                                        if (data.Datas != null && data.Datas.Count > 0)
                                        {
                                            TreeNode dataNode = new TreeNode();
                                            dataNode.Text = data.NewName;
                                            // Using NewName as both Text and Name lets the removal
                                            // branch find this node by name; Tag keeps the
                                            // collection itself.
                                            dataNode.Name = data.NewName;
                                            dataNode.Tag = data;
                                            item.Nodes.Add(dataNode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //删除选中节点
                foreach (TreeNode node in Tree_System.Nodes)
                {
                    foreach (TreeNode thing in node.Nodes)
                    {
                        // Find with false searches only the direct children by Name, and every
                        // match is removed, so duplicate names all go.
                        TreeNode[] btns = thing.Nodes.Find(operation, false);
                        foreach (var btn in btns)
                        {
                            thing.Nodes.Remove(btn);
                        }
                    }
                }
            }
            // Runs after both branches, except when the add branch returned early.
            Tree_System.ExpandAll();
        }

        /// <summary>
        /// 将Panel
        /// </summary>
        void RemoveDataPanel()
        {
            // Removes from the last index down, so the indexes still to be visited stay valid
            // while the collection shrinks.
            for (int i = Panel_Data.Controls.Count - 1; i >= 0; i--)
            {
                var ctl = Panel_Data.Controls[i];
                Panel_Data.Controls.RemoveAt(i);
                ctl.Dispose();
            }
        }

        /// <summary>
        /// 变量定义
        /// </summary>
        public void AddDefaultKey(List<RePrejects> reprejects)
        {
            // If the deserialized object isn't a Rules instance, both rules and keyValues keep
            // their previous values.
            var rule = SerializableHelp.Read(StaticHelper.ExtensionFilePath(ExtensionEnum.附属工程计算规则));
            if (rule is Rules)
            {
                rules = rule as Rules;
                // Replaced on each successful read, so entries from earlier calls are dropped.
                keyValues = new List<DefaultKeyValue>();
                foreach (RePrejects item in reprejects)
                {
                    DefaultKeyValue keyValue = null;
                    // One reproject type can produce two entries, each with a name that matches a
                    // checkbox. For example, "支架及涮油" yields 管道支架 and 管道支架带保温 with the same
                    // projects. Types not listed here are skipped, and a repeated type adds a
                    // second entry that FirstOrDefault never reaches.
                    if (item.type == "土方")
                    {
                        keyValue = new DefaultKeyValue(item.type, item.projects, rules.earth, ReCalcType.Earth);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "支架及涮油")
                    {
                        keyValue = new DefaultKeyValue("管道支架", item.projects, rules.pipingrack, ReCalcType.PipingRacks);
                        keyValues.Add(keyValue);
                        keyValue = new DefaultKeyValue("管道支架带保温", item.projects, rules.pipingrack_Warm, ReCalcType.PipingRack_Warms);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "管道涮油")
                    {
                        keyValue = new DefaultKeyValue("刷油", item.projects, rules.brush, ReCalcType.PipeBrush);
                        keyValues.Add(keyValue);
                        keyValue = new DefaultKeyValue("防腐", item.projects, rules.aczoiling, ReCalcType.Aczoiling);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "管道保温")
                    {
                        keyValue = new DefaultKeyValue(item.type, item.projects, rules.pipekeepwarm, ReCalcType.PipeKeepwarm);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "压槽")
                    {
                        keyValue = new DefaultKeyValue(item.type, item.projects, rules.groove, ReCalcType.Groove);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "桥架支架")
                    {
                        keyValue = new DefaultKeyValue(item.type, item.projects, rules.pontRack, ReCalcType.PontRacks);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "风管保温")
                    {
                        // This entry has a null rule argument, unlike the others.
                        keyValue = new DefaultKeyValue(item.type, item.projects, null, ReCalcType.WindPipeKeepWarm);
                        keyValues.Add(keyValue);
                    }
                    else if (item.type == "风管下喷头计算")
                    {
                        keyValue = new DefaultKeyValue(item.type, item.projects, rules.sprayerCalc, ReCalcType.SprayerCalc);
                        keyValues.Add(keyValue);
                    }
                }
            }
            
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_RefreshData_Click(object sender, EventArgs e)
        {
            // The list is emptied in place rather than replaced. Checkbox states and the data
            // panel are left as they are.
            if (datas != null)
                datas.Clear();
            foreach (TreeNode node in Tree_System.Nodes)
            {
                TreeNode th = node;
                foreach (TreeNode item in th.Nodes)
                {
                    item.Nodes.Clear();
                }
            }
        }

        /// <summary>
        /// 选择树状结构事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_System_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //展示选择专业植入数据
            int TreeLevel = e.Node.Level;
            //这边利用到了树状菜单的等级，下级的NodeLeve1hiLevel+1
            if (TreeLevel == 1)
            {
                selectSystem = systems.FirstOrDefault(predicate => predicate.SystemName == e.Node.Text);
                UpdateDgv();
            }
        }

        /// <summary>
        /// 清空事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Clear_Click(object sender, EventArgs e)
        {
            // PerformClick runs the refresh handler synchronously, so in-memory data and the
            // tree's data nodes are cleared before the stored reprojects.
            btn_RefreshData.PerformClick();
            ProjectBll projectBll = BllInstance.Projectbll;
            projectBll.ClearRepreject();
            // The second argument is the token that receivers register for; both messages carry
            // true.
            messenger.Send(new Message<bool>(true),"ChangeRefreshColor");
            messenger.Send(new Message<bool>(true), "Save");
        }

        #region 自定义消息过滤处理
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return (1);
        }

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            const int i = 0;
            return i;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            const int i = 1000;
            return i;
        }
        #endregion

        /// <summary>
        /// 重写Form退出事件
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// 需要植入数据实体
    /// </summary>
    [Serializable]
    public class Definedata
    {
        /// <summary>
        /// 不用，新增属性
        /// </summary>
        int rowIndex;
        /// <summary>
        /// 唯一标识符
        /// </summary>
        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 计算公式
        /// </summary>
        string calc;
        /// <summary>
        /// 计算公式
        /// </summary>
        public string Calc
        {
            get { return calc; }
            set { calc = value; }
        }
        /// <summary>
        /// 小数点位数
        /// </summary>
        string newCalc;
        /// <summary>
        /// 小数点位数
        /// </summary>
        public string NewCalc
        {
            // The constructor doesn't set this, so it stays null until assigned.
            get { return newCalc; }
            set { newCalc = value; }
        }
        /// <summary>
        /// 初始化计算结果
        /// </summary>
        /// <param name="rowIndex">数据表中的行号</param>
        /// <param name="name"></param>
        /// <param name="calc"></param>
        /// <param name="newCalc">按规则生成的计算式</param>
        public Definedata(int rowIndex, string name, string calc, string newCalc) : this(name, calc)
        {
            RowIndex = rowIndex;
            NewCalc = newCalc;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="name"></param>
        /// <param name="calc"></param>
        public Definedata(string name,string calc)
        {
            // Both values go through the setters into the private fields.
            Name = name;
            Calc = calc;
        }
    }


    /// <summary>
    /// 储存集合
    /// </summary>
    [Serializable]
    public class DefinedataCollection
    {
        /// <summary>
        /// 类型
        /// </summary>
        ReCalcType calcType;
        /// <summary>
        /// 类型
        /// </summary>
        public ReCalcType type
        {
            // The constructor sets it through this setter.
            get { return calcType; }
            set { calcType = value; }
        }
        /// <summary>
        /// RePreject
        /// </summary>
        RePreject rePreject;
        /// <summary>
        /// RePreject
        /// </summary>
        public RePreject repreject
        {
            get { return rePreject; }
            set { rePreject = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        string newName;
        /// <summary>
        /// 名称
        /// </summary>
        public string NewName
        {
            get { return newName; }
            // The private setter fixes the name at construction. action uses it as both the text
            // and the name of a tree node.
            private set { newName = value; }
        }
        /// <summary>
        /// 键值对
        /// </summary>
        List<string> keyList;
        /// <summary>
        /// 键值对
        /// </summary>
        public List<string> keys
        {
            // Write-only and not set by the constructor, so keyList is null until assigned.
            set { keyList = value; }
        }
        /// <summary>
        /// 数据
        /// </summary>
        List<Definedata> datas;
        /// <summary>
        /// 数据
        /// </summary>
        public List<Definedata> Datas
        {
            get { return datas; }
            // Starts as an empty list from the constructor. action adds a tree node only when this
            // holds at least one row, and it also tolerates null.
            set { datas = value; }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="newName"></param>
        /// <param name="type"></param>
        /// <param name="rePreject"></param>
        public DefinedataCollection(string newName,ReCalcType type,RePreject rePreject)
        {
            NewName = newName;
            Datas = new List<Definedata>();
            this.type = type;
            // The parameter has the same name as the field, so this assignment writes the field
            // directly, unlike type, which goes through its property.
            this.rePreject = rePreject;
        }
    }
}
