/*
 * Hosts the main window of the takeoff tool: each opened project file becomes a tab whose Name and
 * Tag hold the full file path and whose only control is a DefineForm, and most commands act on the
 * DefineForm inside the selected tab. Opening a file goes through Open, which points the shared
 * SqliteHelper data source at the file, records it in the history menu, backs it up to the bak
 * folder and loads the tab's nodes. Toolbar picture boxes carry a MenuEnum in their Tag and all
 * route through pictureBox_Click, which makes sure the project has a matching system and then
 * opens or focuses the calculation window for it. Other windows reach this form through messenger
 * tokens registered in RegisterMessage, and another process can hand over a file path with
 * WM_COPYDATA. Because SqliteHelper.Instance.path is a single shared data source, loops that visit
 * several tabs re-point it per file and leave it on the last file they visited.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Jalrelio;
using System.Runtime.InteropServices;
using System.IO;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using ALRELIN._0._1.Properties;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;
using Timer = System.Threading.Timer;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 类名称：FormParent
    /// 类属性：窗口父级
    /// </summary>
    public partial class FormParent : Form, IMessageFilter
    {

        #region 变量

        /// <summary>
        /// 信使
        /// </summary>
        private readonly IMessenger messenger;

        /// <summary>
        /// Path of the serialized CAD attribute file; it is set in the constructor and read by
        /// ReadAttribute during Load, so it must be assigned before Load runs.
        /// </summary>
        private string attrPath;

        /// <summary>
        /// Full path of the file in the selected tab, copied from the tab's Tag whenever a location
        /// jump or a toolbar button is handled.
        /// </summary>
        public string path;

        /// <summary>
        /// Standard Windows message that carries a COPYDATASTRUCT; DefWndProc reads a file path
        /// from it and opens that file in a new tab.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// DefWndProc handles this message itself with a notice and does not pass it on to the base
        /// window procedure.
        /// </summary>
        private const int WM_VALIDATE = 0x0060;

        #endregion

        #region API

        /// <summary>
        /// Registers a COM message filter for the calling thread; the constructor passes this form,
        /// so HandleInComingCall, MessagePending and RetryRejectedCall decide how COM calls on the
        /// UI thread are treated.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);
        #endregion API

        #region 构造函数
        /// <summary>
        /// 初始化默认构造函数
        /// </summary>
        public FormParent()
        {
            // The messenger must exist before Load, because RegisterMessage and the
            // FindAndReplace, BlockStorage and AncillaryWorks buttons all send or register through
            // it.
            messenger = ((IServiceProvider)ServiceLocator.Default).GetService<IMessenger>();
            // Resolved before InitializeComponent so that ReadAttribute, called from Load, has a
            // path to read.
            attrPath = StaticHelper.ExtensionFilePath(ExtensionEnum.CAD属性设置);
            InitializeComponent();
            //加载夜间模式
            StaticHelper.ApplyNightMode(this);
            // The previous filter returned through the out parameter is discarded; from here on
            // COM calls on this thread go through this form's three filter methods.
            CoRegisterMessageFilter(this, out IMessageFilter filter);
        }

        /// <summary>
        /// 带文件路径的构造函数
        /// </summary>
        /// <param name="path"></param>
        public FormParent(string path) : this()
        {
            // A null path gives a window with no tab, the same as the parameterless constructor.
            if (path == null) return;
            FileInfo file = new FileInfo(path);
            // Open calls StaticHelper.AddRecentFile with the same FileInfo again, so on this path the file
            // is passed to it twice.
            StaticHelper.AddRecentFile(file);
            // Open runs inside the constructor, before Load, so the tab already exists when Load
            // reloads the history menu and registers messages.
            this.Open(file);
        }



        #endregion

        #region 窗体加载

        /// <summary>
        /// 主界面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormParent_Load(object sender, EventArgs e)
        {
            // RegisterMessage has to run during Load so that GoToLocation, CalcSum, Save and the
            // other tokens sent by child windows find a handler; ReadAttribute fills the static
            // CAD attributes before any window uses them.
            IPCServer.Load();
            ReadAttribute();
            RegisterMessage();
            toolStripLabel1.Text = string.Empty;
            // Tab removal from the menu, the keyboard or the context menu all end in this one
            // ControlRemoved handler.
            tabControl1.ControlRemoved += new ControlEventHandler(tabControl1_ControlRemoved);
            ReadMenu();
            GetPublicTablic();
            tabControl1.ContextMenuStrip = GetContextMenuStrip();
            //备份文件超过1G提示清理
            string bakPath = Application.StartupPath + "\\bak";
            // Created if absent so the size scan below and the backups that Open writes always
            // have a folder.
            if (!Directory.Exists(bakPath)) Directory.CreateDirectory(bakPath);
            long bakSize = 0;
            foreach (string file in Directory.GetFiles(bakPath))
            {
                bakSize += new FileInfo(file).Length;
            }
            // Integer division floors each step, so the prompt appears only from 1 GiB (1073741824
            // bytes) upward: 1500000000 bytes gives 1430 MiB and then 1, while 900 MiB gives 0 and
            // no prompt.
            if (bakSize / 1024 / 1024 / 1024 >= 1)
            {
                DialogResult clear = NoticeBox.ShowBox("清理备份文件", "您的bak文件夹下的备份文件已经超 过1G啦，是否清理？",
                    MessageBoxButtons.YesNo);
                // PerformClick reuses the menu handler, which opens the clearing dialog only when
                // at least one .bak file exists.
                if (clear == DialogResult.Yes) 清理备份文件ToolStripMenuItem.PerformClick();
            }
            // Load already runs on the UI thread, so this Invoke executes the delegate
            // synchronously before Load continues; the status label then shows whatever text
            // DBFunction.func_Conn returns.
            this.Invoke((EventHandler)((o, args) =>
            {
                this.toolStripLabel1.Text = DBFunction.func_Conn();
                Console.WriteLine();
            }));
            // When StaticHelper.IsRelease is set these menu entries are hidden; their Click handlers
            // stay wired.
            if (StaticHelper.IsRelease)
            {
                电线电缆编码ToolStripMenuItem.Visible = false;
                风口风阀规格设置ToolStripMenuItem.Visible = false;
                编辑EToolStripMenuItem.Visible = false;
                导清单ToolStripMenuItem.Visible = false;
                导定额ToolStripMenuItem.Visible = false;
                导出所有编码ToolStripMenuItem.Visible = false;
                writeToolStripMenuItem.Visible = false;
                计算编码ToolStripMenuItem.Visible = false;
                更新说明ToolStripMenuItem.Visible = false;
                坐标转换ToolStripMenuItem.Visible = false;
                测试功能ToolStripMenuItem.Visible = false;
            }
            LoadIcon();
            LoadHistoryMenuItems();
            SetAlltable();
            //删除模板临时文件
            foreach (FileInfo template in new DirectoryInfo(Application.StartupPath).GetFiles("*.template"))
            {
                try
                {
                    // Each template file is deleted on its own, so a locked one only logs its
                    // message and the rest are still removed.
                    template.Delete();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        #endregion

        #region CAD图纸和当前项目交互

        /// <summary>
        /// 管道
        /// </summary>
        private void PipeAction()
        {
            // Reloads the nodes of every DefineForm in the selected tab; calculation windows
            // receive this as their action callback and the Save message also triggers it, so the
            // main table picks up their edits. A selected tab is required.
            var nowpage = tabControl1.SelectedTab;
            foreach (var item in nowpage.Controls)
            {
                var define = (DefineForm)item;
                if (define == null) continue;
                define.LoadNode();//作用父节点预更新数据
            }
        }

        /// <summary>
        /// 汇总数据的获取、重新生成和清空
        /// </summary>
        /// <param name="str"></param>
        private void RefreshAction(string str)
        {
            // The case labels equal the Text of the three contextMenuStrip2 items, which share
            // 刷新汇总数据ToolStripMenuItem_Click; changing an item's Text without changing its label
            // here makes the click fall to default and do nothing.
            switch (str)
            {
                //汇总刷新
                case "获取汇总数据":
                    if (this.tabControl1.SelectedTab == null)
                    {
                        break;
                    }
                    var controls = this.tabControl1.SelectedTab.Controls;
                    foreach (DefineForm item in controls)
                    {
                        // LoadNode runs before GetSummaryData so the summary is read against
                        // freshly loaded nodes.
                        item.LoadNode();
                        item.GetSummaryData();
                    }
                    break;
                //重新生成
                case "重新生成汇总数据":
                    if (this.tabControl1.SelectedTab == null)
                    {
                        break;
                    }
                    var tabin = this.tabControl1.SelectedTab.Controls.GetEnumerator();
                    while (tabin.MoveNext())
                    {
                        DefineForm item = (DefineForm)tabin.Current;
                        item.LoadNode();
                        // A false result leaves the whole method at once, so later DefineForms are
                        // not regenerated and the completion notice is not shown.
                        var result = item.RegenerateSummaryData(true);
                        if (!result) return;
                    }
                    NoticeBox.ShowBox("生成完毕，请获取汇总数据！");
                    break;
                //清空
                case "清空对账分析表数据":
                    if (this.tabControl1.SelectedTab == null)
                    {
                        break;
                    }
                    var tab1 = this.tabControl1.SelectedTab.Controls.GetEnumerator();
                    while (tab1.MoveNext())
                    {
                        DefineForm item = (DefineForm)tab1.Current;
                        // Clearing does not reload nodes first; the notice tells the user to
                        // regenerate afterwards.
                        item.ClearSummaryData();
                    }
                    NoticeBox.ShowBox("清空完毕，请重新生成汇总数据！");
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 刷新大表数据（F5）：左键点击重新加载当前系统并重新汇总，右键点击弹出汇总菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void pic_Refresh_Click(object sender, EventArgs e)
        {
            MouseEventArgs mouse = e as MouseEventArgs;
            if (mouse != null && mouse.Button != MouseButtons.Left) return;
            if (this.tabControl1.SelectedTab == null) return;
            // 刷新后按钮恢复为"汇总计算"
            pic_Refresh.Image = Resources.fresh_汇总计算;
            foreach (DefineForm item in this.tabControl1.SelectedTab.Controls)
            {
                item.LoadNode();
                item.RefreshSum();
            }
        }

        /// <summary>
        /// 从大表定位到小表
        /// </summary>
        /// <param name="_model"></param>
        private void FormParent_GotoLocation(Message<object> _model)
        {
            //处理双击操作
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            //获取发送的数据然后处理
            object model = _model.Content;
            // Requires a selected tab; its Tag path is stored in path before
            // BigTableLocationToSmallTable runs.
            this.path = this.tabControl1.SelectedTab.Tag.ToString();
            BigTableLocationToSmallTable(model);
        }

        /// <summary>
        /// 打开数据所在系统的计算窗口并定位到该数据
        /// </summary>
        /// <param name="model"></param>
        private void BigTableLocationToSmallTable(object model)
        {
            // 数据记着所在系统的取其系统，否则取大表当前选中的系统
            string systemid = model is WaterModel ? (model as WaterModel).SystemID
                : model is ElectricalModel ? (model as ElectricalModel).SystemID : null;
            SystemModel node = null;
            foreach (DefineForm define in tabControl1.SelectedTab.Controls)
            {
                node = string.IsNullOrEmpty(systemid) ? define.GetSelectedNode()
                    : define.GetNodes().FirstOrDefault(predicate => predicate.ID == systemid);
            }
            if (node == null)
            {
                NoticeBox.ShowBox("未找到该数据所在的系统！");
                return;
            }
            int count = Application.OpenForms.Count;
            FormParent_ToLocation(new Message<SystemModel>(node));
            // 刚打开的计算窗口没有收到这次定位消息，再发给它（只发它能定位的数据，系统行不发）
            if (Application.OpenForms.Count > count && (model is WaterModel || model is WaterModel.WaterViewModel || model is ElectricalModel))
                messenger.Send(new Message<object>(model), "GoToLocationSmallTable");
        }

        /// <summary>
        /// 按系统类型打开对应的计算窗口
        /// </summary>
        /// <param name="systemmodel"></param>
        private void FormParent_ToLocation(Message<SystemModel> systemmodel)
        {
            // A system type not listed below stays Unknow and still goes through pictureBox_Click,
            // where neither switch has a case for it.
            MenuEnum menuEnum = MenuEnum.Unknow;
            switch (systemmodel.Content.systemtype)
            {
                case "给排水":
                    menuEnum = MenuEnum.Water;
                    break;
                case "通风排烟":
                    menuEnum = MenuEnum.Wind;
                    break;
                case "桥架":
                    menuEnum = MenuEnum.Bridge;
                    break;
                case "外墙保温":
                    menuEnum = MenuEnum.ExteriorWall;
                    break;
                case "电气":
                    menuEnum = MenuEnum.Cable;
                    break;
                case "弱电智能化":
                    menuEnum = MenuEnum.Weak;
                    break;
                case "灯具":
                    menuEnum = MenuEnum.Lamps;
                    break;
                default:
                    break;
            }
            // A throwaway PictureBox carries the enum in its Tag so pictureBox_Click runs exactly
            // as if that toolbar button had been clicked; the event args are passed as null and
            // pictureBox_Click never reads them.
            PictureBox pictureBox = new PictureBox();
            pictureBox.Tag = menuEnum;
            this.pictureBox_Click(pictureBox, null);
        }

        /// <summary>
        /// 计算选中数据的合计、平均值和有效条数
        /// </summary>
        /// <param name="calcs"></param>
        private void FormParent_CalcSum(Message<List<string>> calcs)
        {
            // Empty items and items GetCalc does not accept are skipped; for example, if two items
            // evaluate to 3 and 4.5 and a third is empty, the label shows 合计：7.5,平均值:3.75,有效数据:2条.
            float sum = 0.0f;
            int count = 0;
            foreach (var item in calcs.Content)
            {
                if (string.IsNullOrEmpty(item)) continue;
                Boolean flag = false;
                string value = Calculator.Calculator.GetCalc(item, ref flag);
                if (flag)
                {
                    // Items that evaluate but are literally true or false, in any letter case, are
                    // skipped so boolean cells add nothing to the sum or the count.
                    if (item.ToLower() == "true" || item.ToLower() == "false") continue;
                    // float.Parse uses the current culture, so the value GetCalc returns must use
                    // the local decimal separator.
                    sum += float.Parse(value);
                    count++;
                }
            }
            this.toolStripLabel1.Text = string.Format("合计：{0},平均值:{1},有效数据:{2}条", sum, count == 0 ? 0 : sum / count, count);

        }

        /// <summary>
        /// 修改刷新按钮颜色
        /// </summary>
        /// <param name="flag"></param>
        private void FormParent_ChangeRefreshColor(Message<bool> flag)
        {
            // The flag content is ignored; any ChangeRefreshColor message swaps the button image
            // from the designer's fresh_汇总计算 to fresh_点此刷新, hinting that a refresh is due.
            pic_Refresh.Image = Resources.fresh_点此刷新;
        }

        /// <summary>
        /// 关闭当前二级窗口打开其它二级窗口
        /// </summary>
        /// <param name="typecontent"></param>
        private void FormParent_CloseAndOpen(Message<Type> typecontent)
        {
            var type = typecontent.Content;
            SystemModel[] systemmodels = getSysTem();
            object model = null;
            // Only the water calculation window gets a new WaterViewModel; every other window type
            // receives null as its second constructor argument.
            if (type == typeof(给排水计算窗口))
            {
                model = new WaterModel.WaterViewModel();
            }
            // The Type must have a public constructor taking a SystemModel array and an object,
            // and getSysTem above needs a selected tab.
            object window = Activator.CreateInstance(type, new object[] { systemmodels, model });
            var win = window as Form;
            // The first open form whose Name matches the new instance is closed before the new one
            // is shown, so the new window replaces the old one of the same kind.
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == win.Name)
                {
                    form.Close();
                    break;
                }
            }
            win.Show();

        }
        #endregion

        #region 菜单事件

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 新建NToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Frm_NewFile frm = new Frm_NewFile();
            if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                frm.Dispose();
                // 选专业时数据源指向了模板的临时文件，切回选中的文件
                tabControl1_SelectedIndexChanged(null, null);
                return;
            }
            frm.Dispose();
            // 新文件是所选定额类型的框架表（其中记着定额类型和全部系统）
            byte[] template = frm.quotatype == "13" ? Resources.框架表13 : Resources.框架表18;
            File.WriteAllBytes(frm.FileName, template);
            // 新文件出自本版本的框架表，记为已是本版本（打开时不提示升级）
            SqliteHelper.Instance.SetDataSourcePath(frm.FileName);
            BllInstance.Fileinfobll.Add(new FileInfoModel("文件版本升级"));
            this.Open(new FileInfo(frm.FileName));
            if (frm.selectedsystems == null) return;
            // 选中的专业系统加入系统树（AddSystem 把它们记入系统树顺序）
            foreach (DefineForm define in tabControl1.SelectedTab.Controls)
            {
                foreach (SystemModel system in frm.selectedsystems)
                    define.AddSystem(system, false);
            }
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 打开OToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.文件ToolStripMenuItem.ShowShortcutKeys = false;
            OpenFileDialog fDialog = new OpenFileDialog();
            // Multiselect lets several .ccza files open in one go; each goes through Open, which
            // refuses files already shown in a tab.
            fDialog.Filter = "*.ccza|*.ccza";
            fDialog.Multiselect = true;
            if (fDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            foreach (string filename in fDialog.FileNames)
            {
                FileInfo fileinfo = new FileInfo(filename);
                this.Open(fileinfo);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 关闭ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 导出所有编码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 导出所有编码ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 由各专业的编码工作簿重新生成编码表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void writeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new CodeTableUpdater().UpdateAllTable();
        }

        /// <summary>
        /// 计算编码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 计算编码ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "Frm_ComputationalCoding")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new Frm_ComputationalCoding();
            frm.Show(this);
        }

        /// <summary>
        /// 坐标转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 坐标转换ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The false argument is handed straight to DBFunction.func_ExplodeTrch_Entitys.
            DBFunction.func_ExplodeTrch_Entitys(false);
        }

        /// <summary>
        /// 导出已填写数据到Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 导出当前数据至ExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataTable data = new DataTable();
            if (tabControl1.SelectedTab == null)
            {
                NoticeBox.ShowBox("没有可以导出的数据！");
                return;
            }
            DataGridView dataGridView = null;
            // Only the last DefineForm's grid is kept, and the loop returns silently at the first
            // control that is not a DefineForm.
            foreach (object ob in tabControl1.SelectedTab.Controls)
            {
                DefineForm define = ob as DefineForm;
                if (define == null) return;
                dataGridView = define.GetSelectDGV();
            }
            if (dataGridView == null)
            {
                NoticeBox.ShowBox("没有可以导出的数据！");
                return;
            }
            // Hidden columns are left out, so the DataTable gets one column per visible grid
            // column, in the order of the Columns collection.
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                if (col.Visible == false) continue;
                data.Columns.Add(col.HeaderText);
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                DataRow dataRow = data.NewRow();
                // j counts only visible columns: with grid columns 0 to 3 and column 1 hidden,
                // DataTable columns 0, 1 and 2 receive cells 0, 2 and 3.
                int j = 0;
                for (int i = 0; i < dataGridView.ColumnCount; i++)
                {
                    if (!dataGridView.Columns[i].Visible) continue;
                    // Null cells become empty strings so each exported row has a value in every
                    // column.
                    dataRow[j] = row.Cells[i].Value == null ?
                        string.Empty : row.Cells[i].Value;
                    j++;
                }
                data.Rows.Add(dataRow);
            }
            SaveFileDialog saveDialog = new SaveFileDialog();
            // The suggested name is the tab caption, which Open set to the file name without its
            // extension.
            saveDialog.FileName = tabControl1.SelectedTab.Text;
            saveDialog.Filter = "excel*.xls|*.xls";
            saveDialog.FilterIndex = 1;
            saveDialog.RestoreDirectory = true;
            if (saveDialog.ShowDialog() != DialogResult.OK) return;
            data.TableName = "导出表";
            // The single table, named 导出表, is handed to ExcelOperation.WriteExcel together with
            // the chosen .xls path.
            ExcelOperation.WriteExcel(saveDialog.FileName, new DataTable[] { data });
            DialogResult dr = NoticeBox.ShowBox("导出成功", "导出完毕，是否打开该文件？",
                MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
                Process.Start(saveDialog.FileName);
        }

        /// <summary>
        /// 导出清单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 导清单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 导出定额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 导定额ToolStripMenuItem_Click(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// 导出当前所有数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 当前文件所有数据导出ExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == null)
            {
                NoticeBox.ShowBox("没有可以导出的数据！");
                return;
            }
            SaveFileDialog saveDialog = new SaveFileDialog();
            // The default name comes from the shared data source path, not from the selected tab,
            // so it names whichever file SqliteHelper last pointed at, with .ccza removed.
            saveDialog.FileName = new FileInfo(SqliteHelper.Instance.path).Name.Replace(".ccza", string.Empty);
            saveDialog.Filter = "excel*.xls|*.xls";
            saveDialog.FilterIndex = 1;
            saveDialog.RestoreDirectory = true;
            if (saveDialog.ShowDialog() != DialogResult.OK) return;
            foreach (object ob in tabControl1.SelectedTab.Controls)
            {
                DefineForm define = ob as DefineForm;
                if (define == null) continue;
                // An empty summary is refreshed first so the exported tables include summary data.
                bool flag = define.SummaryIsEmpty();
                if (flag)
                    define.RefreshSum();
                List<DataTable> datas = define.GetAllExcel();
                try
                {
                    // Write and open errors are caught and shown in a notice instead of ending the
                    // handler.
                    ExcelOperation.WriteExcel(saveDialog.FileName, datas.ToArray());
                    DialogResult dr = NoticeBox.ShowBox("导出成功", "导出完毕，是否打开该文件？",
                MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes) Process.Start(saveDialog.FileName);
                }
                catch (Exception ex)
                {

                    NoticeBox.ShowBox("导出失败", ex.Message);
                }
                // The break means only the first DefineForm in the tab is exported.
                break;
            }
        }

        /// <summary>
        /// CAD属性设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CAD属性设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Settings handlers keep one copy of each window: an owned form with the matching Name
            // gets focus instead of a second copy being created.
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "CAD属性设置")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new CAD属性设置();
            frm.Show(this);
        }

        /// <summary>
        /// 导出电缆头编码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 电线电缆编码ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "电气编码价格表")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 电气编码价格表();
            frm.Show(this);
        }

        /// <summary>
        /// 电线电缆设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 电缆头合计设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty SqliteHelper path means no project has been created or opened, so the
            // settings window is refused.
            bool dindex = string.IsNullOrEmpty(SqliteHelper.Instance.path);
            if (dindex)
            {
                NoticeBox.ShowBox("请先新建或打开一个项目！");
                return;
            }
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "电线电缆设置")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 电线电缆设置();
            frm.Show(this);
        }

        /// <summary>
        /// 管道设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 管道设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same open-project check as the other per-project settings windows.
            bool dindex = string.IsNullOrEmpty(SqliteHelper.Instance.path);
            if (dindex)
            {
                NoticeBox.ShowBox("请先新建或打开一个项目！");
                return;
            }
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "其他设置")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 其他设置();
            frm.Show(this);
        }
        /// <summary>
        /// 风管规格周长壁厚设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 风管规格周长壁厚设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same open-project check; the window Name compared below is held in type.
            string index = SqliteHelper.Instance.path;
            if (string.IsNullOrEmpty(index))
            {
                var tip = NoticeBox.ShowBox("请先新建或打开一个项目！");
                return;
            }
            var type = "风管规格与编码";
            foreach (Form form in OwnedForms)
            {
                if (form.Name == type)
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 风管规格与编码();
            frm.Show(this);
        }

        /// <summary>
        /// 风口风阀规格设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 风口风阀规格设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the neighbouring settings windows, this one opens without checking for an
            // open project.
            foreach (Form form in OwnedForms)
            {
                var type = "风口风阀规格与编码表";
                if (form.Name == type)
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 风口风阀规格与编码表();
            frm.Show(this);
        }

        /// <summary>
        /// 导流叶片计算系数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 导流叶片计算系数ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same open-project check as the other per-project settings windows.
            bool dindex = string.IsNullOrEmpty(SqliteHelper.Instance.path);
            if (dindex)
            {
                NoticeBox.ShowBox("请先新建或打开一个项目！");
                return;
            }
            foreach (Form form in OwnedForms)
            {
                if (form.Name == "导流叶片系数设置")
                {
                    form.Focus();
                    return;
                }
            }
            var frm = new 导流叶片系数设置();
            frm.Show(this);
        }

        /// <summary>
        /// 清理备份文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 清理备份文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //bak文件夹不存在创建一个bak文件夹
            string parent = Application.StartupPath;
            string subFolderName = "bak";
            // Builds StartupPath\bak, the same folder Load measures and Open writes backups into.
            string filePath = parent + string.Format(@"\{0}", subFolderName);
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            string[] str = Directory.GetFiles(filePath);
            List<string> list = new List<string>();
            foreach (string _str in str)
            {
                FileInfo fi = new FileInfo(_str);
                string filler = fi.Extension.ToLower();
                // Only .bak files count, compared case-insensitively through ToLower; these are
                // the backups that Open writes with that extension.
                if (filler == ".bak") list.Add(_str);
            }
            if (list.Count == 0)
            {
                NoticeBox.ShowBox("本地没有备份文件!");
                return;
            }
            // Frm_ClearBak does the clearing itself; its dialog result is not used here.
            Frm_ClearBak frm = new Frm_ClearBak();
            DialogResult rs = frm.ShowDialog();
        }

        /// <summary>
        /// 数据文件版本升级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 数据文件版本升级ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // GetMode reads from the current SqliteHelper data source; no model at all skips the
            // version check and goes straight to the upgrade.
            var model = BllInstance.Fileinfobll.GetMode();
            if (model != null)
            {
                // Only an exact string match with Application.ProductVersion counts as up to date.
                if (model.versionnum == Application.ProductVersion)
                {
                    DialogResult dialog = NoticeBox.ShowBox("此文件已是最新版本。");
                    return;
                }
            }
            //升级文件
            if (tabControl1.SelectedTab == null)
            {
                NoticeBox.ShowBox("请先新建或打开一个项目！");
                return;
            }
            foreach (DefineForm define in tabControl1.SelectedTab.Controls)
            {
                // Every DefineForm in the selected tab upgrades its file, so a selected tab is
                // required here.
                if (define == null) continue;
                define.UpgradeFile();
            }

            DialogResult rs = NoticeBox.ShowBox("升级完毕！");
        }

        /// <summary>
        /// 更新说明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 更新说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Frm_Update frm = new Frm_Update();
            frm.Owner = this;
            // Shown modally with this form as owner, so the main window waits until it closes.
            frm.ShowDialog();
        }

        /// <summary>
        /// 关于
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoticeBox.ShowBox("关于", string.Format("{0}\n版本：{1}", this.Text, Application.ProductVersion));
        }

        /// <summary>
        /// 快捷键说明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 快捷键说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The text is fixed; the main-table entries should stay in step with
            // tabControl1_KeyDown when shortcuts change.
            StringBuilder strb = new StringBuilder();
            strb.AppendLine("大表：");
            strb.AppendLine("\tF5\t刷新数据[大表]");
            strb.AppendLine("\tCtrl+O\t打开文件");
            strb.AppendLine("\tCtrl+N\t新建文件");
            strb.AppendLine("\tCtrl+W\t关闭当前文件");
            strb.AppendLine("\tCtrl+Shift+W\t关闭除此之外所有文件");
            strb.AppendLine("\tCtrl+F\t查找、替换计算式");
            strb.AppendLine("\tShift+F\t索引");
            strb.AppendLine("\tCtrl+G\t转到行");
            strb.AppendLine("\tAlt+F4\t退出软件");

            strb.AppendLine("小表-给排水、通风排烟、桥架：");
            strb.AppendLine("\tF1\t量长度");
            strb.AppendLine("\tF2\t点个数");
            strb.AppendLine("\tF3\t识别个数");
            strb.AppendLine("\tF4\t读规格");
            strb.AppendLine("\tF5\t展开/收起CAD视口");

            NoticeBox.ShowBox("快捷键说明", strb.ToString());
        }
        /// <summary>
        /// 查看文件信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 查看文件信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool index = string.IsNullOrEmpty(SqliteHelper.Instance.path);
            if (index)
            {
                NoticeBox.ShowBox("当前没有文件！");
                return;
            }
            Frm_FileInfoHistory fi = new Frm_FileInfoHistory();
            DialogResult dr = fi.ShowDialog();
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 刷新汇总数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The clicked item's Text picks the action in RefreshAction, so all three summary menu
            // items share this handler.
            string str = (sender as ToolStripMenuItem).Text;
            RefreshAction(str);
        }

        /// <summary>
        /// 主菜单按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_Click(object sender, EventArgs e)
        {
            // Tag holds the MenuEnum; both the buttons made by AddMenuButton and the PictureBox
            // built in FormParent_ToLocation set it.
            MenuEnum menuEnum = (MenuEnum)(sender as PictureBox).Tag;//获取枚举值
            SystemModel[] systemlist = null;
            if (tabControl1.SelectedTab == null)
            {
                DialogResult dinforesult = NoticeBox.ShowBox("请先新建或打开一个项目！");
                return;
            }
            else
            {
                // The selected tab's path is stored before any window opens, and is compared with
                // the data source below when a window already exists.
                path = tabControl1.SelectedTab.Tag.ToString();
            }
            //获取枚举值的类型
            var fieldInfo = typeof(MenuEnum).GetField(menuEnum.ToString());
            // RemarkAttribute supplies SystemName, the systemtype the project must contain before
            // a calculation window opens.
            var remark = Attribute.GetCustomAttribute(fieldInfo, typeof(RemarkAttribute)) as RemarkAttribute;
            switch (menuEnum)
            {

                case MenuEnum.Water://打开给排水计算窗口
                case MenuEnum.Spray://水管识别
                case MenuEnum.Cable://强电计算窗口
                case MenuEnum.Wind://通风排烟计算窗口
                case MenuEnum.Bridge://桥架和防雷接地计算窗口
                case MenuEnum.ExteriorWall://外墙保温计算窗口
                case MenuEnum.Lamps://灯具计算窗
                case MenuEnum.Weak://弱电智能化计算窗口
                    systemlist = getSysTem();
                    // When the project already has a system of this type nothing is added;
                    // otherwise Frm_AddBigSystem asks for one, and cancelling it ends the click
                    // without opening a window.
                    if (systemlist != null && systemlist.Length != 0 &&
                        systemlist.FirstOrDefault(predicate => predicate.systemtype == remark.SystemName) != null)
                    {

                    }
                    else
                    {
                        var frm = new Frm_AddBigSystem(remark.SystemName);
                        if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                        // The new system is added to the first DefineForm only, because of the
                        // break, and appended to systemlist so the second switch finds it when
                        // filtering.
                        foreach (DefineForm define in tabControl1.SelectedTab.Controls)
                        {
                            var list = systemlist.ToList();
                            list.Add(frm.systemmodel);
                            systemlist = list.ToArray();
                            define.AddSystem(frm.systemmodel, true);
                            break;
                        }
                    }
                    break;
                case MenuEnum.Spraypipe:
                    systemlist = getSysTem();
                    // Spraypipe needs a system named 自动喷淋系统; when the project has none it is taken
                    // from the 给排水 set and added to the first DefineForm.
                    systemlist = systemlist.Where(predicate => predicate.name == "自动喷淋系统").ToArray();
                    if (systemlist.Length == 0)
                    {
                        foreach (DefineForm define in tabControl1.SelectedTab.Controls)
                        {
                            var systemmodels = BllInstance.Systembll.GetSet(new string[] { "给排水" });
                            define.AddSystem(systemmodels.FirstOrDefault(predicate => predicate.name == "自动喷淋系统"), true);
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
            // DescriptionAttribute holds the Name of the window that this menu value opens; every
            // MenuEnum reaching this point needs one, since description is dereferenced below.
            var description = Attribute.GetCustomAttribute(fieldInfo, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
            //如果界面已经打开
            foreach (Form f in Application.OpenForms)
            {
                // An already open window is reused: made visible, focused and, if the selected
                // tab's file is not the current data source, the user is told to close it first.
                if (f.Name == description.Description)
                {
                    if (!f.Visible) f.Visible = true;
                    if (tabControl1.SelectedTab.Tag.ToString() != SqliteHelper.Instance.path)
                    {
                        NoticeBox.ShowBox("二级界面已存在，但不是该文件的项目，请先关掉二级界面再打开！");
                    }
                    f.Focus();
                    return;
                }
            }
            SystemModel node = null;//获取节点，给定第二级页面的初始值
            // node ends as the selected node of the last DefineForm; each calculation window jumps
            // to it only when its systemtype matches that window's own type.
            foreach (var form in tabControl1.SelectedTab.Controls)
            {
                var define = form as DefineForm;
                if (define == null) continue;
                node = define.GetSelectedNode();
            }
            //定义每个枚举值对应的窗口处理
            switch (menuEnum)
            {
                //给排水
                case MenuEnum.Water:
                    // Each calculation case filters the project's systems by type, refuses to open
                    // when none match, hands PipeAction over as the callback and then jumps to the
                    // selected node's system.
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "给排水").ToArray();
                    if (systemlist.Length == 0)
                    {
                        NoticeBox.ShowBox("请添加相关系统！");
                        return;
                    }
                    var water = new 给排水计算窗口(systemlist, null);
                    water.action = PipeAction;
                    water.Show();
                    if (node == null || node.systemtype != "给排水") break;
                    water.ToLocationBySystemID(node.ID);
                    break;
                //水管识别
                case MenuEnum.Spray:

                    var spraypipe = new 水管识别();
                    spraypipe.CloseAction = PipeAction;
                    spraypipe.Show();
                    break;
                //强电计算窗口
                case MenuEnum.Cable:
                    // The electrical window takes 电气 systems except those named 桥架, 防雷接地 and 灯具.
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "电气" && predicate.name != "桥架" && predicate.name != "防雷接地" && predicate.name != "灯具").ToArray();
                    if (systemlist.Length == 0)
                    {
                        NoticeBox.ShowBox("请添加相关系统！");
                        return;
                    }
                    var ele = new 强电计算窗口(systemlist, null);
                    ele.action = PipeAction;
                    ele.Show();
                    if (node == null || node.systemtype != "电气") break;
                    ele.ToLocationBySystemID(node.ID);
                    break;
                //通风排烟计算窗口
                case MenuEnum.Wind:
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "通风排烟").ToArray();
                    if (systemlist.Length == 0)
                    {
                        NoticeBox.ShowBox("请添加相关系统！");
                        return;
                    }
                    var wind = new 通风排烟计算窗口(systemlist, null);
                    wind.action = PipeAction;
                    wind.Show();
                    if (node == null || node.systemtype != "通风排烟") break;
                    wind.ToLocationBySystemID(node.ID);
                    break;
                //桥架和防雷接地计算窗口
                case MenuEnum.Bridge:
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "桥架").ToArray();
                    if (systemlist.Length == 0)
                    {
                        NoticeBox.ShowBox("请添加相关系统！");
                        return;
                    }
                    var bridge = new 桥架和防雷接地计算窗口(systemlist, null);
                    bridge.action = PipeAction;
                    bridge.Show();
                    if (node == null || node.systemtype != "桥架") break;
                    bridge.ToLocationBySystemID(node.ID);
                    break;
                //外墙保温计算窗口
                case MenuEnum.ExteriorWall:
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "外墙保温").ToArray();
                    if (systemlist.Length == 0)
                    {
                        NoticeBox.ShowBox("请添加相关系统！");
                        return;
                    }
                    var wall = new 外墙保温计算窗口(systemlist, null);
                    wall.action = PipeAction;
                    wall.Show();
                    if (node == null || node.systemtype != "外墙保温") break;
                    wall.ToLocationBySystemID(node.ID);
                    break;
                //灯具计算窗口
                case MenuEnum.Lamps:
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "灯具").ToArray();
                    if (systemlist.Length == 0)
                    {
                        NoticeBox.ShowBox("请添加相关系统！");
                        return;
                    }
                    var lamps = new 灯具计算窗口(systemlist, null);
                    lamps.action = PipeAction;
                    lamps.Show();
                    if (node == null || node.systemtype != "灯具") break;
                    lamps.ToLocationBySystemID(node.ID);
                    break;
                case MenuEnum.Weak:
                    systemlist = systemlist.Where(predicate => predicate.systemtype == "弱电智能化").ToArray();
                    var weak = new 弱电智能化计算窗口(systemlist, null);
                    weak.action = PipeAction;
                    weak.Show();
                    if (node == null || node.systemtype != "弱电智能化") break;
                    weak.ToLocationBySystemID(node.ID);
                    break;
                //连接数据库
                case MenuEnum.Conn:
                    //加载
                    this.Invoke((EventHandler)((o, args) =>
                    {
                        // Same connection call as in Load; the status label shows the text it
                        // returns.
                        this.toolStripLabel1.Text = DBFunction.func_Conn();
                    }));
                    break;
                //查找和替换
                case MenuEnum.FindAndReplace:
                    //打开界面，处理的过来就处理，处理不过来就发送信息
                    messenger.Send(new Message<string>("查找和替换"), "All");
                    break;
                case MenuEnum.BlockStorage:
                    messenger.Send(new Message<String>("导入文件数据"), "All");
                    break;
                case MenuEnum.Searcher:
                    // An open Frm_Searcher is reused and its nodes refreshed instead of opening a
                    // second one.
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.Name == "Frm_Searcher")
                        {
                            (form as Frm_Searcher).RefreshNodes();
                            form.Focus();
                            return;
                        }
                    }
                    Frm_Searcher searcher = new Frm_Searcher();
                    searcher.Show();
                    break;
                case MenuEnum.SetLayer:
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.Name == "划分楼层")
                        {
                            form.Focus();
                            return;
                        }
                    }
                    划分楼层 div = new 划分楼层();
                    div.Show();
                    break;
                case MenuEnum.CalcTool:
                    foreach (Form form in Application.OpenForms)
                    {
                        // Matched by type here, while the other single-window cases match by form
                        // Name.
                        if (form is Frm_CalcTool)
                        {
                            form.Focus();
                            return;
                        }
                    }
                    Frm_CalcTool tool = new Frm_CalcTool();
                    tool.Show();
                    break;
                case MenuEnum.AncillaryWorks:
                    messenger.Send(new Message<string>("附属工程"), "All");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取当前项目的所有系统
        /// </summary>
        /// <returns></returns>
        private SystemModel[] getSysTem()
        {
            // Collects the nodes of every DefineForm in the selected tab; a selected tab is
            // required, and an empty tab yields an empty array.
            var list = new List<SystemModel>();
            foreach (DefineForm define in tabControl1.SelectedTab.Controls)
            {
                list.AddRange(define.GetNodes());
            }
            return list.ToArray();
        }

        /// <summary>
        /// 大表快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl combinations are handled; Ctrl+O and Ctrl+N reuse the menu handlers
            // through PerformClick.
            if (!e.Control) return;
            switch (e.KeyCode)
            {
                case Keys.O:
                    打开OToolStripMenuItem.PerformClick();
                    break;
                case Keys.N:
                    新建NToolStripMenuItem.PerformClick();
                    break;
                case Keys.W:
                    if (tabControl1.SelectedTab == null) break;
                    // Ctrl+Shift+W keeps only the selected tab, while plain Ctrl+W removes the
                    // selected one.
                    if (e.Shift)
                    {
                        // 先取出各页再删（Mono 的 TabPages 边删边枚举会跳过页）
                        foreach (TabPage page in tabControl1.TabPages.Cast<TabPage>().ToList())
                        {
                            if (page == tabControl1.SelectedTab) continue;
                            tabControl1.TabPages.Remove(page);
                        }
                    }
                    else
                    {
                        tabControl1.TabPages.Remove(tabControl1.SelectedTab);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 切换文件：选中的文件作为当前数据源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 关闭文件时 Mono 在 ControlRemoved 里给的还是删除前的 SelectedIndex，超出时等删完后的
            // SelectedIndexChanged 再切换
            if (tabControl1.SelectedIndex < 0 || tabControl1.SelectedIndex >= tabControl1.TabCount) return;
            SqliteHelper.Instance.SetDataSourcePath(tabControl1.SelectedTab.Tag.ToString());
        }

        /// <summary>
        /// 关闭文件：通知该文件的大表和计算窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_ControlRemoved(object sender, ControlEventArgs e)
        {
            string path = e.Control.Tag.ToString();
            // 大表只处理当前数据源上的文件
            SqliteHelper.Instance.SetDataSourcePath(path);
            messenger.Send(new Message<string>(path), "CloseFile");
            tabControl1_SelectedIndexChanged(null, null);
        }
        #endregion
        #region 关闭和托盘事件

        /// <summary>
        /// 主界面关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Count covers every open form other than this one, and FormRef keeps the first of
            // them to bring forward later.
            int Count = 0;
            Form FormRef = null;
            //循环所有窗体
            foreach (Form form in Application.OpenForms)
            {
                if (!(form is FormParent))
                {
                    if (FormRef == null)
                        FormRef = form;
                    Count++;
                }
            }
            //如果当前打开的窗体大于0，则提示是否要关闭
            if (Count != 0)
            {
                DialogResult dResult = NoticeBox.ShowBox(null,
                    string.Format("检测到存在{0}个活动的窗口，是否继续退出？", Count),
                    MessageBoxButtons.YesNo);
                // Any answer other than Yes cancels the close and leaves everything as it was.
                if (dResult != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // A failure while clearing the hook is passed to StaticHelper.LogException and closing
            // continues.
            try
            {
                //关闭监听线程
                KHook.Hook_Clear();
            }
            catch (Exception ex)
            {
                StaticHelper.LogException(ex);
            }
            // 删除文件
            var liststr = StaticHelper.GetRecorded("DeleteFile");
            // Paths stored under the DeleteFile entry are deleted one by one; a failed delete only
            // logs its message and the rest continue.
            if (liststr != null)
            {
                foreach (var item in liststr)
                {
                    try
                    {
                        File.Delete(item);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            // All windows are hidden before the per-file saves, so the program looks closed while
            // they run.
            foreach (Form form in Application.OpenForms)
                form.Hide();
            this.Hide();
            if (tabControl1.TabPages.Count > 0)//如果还有文件打开
            {
                foreach (var item in tabControl1.TabPages)
                {
                    TabPage tabPage = item as TabPage;
                    string path = tabPage.Tag.ToString();
                    // Each tab's file becomes the data source in turn, so after this loop
                    // SqliteHelper points at the last tab's file.
                    SqliteHelper.Instance.SetDataSourcePath(path);
                    DictionaryModel dic = BllInstance.Dictionarybll.GetModel("文件", "CAD关联文件");
                    List<string> list = null;
                    // A stored list is deserialized with BinaryDeserialize; with no stored value the merge
                    // starts from an empty list.
                    if (dic != null && dic.value != null)
                    {
                        list = StaticHelper.BinaryDeserialize(dic.value) as List<string>;
                    }
                    else
                    {
                        list = new List<string>();
                    }
                    // Every path in IPCServer.cadfilelist is merged into each open file's list,
                    // skipping paths already present, so every tab's record receives the same full
                    // set.
                    foreach (string file in IPCServer.cadfilelist)
                    {
                        var result = list.Find(pre => pre == file);
                        if (result == null) list.Add(file);
                    }
                    //关联的CAD保存
                    BllInstance.Dictionarybll.Save("文件", "CAD关联文件",
                             StaticHelper.BinarySerialize(list), "CAD关联文件");
                }
            }
            else//否则将第一个其它窗口置前
            {
                // With no tabs open nothing is saved; the first other form is brought forward
                // instead.
                if (FormRef == null) return;
                FormRef.BringToFront();
            }
        }
        #endregion

        /// <summary>
        /// 注册消息
        /// </summary>
        private void RegisterMessage()
        {
            // Each token maps a message from another window to a handler here; the Save token only
            // reloads nodes through PipeAction.
            messenger.Register<Message<Object>>(this, "GoToLocation", FormParent_GotoLocation);
            messenger.Register<Message<List<string>>>(this, "CalcSum", FormParent_CalcSum);
            messenger.Register<Message<Boolean>>(this, "ChangeRefreshColor", FormParent_ChangeRefreshColor);
            messenger.Register<Message<Boolean>>(this, "Save", pram => PipeAction());
            messenger.Register<Message<SystemModel>>(this, "AddBigSystem", FormParent_ToLocation);
            messenger.Register<Message<Type>>(this, "CloseAndOpen",
                FormParent_CloseAndOpen);
        }

        #region 实现 IMessageFilter
        /// <summary>
        /// 截获消息在此处理
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_COPYDATA:
                    {
                        try
                        {
                            // GetLParam copies the COPYDATASTRUCT into managed memory while the
                            // message is still being handled, which WM_COPYDATA needs because the
                            // sender's buffer is only valid during the call.
                            Program.COPYDATASTRUCT copydata = new Program.COPYDATASTRUCT();
                            copydata = (Program.COPYDATASTRUCT)(m.GetLParam(copydata.GetType()));
                            // The worker thread Invokes back to the UI thread, which is busy
                            // inside this method, so Open runs only after DefWndProc has returned
                            // and the sending process is no longer blocked on the message.
                            ParameterizedThreadStart threadStart = new ParameterizedThreadStart((obj) =>
                            {
                                this.Invoke((EventHandler)((o, args) =>
                                {
                                    // lpData is taken as the full path of the file to open in a
                                    // new tab.
                                    this.Open(new FileInfo(((Program.COPYDATASTRUCT)obj).lpData));
                                }));
                            });
                            Thread thread = new Thread(threadStart);
                            thread.Start(copydata);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("DefWndProc:" + e.Message);
                        }
                    }
                    // Returning without calling base.DefWndProc means the default window procedure
                    // never sees this message.
                    return;
                case WM_VALIDATE:
                    var str = "AAA";
                    NoticeBox.ShowBox(str);
                    return;
            }
            base.DefWndProc(ref m);
        }

        #region Implementation of IMessageFilter

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // Every incoming COM call is accepted and handled.
            return 0;//SERVERCALL_ISHANDLED
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // While an outgoing COM call is pending, the waiting window message is not dispatched
            // and COM keeps waiting.
            return 1;//PENDINGMSG_WAITNOPROCESS
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A return of 100 or more asks COM to retry a rejected call after that many
            // milliseconds, so here after one second.
            return 1000;
        }
        #endregion

        #endregion

        #region 菜单布局

        #region 公共函数

        /// <summary>
        /// 获取当前选中文件的路径
        /// </summary>
        /// <returns></returns>
        public string GetThisPath()
        {
            // Throws if no tab is selected; the Tag is the full path that Open stored.
            return this.tabControl1.SelectedTab.Tag.ToString();
        }

        /// <summary>
        /// 获取当前选中文件的汇总表
        /// </summary>
        /// <returns></returns>
        private DataGridView GetSumDGV()
        {
            DataGridView dataGridView = null;
            foreach (DefineForm define in this.tabControl1.SelectedTab.Controls)
            {
                dataGridView = define.GetSumDGV();
            }
            return dataGridView;
        }

        /// <summary>
        /// 获取平台表
        /// </summary>
        private void GetPublicTablic()
        {
        }


        #endregion

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileinfo"></param>
        private void Open(FileInfo fileinfo)
        {
            // The shared data source is pointed at the file first, because the setting read and
            // the file info records below use whatever file it points at.
            SqliteHelper.Instance.SetDataSourcePath(fileinfo.FullName);
            StaticHelper.AddRecentFile(fileinfo);
            LoadHistoryMenuItems();//加载最近文件列表。
            // Each file keeps one WindTable entry keyed by path; the old one is dropped so Add
            // below cannot hit a duplicate key, and because this runs before the duplicate-tab
            // check, reopening an open file still reloads its table.
            if (StaticHelper.WindTabledics.ContainsKey(SqliteHelper.Instance.path))
                StaticHelper.WindTabledics.Remove(SqliteHelper.Instance.path);
            // The project's own setting wins; the bundled 通风排烟.elt file is the fallback, and if
            // reading it fails a null entry is stored after the notice.
            object wind = BllInstance.Settingbll.GetDataByName("风管规格周长壁厚设置");
            if (wind == null)
            {
                try
                {
                    wind = SerializableHelp.Read(Application.StartupPath + @"\Code\编码\通风排烟.elt");
                }
                catch (Exception ex)
                {
                    StaticHelper.LogException(ex);
                    NoticeBox.ShowBox("数据源丢失,无法更新风管编码表");
                }
            }
            StaticHelper.WindTabledics.Add(SqliteHelper.Instance.path, wind as WindTable);
            //查分是否存在改文件
            foreach (TabPage tabPage in tabControl1.TabPages)
            {
                // Tab Name holds the full path, compared after Trim and case-sensitively, so the
                // same file reached through a differently cased path counts as a new tab.
                if (tabPage.Name.Trim() == fileinfo.FullName.Trim())
                {
                    //弹窗提示界面已经打开
                    NoticeBox.ShowBox("以下文件以打开，不能重复打开！", tabPage.Name);
                    return;
                }
            }
            TabPage page = new TabPage();
            page.Name = fileinfo.FullName;
            // The caption is the file name with its extension removed, so a file 项目.ccza shows as
            // 项目.
            page.Text = Path.GetFileNameWithoutExtension(fileinfo.Name);
            DefineForm form = new DefineForm();
            form.Dock = DockStyle.Fill;
            page.Controls.Add(form);
            // Set again after the DefineForm is created so the 打开 record and the GetMode read both
            // go to this file.
            SqliteHelper.Instance.SetDataSourcePath(fileinfo.FullName);
            BllInstance.Fileinfobll.Add(new FileInfoModel("打开"));
            var model = BllInstance.Fileinfobll.GetMode();

            page.Tag = fileinfo.FullName;
            page.Size = new Size(page.Size.Width + 15, page.Size.Height);
            tabControl1.TabPages.Add(page);
            int index = tabControl1.TabPages.IndexOf(page);
            if (index > -1)
            {
                // Setting SelectedIndex to the index it already has, as when the first page is
                // added at index 0, raises no SelectedIndexChanged, so the handler is called
                // directly to set the tab's initial state.
                tabControl1.SelectedIndex = index;
                tabControl1_SelectedIndexChanged(null, null);  //所有操作权限及界面初始状态都在tabControl1_SelectedIndexChanged事件里初始化。
            }
            // A stored version different from ProductVersion and a file with no version record
            // both offer the upgrade.
            if (model != null)//如果文件版本比较低提醒更新
            {
                if (model.versionnum != Application.ProductVersion)
                {
                    DialogResult flag = NoticeBox.ShowBox(null,
                        "检测到文件与软件版本不一致，是否升级文件？",
                        MessageBoxButtons.YesNo);
                    if (flag == DialogResult.Yes) 数据文件版本升级ToolStripMenuItem.PerformClick();
                }
            }
            else
            {
                DialogResult flag = NoticeBox.ShowBox(null,
                    "检测到文件与软件版本不一致，是否升级文件？",
                    MessageBoxButtons.YesNo);
                if (flag == DialogResult.Yes) 数据文件版本升级ToolStripMenuItem.PerformClick();
            }
            //备份文件
            var bakfile = Application.StartupPath + string.Format(@"\bak\"
                        + "{0}_"
                        + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ffff") + "(打开文件备份).ccza" +
                        ".bak", Path.GetFileNameWithoutExtension(fileinfo.Name));
            // The backup goes to bak\<name>_<timestamp down to ten-thousandths of a
            // second>(打开文件备份).ccza.bak, so every open makes a new copy, and the .bak extension is
            // what the clear-backup menu counts.
            if (!Directory.Exists(new FileInfo(bakfile).DirectoryName))
                Directory.CreateDirectory(new FileInfo(bakfile).DirectoryName);
            // Overwrite is allowed; the timestamp in the name already makes each backup path
            // distinct in practice.
            File.Copy(fileinfo.FullName, bakfile, true);
            //加载界面信息

            var watermodels = BllInstance.Weakcurrentbasicbll.GetSet(null);
            foreach (DefineForm define in tabControl1.SelectedTab.Controls)
            {
                // AddNodes runs last, after the data source, the version prompt and the backup are
                // done.
                if (define == null) continue;
                define.AddNodes();
            }
        }

        /// <summary>
        /// 右键菜单的动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_Click(System.Object sender, EventArgs e)
        {
            // sender.ToString() returns the ToolStripItem's Text, so these labels, including their
            // & mnemonics, must match the item texts exactly.
            // 焦点先交给 TabControl：Mono 删除含焦点的页时，会用删除前的 SelectedIndex 进入 TabControl 而抛异常
            tabControl1.Focus();
            switch (sender.ToString())
            {
                case "关闭当前文件(&C)":
                    this.tabControl1.TabPages.Remove(this.tabControl1.SelectedTab);
                    break;
                case "关闭非当前文件(&W)":
                    // 先取出各页再删（Mono 的 TabPages 边删边枚举会跳过页）
                    foreach (TabPage item in tabControl1.TabPages.Cast<TabPage>().ToList())
                    {
                        if (item == tabControl1.SelectedTab) continue;
                        tabControl1.TabPages.Remove(item);
                    }
                    break;
                case "关闭所有文件":
                    // 先取出各页再删（Mono 的 TabPages 边删边枚举会跳过页）
                    foreach (TabPage page in this.tabControl1.TabPages.Cast<TabPage>().ToList())
                        this.tabControl1.TabPages.Remove(page);
                    break;
                case "打开文件所在位置(&X)":
                    string path = tabControl1.SelectedTab.Tag.ToString();
                    ProcessStartInfo pi = new ProcessStartInfo("Explorer.exe");
                    // The /e,/select, arguments open Explorer with the file highlighted in its
                    // folder.
                    pi.Arguments = "/e,/select," + path;
                    Process.Start(pi);
                    break;
                case "展开/隐藏系统":
                    foreach (var item in tabControl1.SelectedTab.Controls)
                    {
                        // Only DefineForm controls toggle their system tree; other controls in the
                        // tab are passed over.
                        if (item is DefineForm)
                            (item as DefineForm).SetSystemTreeVisible();
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// 加载主菜单按钮
        /// </summary>
        private void ReadMenu()
        {
            AddMenuButton(MenuEnum.Water, Resources.给排水);
            AddMenuButton(MenuEnum.Spray, Resources.管道附件);
            AddMenuButton(MenuEnum.Spraypipe, Resources.喷淋);
            AddMenuButton(MenuEnum.Wind, Resources.通风);
            AddMenuButton(MenuEnum.Bridge, Resources.桥架);
            AddMenuButton(MenuEnum.ExteriorWall, Resources.外墙保温);
            AddMenuButton(MenuEnum.Cable, Resources.电气);
            AddMenuButton(MenuEnum.Weak, Resources.弱电);
            AddMenuButton(MenuEnum.Lamps, Resources.灯具);
            AddMenuButton(MenuEnum.AncillaryWorks, Resources.附属工程);
            AddMenuButton(MenuEnum.Conn, Resources.连接CAD);
            AddMenuButton(MenuEnum.FindAndReplace, Resources.查找);
            AddMenuButton(MenuEnum.BlockStorage, Resources.导入);
            AddMenuButton(MenuEnum.Searcher, Resources.索引器);
            AddMenuButton(MenuEnum.SetLayer, Resources.Layer);
            AddMenuButton(MenuEnum.CalcTool, Resources.Calc);
        }

        /// <summary>
        /// 文件标签的右键菜单
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip GetContextMenuStrip()
        {
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Items.Add("关闭当前文件(&C)", Resources.Close, contextMenuStrip_Click);
            contextMenuStrip.Items.Add("关闭非当前文件(&W)", null, contextMenuStrip_Click);
            contextMenuStrip.Items.Add("关闭所有文件", null, contextMenuStrip_Click);
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            contextMenuStrip.Items.Add("打开文件所在位置(&X)", Resources.OpenFile, contextMenuStrip_Click);
            contextMenuStrip.Items.Add("展开/隐藏系统", null, contextMenuStrip_Click);
            return contextMenuStrip;
        }

        /// <summary>
        /// 加载图标
        /// </summary>
        private void LoadIcon()
        {
            this.Icon = Resources.thisicon;
        }

        /// <summary>
        /// 读取13、18定额的编码表（Extension 下的编码、风管、风口风阀、导流叶片和电气编码价格表）
        /// </summary>
        private void SetAlltable()
        {
            foreach (string quotatype in new string[] { "13", "18" })
            {
                bool is13 = quotatype == "13";
                CommunalTable table = new CommunalTable();
                table.Alltable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(is13 ? ExtensionEnum.编码13 : ExtensionEnum.编码18)) as DataTable;
                table.windtable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(is13 ? ExtensionEnum.通风排烟编码13 : ExtensionEnum.通风排烟编码18)) as WindTable;
                table.valvetable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(is13 ? ExtensionEnum.风口风阀规格与编码表13 : ExtensionEnum.风口风阀规格与编码表18)) as ValveTable;
                table.guidevanetable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(is13 ? ExtensionEnum.导流叶片设置13 : ExtensionEnum.导流叶片设置18)) as GuideVaneTable;
                table.electricTable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(is13 ? ExtensionEnum.电气编码价格表13 : ExtensionEnum.电气编码价格表18)) as ElectricTable;
                table.CodeMsgDics = new Dictionary<string, string>();
                table.ElectricalMenuDics = new Dictionary<string, List<string>>();
                if (table.Alltable != null)
                {
                    foreach (DataRow row in table.Alltable.Rows)
                    {
                        // 材质的提示信息
                        if (!string.IsNullOrEmpty(row["信息提示"].ToString()))
                            table.CodeMsgDics[row["材质ID"].ToString()] = row["信息提示"].ToString();
                        // 电气的材质类型下列出"材质 规格"
                        if (row["系统"].ToString() != "电气") continue;
                        string key = row["材质类型"].ToString();
                        if (!table.ElectricalMenuDics.ContainsKey(key)) table.ElectricalMenuDics.Add(key, new List<string>());
                        table.ElectricalMenuDics[key].Add(string.Format("{0} {1}", row["材质"], row["规格"]).Trim());
                    }
                }
                StaticHelper.CommunalTabledics[quotatype] = table;
            }
        }

        /// <summary>
        /// 创建一个主菜单按钮
        /// </summary>
        /// <param name="menuEnum"></param>
        /// <param name="bitmap"></param>
        private void AddMenuButton(MenuEnum menuEnum, Bitmap bitmap)
        {
            // Places the new button 10 pixels right of the rightmost picture box, on the lowest
            // row: with pic_Refresh at (11,27) and 76 wide, the first new button goes to (97,27),
            // and the next one to (132,27) because the 25-wide button at 97 moves the edge to 122.
            Point point = new Point();
            foreach (Control con in this.panel1.Controls)
            {
                if (con is PictureBox)
                {
                    PictureBox temp = con as PictureBox;
                    // The comparison is against the right edge found so far, so a box starting
                    // left of that edge does not move the position.
                    if (temp.Location.X > point.X)
                        point.X = temp.Location.X + temp.Width;
                    if (temp.Location.Y > point.Y)
                        point.Y = temp.Location.Y;
                }
            }
            point.X += 10;
            PictureBox pictureBox = new PictureBox();
            pictureBox.Image = bitmap;
            pictureBox.Location = point;
            pictureBox.BorderStyle = BorderStyle.FixedSingle;
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.Size = new System.Drawing.Size(25, 25);
            pictureBox.Margin = new System.Windows.Forms.Padding(3);
            pictureBox.Padding = new System.Windows.Forms.Padding(3);

            var fieldInfo = typeof(MenuEnum).GetField(menuEnum.ToString());
            var remark = Attribute.GetCustomAttribute(fieldInfo, typeof(RemarkAttribute)) as RemarkAttribute;

            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            // RemarkAttribute.Remark becomes the tooltip, so each MenuEnum passed here needs that
            // attribute.
            toolTip.SetToolTip(pictureBox, remark.Remark);
            pictureBox.Tag = menuEnum;
            // All buttons share pictureBox_Click, which reads the enum back from the Tag set just
            // above.
            pictureBox.Click += new EventHandler(pictureBox_Click);

            panel1.Controls.Add(pictureBox);
        }

        /// <summary>
        /// 读取图纸信息
        /// </summary>
        private void ReadAttribute()
        {
            // Expects an object array with DFAttr at index 0 and ColorAttr at index 1; a null or
            // differently typed result leaves the static attributes as they were.
            var obj = SerializableHelp.Read(attrPath);
            if (obj == null) return;
            var obj1 = obj as object[];
            if (obj1 == null) return;
            var obj2 = obj1[0];
            CADLocation.DefineAttribute.dfattr = obj2 as CADLocation.DFAttr;
            CADLocation.DefineAttribute.colorattr = obj1[1] as CADLocation.ColorAttr;
        }


        #region 加载历史文件菜单列表

        /// <summary>
        /// 加载历史文件菜单列表
        /// </summary>
        private void LoadHistoryMenuItems()
        {
            Bitmap _bitmap = Properties.Resources.thisicon.ToBitmap();
            List<System.Windows.Forms.ToolStripItem> itemlist = new List<System.Windows.Forms.ToolStripItem>();
            // Earlier history entries are found by their FileInfo Tag, the clear item by its Name
            // and separators by type; all are removed before the list is rebuilt, which also
            // removes any separator the designer placed in this menu.
            foreach (object o in this.文件ToolStripMenuItem.DropDownItems)
            {
                if (o is System.Windows.Forms.ToolStripSeparator)
                {
                    itemlist.Add(o as System.Windows.Forms.ToolStripSeparator);
                    continue;
                }
                System.Windows.Forms.ToolStripItem item = o as System.Windows.Forms.ToolStripItem;
                string name = item.Name;
                if (name == "ToolStripMenuItem_ClearHistoryList")
                {
                    itemlist.Add(item);
                    continue;
                }
                if (item.Tag != null && item.Tag is FileInfo)
                {
                    itemlist.Add(item);
                }
            }
            foreach (System.Windows.Forms.ToolStripItem item in itemlist)
            {
                this.文件ToolStripMenuItem.DropDownItems.Remove(item);
            }
            // GetRecentFiles returns the history keyed by int, and entries are listed from the highest key
            // down.
            Dictionary<int, FileInfo> frecord = StaticHelper.GetRecentFiles();
            if (frecord.Count > 0)
            {
                System.Windows.Forms.ToolStripSeparator toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
                toolStripSeparator.Name = "toolstripseparator3";
                this.文件ToolStripMenuItem.DropDownItems.Add(toolStripSeparator);
            }
            foreach (var m in frecord.OrderByDescending(predicate => predicate.Key))
            {
                FileInfo finfo = m.Value;
                System.Windows.Forms.ToolStripMenuItem menuItem = new System.Windows.Forms.ToolStripMenuItem();
                menuItem.Image = _bitmap;
                menuItem.Text = finfo.Name;
                menuItem.Tag = finfo;
                menuItem.Click += new EventHandler(this.opentoolstripmenuitem_Click);
                string tooltiptext = string.Empty;
                // Size is shown in whole KB by integer division, so 5000 bytes shows as 4KB; a
                // file that no longer exists stays listed with a different tooltip.
                if (finfo.Exists)
                    tooltiptext = string.Format("上次打开时间：{0}\n文件路径:{1}\n文件大小：{2}KB", finfo.LastWriteTime, finfo.FullName, finfo.Length / 1024);
                else
                    tooltiptext = string.Format("文件路径:{0}\n（当前文件未找到，可能已经重命名、移动或删除）", finfo.FullName);
                menuItem.ToolTipText = tooltiptext;
                this.文件ToolStripMenuItem.DropDownItems.Add(menuItem);
            }
            if (frecord.Count > 0)//清空列表
            {
                System.Windows.Forms.ToolStripMenuItem Cleartoolstripmenuitem = new System.Windows.Forms.ToolStripMenuItem();
                Cleartoolstripmenuitem.Name = "ToolStripMenuItem_ClearHistoryList";
                Cleartoolstripmenuitem.Image = Properties.Resources.Recovery;
                Cleartoolstripmenuitem.Text = "清空最近打开的文件记录...";
                Cleartoolstripmenuitem.Tag = "ClearHistoryList";
                Cleartoolstripmenuitem.Click += new EventHandler(this.Cleartoolstripmenuitem_Click);
                // This tooltip text is reused as the confirmation question in
                // Cleartoolstripmenuitem_Click.
                Cleartoolstripmenuitem.ToolTipText = string.Format("清空列表中的{0}条文件记录。", frecord.Count);
                this.文件ToolStripMenuItem.DropDownItems.Add(Cleartoolstripmenuitem);
            }
        }

        /// <summary>
        /// Handles the clear item that LoadHistoryMenuItems adds under the history list.
        /// </summary>
        private void Cleartoolstripmenuitem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem Cleartoolstripmenuitem = sender as System.Windows.Forms.ToolStripMenuItem;
            // With three entries, the tooltip 清空列表中的3条文件记录。 becomes the question 是否清空列表中的3条文件记录?
            string mStr = "是否" + Cleartoolstripmenuitem.ToolTipText.Trim('。') + "?";
            System.Windows.Forms.DialogResult flag = NoticeBox.ShowBox(null,
                mStr,
                MessageBoxButtons.YesNo);
            if (flag == System.Windows.Forms.DialogResult.Yes)
            {
                // ClearRecentFiles clears the stored history, and the menu is rebuilt from it straight away.
                StaticHelper.ClearRecentFiles();
                LoadHistoryMenuItems();
            }
        }

        /// <summary>
        /// Handles every history entry; the FileInfo to open is read back from the item's Tag.
        /// </summary>
        private void opentoolstripmenuitem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem opentoolstripmenuitem = sender as System.Windows.Forms.ToolStripMenuItem;
            FileInfo fi = opentoolstripmenuitem.Tag as FileInfo;
            fi.Refresh();
            {
                // A file that no longer exists is removed from history through RemoveRecentFile and the menu
                // rebuilt, instead of being opened.
                if (!fi.Exists)
                {
                    string tipstr;
                    tipstr = string.Format("文件\"{0}\"不存在。\n它可能已被移动、重命名或删除。", fi.FullName);
                    NoticeBox.ShowBox(null, tipstr, null,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    StaticHelper.RemoveRecentFile(fi);
                    LoadHistoryMenuItems();
                    return;
                }
                Open(fi);
            }
        }

        #endregion

        private void 打开关联CAD文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tabControl1.TabPages.Count < 1)
            {
                NoticeBox.ShowBox("请先打开文件!");
                return;
            }
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach (TabPage page in this.tabControl1.TabPages)
            {
                string path = page.Tag.ToString();
                // Each tab's file is made the data source to read its CAD list, which leaves
                // SqliteHelper on the last tab's file.
                SqliteHelper.Instance.SetDataSourcePath(path);
                DictionaryModel dics = BllInstance.Dictionarybll.GetModel("文件", "CAD关联文件");
                List<string> cadpaths = null;
                if (dics != null && dics.value != null)
                {
                    cadpaths = StaticHelper.BinaryDeserialize(dics.value) as List<string>;
                    // Only files with at least one linked CAD path enter the dictionary, keyed by
                    // the project file's path.
                    if (cadpaths != null && cadpaths.Count > 0)
                        dic.Add(path, cadpaths);
                }
            }

            // Nothing is shown when no open file has linked CAD files.
            if (dic == null || dic.Count <= 0) return;

            Dwg文件管理 form = null;

            // An open Dwg文件管理 window is reused and refilled with the new dictionary instead of a
            // second one being created.
            foreach (var item in Application.OpenForms)
            {
                Form fm = item as Form;
                if (fm.Name == "Dwg文件管理")
                {
                    form = fm as Dwg文件管理;
                    break;
                }
            }

            if (form == null)
            {
                form = new Dwg文件管理();
            }

            // Kept on top so the file list stays in front of the main window and any CAD window.
            form.TopMost = true;
            form.UpdateData(dic);
            form.Show();
        }

        private void 打开CAD备份文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DBFunction.func_Open();
        }

        private void 查看帮助F1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("该功能尚未实现！");
        }

        private void 测试功能ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #region 导出Excel报表2013、2008

        private void 清单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string rightname = "鄂";
            string versionname = "2018";
            string savename = "清单";
            DataGridView dataGridView = GetSumDGV();
            string name = this.tabControl1.SelectedTab.Text.Trim().Replace(".ccza", "");
            PBFunc.ExportToExcel(rightname, versionname, savename, dataGridView, name);
        }

        private void 清单ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Fixed region and version strings are passed to PBFunc.ExportToExcel together with
            // the summary grid and the tab caption as the output name.
            string rightname = "鄂";
            string versionname = "2013";
            string savename = "清单";
            DataGridView dataGridView = GetSumDGV();
            string name = this.tabControl1.SelectedTab.Text.Trim().Replace(".ccza", "");
            PBFunc.ExportToExcel(rightname, versionname, savename, dataGridView, name);
        }

        private void 清单ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            string rightname = "鄂";
            string versionname = "2008";
            string savename = "清单";
            DataGridView dataGridView = GetSumDGV();
            string name = this.tabControl1.SelectedTab.Text.Trim().Replace(".ccza", "");
            PBFunc.ExportToExcel(rightname, versionname, savename, dataGridView, name);
        }

        private void 定额ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string rightname = "鄂";
            string versionname = "2018";
            string savename = "定额";
            DataGridView dataGridView = GetSumDGV();
            string name = this.tabControl1.SelectedTab.Text.Trim().Replace(".ccza", "");
            PBFunc.ExportToExcel(rightname, versionname, savename, dataGridView, name);
        }

        private void 定额ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string rightname = "鄂";
            string versionname = "2013";
            string savename = "定额";
            DataGridView dataGridView = GetSumDGV();
            string name = this.tabControl1.SelectedTab.Text.Trim().Replace(".ccza", "");
            PBFunc.ExportToExcel(rightname, versionname, savename, dataGridView, name);
        }

        private void 定额ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Same export path as the 2013 bill, with the 2008 version string and 定额 as the save
            // name.
            string rightname = "鄂";
            string versionname = "2008";
            string savename = "定额";
            DataGridView dataGridView = GetSumDGV();
            string name = this.tabControl1.SelectedTab.Text.Trim();

            PBFunc.ExportToExcel(rightname, versionname, savename, dataGridView, name.Replace(".ccza", ""));
        }

        #endregion

    }
}
