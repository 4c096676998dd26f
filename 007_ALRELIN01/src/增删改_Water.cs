/*
 * A Windows Forms dialog that lists the projects of one system, deletes the chosen ones with their
 * water data, and can show selected grid rows in the drawing or in a detail form. Load builds its
 * lists from the current system ID, which comes from the constructor or from a messenger message
 * that also forces a reload. After a delete, the caller's callback is invoked and the lists are
 * rebuilt. Messenger handlers are registered in the constructor and removed when the form closes.
 */
using CADLocation;


using Jalrelio;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

using System.Runtime.InteropServices;
using System;

using EnumCollection;


using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    public partial class 增删改_Water : Form, IMessageFilter
    {
        /// <summary>
        /// System ID the dialog was opened for; Load reads it to choose both the system type and
        /// the projects to list.
        /// </summary>
        private string oldsystemID;
        private string oldprojectName;
        private string selectednewprojectname;

        private List<ProjectModel> projectlist = null;
        /// <summary>
        /// Projects the user has ticked for deletion; Load replaces it with a new empty list, and
        /// closing the drop-down clears it.
        /// </summary>
        private List<ProjectModel> SelectedProjectlist = null;

        /// <summary>
        /// Callback set by the caller; it receives the operation name, the system selected in the
        /// combo and the new project name.
        /// </summary>
        public Action<string, SystemModel, string> action;

        private readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();

        private IMessageFilter previousMessageFilter;

        /// <summary>
        /// Holds only the systems whose systemtype matches the current system's, and serves as the
        /// combo's data source.
        /// </summary>
        List<SystemModel> systemlist = null;

        private IContainer components = null;
        private GroupBox groupBox3;
        private DataGridView dataGridView1;
        private GroupBox groupBox1;
        private Button bt_update;
        private Button bt_delete;
        private Button bt_Copy;
        private TextBox txt_newprojectname;
        private Label label2;
        private Label label1;
        private ProgressBar progressBar1;
        private ComboBox com_newsystemname;
        private TextBox txt_oldsystemname;
        private Label label3;
        private Label label4;
        private UtilityLibrary.Combos.CheckCombo com_oldprojectname;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 反查到CADToolStripMenuItem;

        #region


        public 增删改_Water()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            // Registers this form as the thread's COM message filter; the previous filter is
            // returned in previousMessageFilter and put back when the form is disposed.
            CoRegisterMessageFilter(this, out previousMessageFilter);
            Disposed += (s, e) => CoRegisterMessageFilter(previousMessageFilter, out _);



            Load += 增删改_Load;
            FormClosing += 增删改_FormClosing;

            // Content[0] is a system ID and Content[1] a project name; both are stored before the
            // reload because Load reads oldsystemID.
            messenger.Register<Message<string[]>>(this, "CopyUpdateDeleteToLocation", SystemIDAndProjectName =>
            {
                oldsystemID = SystemIDAndProjectName.Content[0].ToString();
                oldprojectName = SystemIDAndProjectName.Content[1].ToString();
                this.com_newsystemname.SelectedValue = oldsystemID;
                this.增删改_Load(null, null);
            });
            TopMost = true;
        }

        /// <summary>
        /// Chaining to this() registers the handlers first; the fields are set here, before the
        /// Load event fires when the form is shown.
        /// </summary>
        public 增删改_Water(string systemID, string projectName) : this()
        {
            this.oldsystemID = systemID;
            this.oldprojectName = projectName;
        }


        private void 增删改_Load(object sender, EventArgs e)
        {


            var systemlist = BllInstance.Systembll.GetSet();
            if (systemlist == null)
                throw new NullReferenceException("数据库文件获取失败！");
            this.systemlist = systemlist;

            if (systemlist != null)
            {
                // Takes the type of the current system and keeps systems of that type only, e.g.
                // A(type 1), B(type 1), C(type 2) with current A gives A and B.
                var systemtype = systemlist.FirstOrDefault((SystemModel p) => p.ID == oldsystemID).systemtype;

                this.systemlist = (systemlist.Where(predicate => predicate.systemtype == systemtype)).ToList();

                this.com_newsystemname.DataSource = this.systemlist;
                this.com_newsystemname.DisplayMember = "name";
                this.com_newsystemname.ValueMember = "ID";

                this.txt_oldsystemname.Text = this.systemlist.FirstOrDefault((SystemModel p) => p.ID == oldsystemID).name;
                this.com_newsystemname.SelectedValue = this.systemlist.FirstOrDefault((SystemModel p) => p.ID == oldsystemID).ID;
                // A new empty selection list on every load, so ticks from an earlier load never
                // carry into a delete.
                SelectedProjectlist = new List<ProjectModel>();
                projectlist = BllInstance.Projectbll.GetSet(new string[] { oldsystemID });
                this.com_oldprojectname.OnDataFill(new UtilityLibrary.Combos.CustomCombo.EventArgsBindDropDownControl(com_oldprojectname, this));
            }
        }

        private void 增删改_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unregisters every handler of this form so the messenger stops calling into a closed
            // dialog.
            messenger.Unregister(this);
        }

        #endregion

        private void bt_delete_Click(object sender, EventArgs e)
        {
            if (SelectedProjectlist.Count == 0)
            {
                NoticeBox.ShowBox("请选择删除的工程名称！");
                return;
            }
            List<string> selectedprojectnames = new List<string>();
            foreach (var item in SelectedProjectlist)
            {
                selectedprojectnames.Add(item.name);
            }
            var caption = "确定要删除以下项目的数据?";
            var text = string.Join("\n", selectedprojectnames);
            // Nothing is deleted unless the user confirms with OK; Cancel leaves the data
            // untouched.
            var dialogResult = NoticeBox.ShowBox(caption, text, MessageBoxButtons.OKCancel);
            if (dialogResult != DialogResult.OK) return;
            string msg = string.Empty;
            foreach (var selectedProject in SelectedProjectlist)
            {
                // Water data is deleted only after the project record was deleted, and it is
                // matched by project name and system ID rather than by project ID.
                if (BllInstance.Projectbll.Delete(selectedProject.ID))
                {
                    // Each project adds one result line, e.g. a project P1 whose data was removed
                    // gives "项目名称：P1,数据删除完成".
                    msg += $"项目名称：{selectedProject.name}";
                    if (BllInstance.Waterbll.Delete(selectedProject.name, selectedProject.SystemID))
                        msg += ",数据删除完成";
                    else
                        msg += "，没有数据";
                }
                else msg += $"项目名称：{selectedProject.name} 删除失败";
                msg += "\n";
            }
            NoticeBox.ShowBox("删除", msg);
            SendMessage("Delete");
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            var gv = sender as DataGridView;
            var rows = gv.Rows;

            var cells = gv.SelectedCells;

            // Only the row of the first selected cell is used, even when cells in several rows are
            // selected.
            var row = rows[cells[0].RowIndex];
            var model = row.Cells["model"].Value;
            if (model != null)
                messenger.Send(new Message<object>(model), "GoToLocationSmallTable");
        }

        private void SendMessage(string opration)
        {
            // The ID is saved and restored around the callback so the reload that follows uses the
            // same system ID as before the callback.
            var oldID = this.oldsystemID;
            if (action != null)
            {
                // The callback runs only when it is set and the combo holds a SystemModel.
                if (com_newsystemname.SelectedItem is SystemModel SelectedSettingModel)
                    action.Invoke(opration, SelectedSettingModel, this.selectednewprojectname);
            }
            this.oldsystemID = oldID;
            增删改_Load(null, null);
        }

        private void com_oldprojectname_DropDownHided(object sender, EventArgs e)
        {
            // The selection is emptied before rebinding, so it is rebuilt from the current state
            // of the drop-down.
            this.SelectedProjectlist.Clear(); BindingDataSource();
        }

        /// <summary>
        /// 用当前系统的工程填充下拉树，勾选打开时的工程，并按勾选刷新数据。
        /// </summary>
        private void com_oldprojectname_DataFill(object sender, UtilityLibrary.Combos.TreeCombo.EventArgsTreeDataFill e)
        {
            e.BindedControl.Nodes.Clear();
            if (projectlist == null) return;
            com_oldprojectname.CheckedItems.Clear();
            foreach (var item in projectlist)
            {
                TreeNode node = new TreeNode(item.name);
                node.Tag = item;
                e.BindedControl.Nodes.Add(node);
                if (item.name == oldprojectName) node.Checked = true;
            }
            com_oldprojectname_DropDownHided(com_oldprojectname, null);
        }

        /// <summary>
        /// 按勾选的工程重建SelectedProjectlist，并在表格中列出这些工程的给排水数据。
        /// </summary>
        private void BindingDataSource()
        {
            foreach (var item in com_oldprojectname.CheckedItems)
            {
                SelectedProjectlist.Add((item as TreeNode).Tag as ProjectModel);
            }
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("工程名称");
            dataTable.Columns.Add("材质");
            dataTable.Columns.Add("规格");
            dataTable.Columns.Add("名称");
            dataTable.Columns.Add("计算式");
            dataTable.Columns.Add("model", typeof(WaterModel.WaterViewModel));
            if (SelectedProjectlist.Count > 0)
            {
                var list = BllInstance.Waterbll.GetDetailSet(oldsystemID, SelectedProjectlist.Select(p => p.name).ToArray());
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        dataTable.Rows.Add(item.ProjectName, item.TextureName, item.SpecificationsName, item.name, item.ExtCalc, item);
                    }
                }
            }
            dataGridView1.DataSource = dataTable;
            dataGridView1.Columns["model"].Visible = false;
        }


        #region 消息过滤器


        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(
            IMessageFilter lpMessageFilter,
            out IMessageFilter lplpMessageFilter);
        /// <summary>Handles incoming COM call rejection cases.</summary>
        /// <param name="dwCallType"> Specifies the type of incoming call.</param>
        /// <param name="hTaskCaller">Specifies the task handle of the caller.</param>
        /// <param name="dwTickCount">Specifies how many milliseconds have elapsed since the call was sent.</param>
        /// <param name="lpInterfaceInfo">Points to an INTERFACEINFO structure containing information about the interface pointer identified in the current call.</param>
        /// <returns>Value Meaning SERVERCALL_ISHANDLED = 0 Causes the COM runtime to handle the call with a user-defined implementation. SERVERCALL_REJECTED = 1 Causes the COM runtime to reject the call.SERVERCALL_RETRYLATER = 2 Causes the COM runtime to ask the user to try again. It is like getting a busy signal. SERVERCALL_REJECTED and SERVERCALL_RETRYLATER both cause an error to be propagated back to the source of the call.</returns>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // Zero is the documented value that lets COM handle the incoming call.
            return 0;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // One tells COM to wait for the pending call with default message processing.
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A rejected call is retried after 1000 ms.
            return 1000;
        }
        #endregion

        private void 反查到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.DataSource != null && this.dataGridView1.SelectedCells != null &&
                this.dataGridView1.SelectedCells.Count > 0)
            {
                var rowindex = new List<int>();
                // Several cells in one row count once, e.g. cells in (row 0, col 1), (row 0, col
                // 2) and (row 3, col 1) give rows 0 and 3.
                foreach (DataGridViewCell selectedItem in this.dataGridView1.SelectedCells)
                {
                    if (rowindex.Contains(selectedItem.RowIndex)) continue;
                    rowindex.Add(selectedItem.RowIndex);
                }

                // Each grid row is mapped to its bound table row, so the grid's sort order does
                // not matter.
                var data = this.dataGridView1.DataSource as DataTable;

                var list = new List<string>();
                foreach (var row in rowindex)
                {
                    var model = (this.dataGridView1.Rows[row].DataBoundItem as DataRowView).Row["model"] as WaterModel.WaterViewModel;
                    // Duplicate model IDs are skipped, so each record is requested once.
                    if (list.Contains(model.ID)) continue;
                    list.Add(model.ID);
                }


                var data2 = BllInstance.Waterbll.GetLocationsBySystemIDs(list.ToArray());

                // An open owned detail form is reused and refreshed instead of opening a second
                // one.
                foreach (var chs in this.OwnedForms)
                {
                    if (chs.Name == "详细数据")
                    {
                        var form = chs as 详细数据;
                        form.update(1, 1, data2);
                        form.Focus();
                        return;
                    }

                }
                // The new detail form is owned by this dialog, so later calls find it in
                // OwnedForms.
                var form1 = new 详细数据(1, 1, data2);
                form1.Owner = this;
                form1.Show();

            }
        }
    }
}
