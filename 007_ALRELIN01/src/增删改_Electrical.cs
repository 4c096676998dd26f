/*
 * Maintains the distribution-box projects of one system. On load it binds the systems of the same
 * type as move targets, loads this system's projects into a checkable tree combo and checks the
 * one named at construction. Closing the drop-down rebuilds SelectedProjectlist; with exactly one
 * project checked it also fills the circuit grid and allows renaming. Update renames or moves each
 * selected project and moves its entry in the stored branch tree, while delete removes projects
 * and their circuit data. Both then call the action callback and reload through SendMessage, with
 * oldsystemID and oldprojectName deciding what the reload shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Jalrelio.Windows.Messaging;
using Jalrelio;
using Jalrelio.ServiceLocation;
using UtilityLibrary;

using System.Collections.Concurrent;
using UtilityLibrary.Combos;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 增删改_Electrical : Form
    {
        /// <summary>
        /// 当前选择的系统id
        /// </summary>
        private string oldsystemID;
        /// <summary>
        /// 当前选择的工程名称
        /// </summary>
        private string oldprojectName;
        /// <summary>
        /// 工程对象对应当前系统
        /// </summary>
        private List<ProjectModel> projectlist = null;
        /// <summary>
        /// 选择的工程列表
        /// </summary>
        private List<ProjectModel> SelectedProjectlist = null;
        /// <summary>
        /// 该工程中回路
        /// </summary>
        private List<ElectricalModel> electricalList = null;

        /// <summary>
        /// Messenger taken from the service locator; a grid double-click sends the row's circuit
        /// model through it under the "GoToLocationSmallTable" token.
        /// </summary>
        private readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();

        /// <summary>
        /// Callback set by the owner; SendMessage calls it with "Update" or "Delete" and the system
        /// chosen in com_newsystemname.
        /// </summary>
        public Action<string, SystemModel> action;

        /// <summary>
        /// Background of the loop cell for circuits whose endpoint or lines give a non-null
        /// StaticHelper.BinaryDeserialize result; other circuits get Color_Default.
        /// </summary>
        private Color Color_Exitst = Color.FromArgb(63, 218, 109);
        private Color Color_Default = Color.White;

        private IContainer components = null;
        private DataGridView dgv_data;
        private GroupBox groupBox3;
        private GroupBox groupBox1;
        private CheckCombo com_oldprojectname;
        private ComboBox com_newsystemname;
        private TextBox txt_oldsystemname;
        private Label label3;
        private Label label4;
        private TextBox txt_newprojectname;
        private Label label2;
        private Label label1;
        private Button bt_update;
        private Button bt_delete;
        private Button bt_Copy;
        private ProgressBar progressBar1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 反查到CADToolStripMenuItem;

        /// <summary>
        /// Only reachable through the public constructor, so the designer controls always exist
        /// before the system and project fields are set.
        /// </summary>
        private 增删改_Electrical()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
        }
        /// <summary>
        /// 修改的构造函数
        /// </summary>
        /// <param name="systemID">系统id</param>
        /// <param name="projectName">工程名称</param>
        public 增删改_Electrical(string systemID,string projectName) : this()
        {
            oldsystemID = systemID;
            oldprojectName=projectName;
        }

        /// <summary>
        /// 窗体加载initialize
        /// </summary>
        private void 增删改_Electrical_Load(object sender, EventArgs e)
        {
            // A null system set stops loading with an exception here, before any control is bound.
            List<SystemModel> SystemList = BllInstance.Systembll.GetSet() ?? throw new NullReferenceException("数据库文件获取失败！");

            // Relies on oldsystemID being in the set; its systemtype limits the targets to systems
            // of the same type.
            string systemtype = SystemList.FirstOrDefault(p => p.ID == oldsystemID).systemtype;
            var electriSystem = SystemList.Where(p => p.systemtype == systemtype).ToList();
            com_newsystemname.DataSource = electriSystem;
            com_newsystemname.DisplayMember = "name";
            com_newsystemname.ValueMember = "ID";
            txt_oldsystemname.Text = electriSystem.FirstOrDefault(p => p.ID == oldsystemID).name;
            // Preselects the current system, so pressing update without picking another system
            // keeps projects in place and only renames them.
            com_newsystemname.SelectedValue = electriSystem.FirstOrDefault(p => p.ID == oldsystemID).ID;
            SelectedProjectlist = new List<ProjectModel>();

            // Only the current system's projects are listed; after a move, the reload no longer
            // shows the moved projects.
            projectlist = BllInstance.Projectbll.GetSet(oldsystemID);
            // Fires com_oldprojectname_DataFill, which builds the tree nodes from projectlist.
            com_oldprojectname.OnDataFill(new CustomCombo.EventArgsBindDropDownControl(com_oldprojectname, this));
        }
        /// <summary>
        /// 当修改原工程选择时的绑定
        /// </summary>
        private void com_oldprojectname_DataFill(object sender, TreeCombo.EventArgsTreeDataFill e)
        {
            // Nodes and checked items are cleared first, so a reload after update or delete never
            // keeps stale nodes or checks.
            e.BindedControl.Nodes.Clear();

            if (projectlist != null)
            {
                TreeNode showNode = null;
                var checktags = com_oldprojectname.CheckedItems;
                checktags.Clear();
                foreach (var item in projectlist)
                {
                    TreeNode chNode = new TreeNode();
                    chNode.Text = item.name;
                    chNode.Tag = item;
                    e.BindedControl.Nodes.Add(chNode);
                    // Every project whose name equals oldprojectName is checked; if two share the
                    // name, the selection holds two projects and the form opens in multi-select
                    // mode.
                    if (item.name == oldprojectName)
                    {
                        showNode = chNode;
                        chNode.Checked = true;
                    }
                }
                // Runs the drop-down-closed handler directly, so the grid and name box match the
                // initial check without any user action.
                com_oldprojectname_DropDownHided(com_oldprojectname, null);
            }
        }



        /// <summary>
        /// 当工程选择发生变化时，对工程名称和数据显示进行刷新
        /// </summary>
        private void com_oldprojectname_DropDownHided(object sender, EventArgs e)
        {
            var checktags = com_oldprojectname.CheckedItems;

            // With one project the name is editable and its circuits are shown. With none or
            // several, the branch below clears the name box, makes it read-only and only rebuilds
            // SelectedProjectlist.
            if (checktags.Count == 1)//单选
            {
                txt_newprojectname.ReadOnly = false;
                ProjectModel rmodel = (com_oldprojectname.CheckedItems[0] as TreeNode).Tag as ProjectModel;
                oldprojectName = rmodel.name;
                txt_newprojectname.Text = this.oldprojectName;

                SelectedProjectlist.Clear();
                SelectedProjectlist.Add(rmodel);
                #region 展示原有配电箱数据
                this.electricalList = BllInstance.Electricalbll.GetList(rmodel.ID);

                DataTable dataTable = new DataTable();
                DataColumn loopCol = dataTable.Columns.Add("回路");
                dataTable.Columns.Add("名称");
                dataTable.Columns.Add("导管规格");
                dataTable.Columns.Add("末端负荷");
                dataTable.Columns.Add("计算式");
                // Hidden column holding the ElectricalModel itself; double-click, coloring and the
                // CAD lookup read it back from each row.
                dataTable.Columns.Add("model", typeof(ElectricalModel));

                foreach (var item in electricalList)
                {
                    DataRow dataRow = dataTable.NewRow();
                    dataRow[0] = item.loop;
                    dataRow[1] = item.ExtName;
                    dataRow[2] = item.specifications;
                    dataRow[3] = item.endload;
                    dataRow[4] = item.ExtCalc;
                    dataRow[5] = item;
                    dataTable.Rows.Add(dataRow);
                }
                // Twenty blank rows pad the grid. Their model cell is null, so coloring,
                // double-click and the CAD lookup all skip them.
                for (int i = 0; i < 20; i++)
                {
                    dataTable.Rows.Add(dataTable.NewRow());
                }
                dgv_data.DataSource = dataTable;
                RefreshColumnSize();
                // Model rows come first in the table, so this counter matches the grid row. With 3
                // circuits it colors rows 0 to 2 and stops at the blank rows 3 to 22.
                var row = 0;
                foreach (DataRow item in dataTable.Rows)
                {
                    ElectricalModel eDataModel = item["model"] as ElectricalModel;
                    if (eDataModel == null)
                    {
                        continue;
                    }
                    if (dgv_data.Rows.Count > 0)
                        dgv_data.Rows[row].Cells[0].Style.BackColor = (StaticHelper.BinaryDeserialize(eDataModel.endpoint) != null || StaticHelper.BinaryDeserialize(eDataModel.lines) != null) ? Color_Exitst : Color_Default;
                    row++;
                }
                if (dgv_data.Columns.Contains("model"))
                    dgv_data.Columns["model"].Visible = false;
                #endregion

                return;
            }

            this.SelectedProjectlist.Clear();
            foreach (var item in com_oldprojectname.CheckedItems)
            {
                ProjectModel rmodel = (item as TreeNode).Tag as ProjectModel;
                this.SelectedProjectlist.Add(rmodel);
            }
            txt_newprojectname.Text = string.Empty;
            txt_newprojectname.ReadOnly = true;
        }
        /// <summary>
        /// 设置列宽
        /// </summary>
        private void RefreshColumnSize()
        {
            for (int i = 0; i < dgv_data.Columns.Count; i++)
            {
                // Sorting is disabled so grid row indexes stay equal to DataTable row indexes,
                // which the coloring loop and the CAD lookup both index by.
                dgv_data.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                switch (dgv_data.Columns[i].Name)
                {
                    case "回路":
                        dgv_data.Columns[i].Width = 50;
                        break;
                    case "名称":
                        dgv_data.Columns[i].Width = 130;
                        break;
                    case "导管规格":
                    case "末端负荷":
                        dgv_data.Columns[i].Width = 75;
                        break;
                    case "计算式":
                        dgv_data.Columns[i].Width = 282;
                        break;
                    case "model":
                        continue;
                    default:
                        continue;
                }
            }
            //Applying a default alignment to center headers
            dgv_data.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = sender as DataGridView;
            // The row is taken from the first selected cell rather than from the event arguments;
            // a blank padding row has a null model, so nothing is sent.
            var cells = dgv.Rows[dgv.SelectedCells[0].RowIndex].Cells;
            var modelCell = cells["model"];
            object cellValue = modelCell.Value;
            if (cellValue != null)
            {
                //发送消息
                messenger.Send(new Message<object>(cellValue), "GoToLocationSmallTable");
            }
        }


        private void bt_update_Click(object sender, EventArgs e)
        {
            // The update stops here whenever CanSave returns true.
            if (CanSave())
                return;
            //选择的工程的个数
            progressBar1.Maximum = this.SelectedProjectlist.Count;
            progressBar1.Value = 0;

            //查看是否更换系统
            var newSystem = com_newsystemname.SelectedItem as SystemModel;
            string newSystemID = newSystem.ID;

            #region 更换系统时,树结构中旧系统分部丢失
            //修改配电箱的树的分部
            DictionaryModel dictionaryModel = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            // Branch tree keyed by system ID, then branch name, then the basic models filed under
            // that branch.
            Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> dto = new Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>();

            // With no stored tree, both the old and new system start with one empty branch,
            // "系统图分部1", and the whole tree is saved at the end as a new dictionary entry.
            if (dictionaryModel == null)
            {
                dictionaryModel = new DictionaryModel();
                dictionaryModel.type = "强电";
                dictionaryModel.key = "系统图分部";
                dto.Add(oldsystemID, new Dictionary<string, List<ElectricalBasicModel>> { { "系统图分部1", new List<ElectricalBasicModel>() } });
                if (!dto.ContainsKey(newSystemID))
                    dto.Add(newSystemID, new Dictionary<string, List<ElectricalBasicModel>> { { "系统图分部1", new List<ElectricalBasicModel>() } });

                dictionaryModel.value = StaticHelper.BinarySerialize(dto);
                dictionaryModel.remark = "配电箱树的分部结构。";
            }
            else
            {
                dto = StaticHelper.BinaryDeserialize(dictionaryModel.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            }
            #endregion
            foreach (var item in this.SelectedProjectlist)
            {
                var selectedProject = item;//将选择的工程覆盖掉
                //当前单独选择的工程名称        
                var oldModel = BllInstance.Projectbll.GetModel(oldsystemID, selectedProject.name);
                // A new name is taken only when one project is selected; with several, each keeps
                // its stored name and only the system changes.
                var newname = SelectedProjectlist.Count == 1 ? txt_newprojectname.Text.Trim() : oldModel.name;//如果不止一个工程则不修改名称

                // On failure the loop returns before the branch tree is saved, while projects
                // updated in earlier passes keep their changes.
                if (!BllInstance.Projectbll.Update(newSystemID, oldModel, newname))
                {
                    NoticeBox.ShowBox("修改配电箱名称失败!") ;
                    return;
                }
                selectedProject.name = newname;
                if(oldModel != null)
                    txt_newprojectname.Clear();
                progressBar1.Value += 1;
                #region 替换旧分部为新分部
                //修改配电箱的树的分部
                var eioModel = BllInstance.Electricalbasicbll.GetModel(selectedProject.ID);
                eioModel.name = newname;
                if (!dto.ContainsKey(newSystemID)) dto.Add(newSystemID, new Dictionary<string, List<ElectricalBasicModel>>());

                // Finds the branch of the old system that lists this project's ID; the new system
                // receives the project under a branch with the same name.
                var branch = dto[oldsystemID].FirstOrDefault(p1 => p1.Value.Exists(p2 => p2.ID == selectedProject.ID));
                if (branch.Key == null)
                    continue;
                if (!dto[newSystemID].ContainsKey(branch.Key))
                {
                    dto[newSystemID].Add(branch.Key, new List<ElectricalBasicModel>());
                }
                // If the target equals the old system, both lines use the same list. The renamed
                // model is appended and FirstOrDefault then removes the older entry with that ID,
                // so the entry moves to the end under its new name.
                dto[newSystemID][branch.Key].Add(eioModel);
                dto[oldsystemID][branch.Key].Remove(dto[oldsystemID][branch.Key].FirstOrDefault(predicate => predicate.ID == oldModel.ID));

                #endregion
            }
            dictionaryModel.value = StaticHelper.BinarySerialize(dto);
            BllInstance.Dictionarybll.Save(dictionaryModel);
            progressBar1.Value = progressBar1.Maximum;

            // After the reload, the first selected project is checked again under its possibly new
            // name.
            this.oldprojectName = SelectedProjectlist.FirstOrDefault().name;
            SendMessage("Update");
            NoticeBox.ShowBox("修改完成！") ;
        }

        /// <summary>
        /// 检查修改的条件：未选择工程，或单选时新名称为空，则提示并返回true。
        /// </summary>
        private bool CanSave()
        {
            if (SelectedProjectlist.Count == 0)
            {
                NoticeBox.ShowBox("请选择修改的工程名称！");
                return true;
            }
            if (SelectedProjectlist.Count == 1 && string.IsNullOrEmpty(txt_newprojectname.Text.Trim()))
            {
                NoticeBox.ShowBox("请输入新的工程名称！");
                return true;
            }
            return false;
        }

        private void bt_delete_Click(object sender, EventArgs e)
        {
            //为空时
            if (SelectedProjectlist.Count == 0)
            {
              NoticeBox.ShowBox("请选择删除的工程名称！") ;
                return;
            }

            var namelist = new List<string>();
            foreach (var item in SelectedProjectlist)
            {
                namelist.Add(item.name);
            }
            var result = NoticeBox.ShowBox("确定要删除以下项目的数据?", string.Join("\n", namelist), MessageBoxButtons.OKCancel) ;
            if (result != DialogResult.OK)
            {
                return;
            }

            string strResult = string.Empty;

            // Circuit data goes only after the project row is removed, and circuits are deleted
            // only if the basic record was deleted; each project adds one line to the report.
            foreach (var item in SelectedProjectlist)
            {
                if (BllInstance.Projectbll.Delete(item.ID))
                {
                    strResult += "项目名称：" + item.name;
                    if (BllInstance.Electricalbasicbll.Delete(item.ID) ? BllInstance.Electricalbll.Delete(item.ID) : false)
                        strResult += ",数据删除完成";
                    else
                        strResult += ",数据删除失败";
                }
                else
                {
                    strResult += "项目名称：" + item.name + " 删除失败";
                }
                strResult += "\n";
            }
           NoticeBox.ShowBox("删除", strResult) ;
            SendMessage("Delete");
        }
        /// <summary>
        /// 用于修改操作后发送消息使前台刷新
        /// </summary>
        /// <param name="opration"></param>
        private void SendMessage(string opration)
        {
            // The current system ID is kept across the callback and written back before the form
            // reloads, so the reload lists that system's projects again.
            var oldid = oldsystemID;
            if (action != null && com_newsystemname.SelectedItem as SystemModel != null)
            {
                action.Invoke(opration, com_newsystemname.SelectedItem as SystemModel);
            }
            this.oldsystemID = oldid;

            // Rebinds the system list, re-reads the projects and re-checks oldprojectName through
            // the normal load path.
            this.增删改_Electrical_Load(null, null);
        }
        /// <summary>
        /// 反查选中回路在CAD中的位置
        /// </summary>
        private void 反查到CADToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing happens without a bound table and at least one selected cell.
            if (!(dgv_data.DataSource != null && dgv_data.SelectedCells != null && dgv_data.SelectedCells.Count > 0))
                return;
            var rows = new List<int>();
            // Several selected cells in one row count once; blank rows and repeated IDs are then
            // dropped, so each circuit is looked up once.
            foreach (DataGridViewCell item in dgv_data.SelectedCells)
            {
                if (rows.Contains(item.RowIndex)) continue;
                rows.Add(item.RowIndex);
            }
            var dt = dgv_data.DataSource as DataTable;
            List<string> IDs = new List<string>();
            foreach (var item in rows)
            {
                var em = (dgv_data.Rows[item].DataBoundItem as DataRowView).Row["model"] as ElectricalModel;
                if (em == null || IDs.Contains(em.ID)) continue;
                IDs.Add(em.ID);
            }
            var dic = BllInstance.Electricalbll.GetLocationResults(IDs.ToArray());
            // An open 详细数据 owned by this form is refreshed and focused instead of opening a second
            // one.
            foreach (var form in this.OwnedForms)
            {
                if (form.Name == "详细数据")
                {
                    (form as 详细数据).update(new object[] { true, true, dic });
                    form.Focus();
                    return;
                }
            }
            详细数据 xmDetails = new 详细数据(new object[] { true, true, dic });
            // Setting the owner puts the new window in OwnedForms, where the next lookup finds it.
            xmDetails.Owner = this;
            xmDetails.Show();
        }

        /// <summary>
        /// Disposes the designer component container before the base form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
