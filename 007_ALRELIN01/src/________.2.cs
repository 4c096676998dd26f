/*
 * Part of the ventilation and smoke-exhaust calculation form. It holds the state that links a
 * material tree (treeview_texture) to a grid of 规格, 步骤 and 计算式 rows (dgv_Calc), plus the actions
 * used to add, move, copy and locate materials. Material changes are written to the database
 * through BllInstance. They also update the comma-separated "CommonTextureWind" setting, which
 * lists the IDs shown as common materials. Tree and grid are then refreshed by calling the tree's
 * double-click handler directly, and several actions clear the view cache and unbind the grid
 * first so old views are not reused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CADLocation;
using MouseKeyboardActivityMonitor;
using Point = System.Drawing.Point;
using Message = Jalrelio.Windows.Messaging.Message;
using static Jalrelio.Windows.Messaging.Messenger;
using Jalrelio.Windows.Messaging;
using NPOI.HSSF.Record;
using EnumCollection;
using System.Drawing.Printing;
using Microsoft.VisualBasic;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;

namespace ALRELIN._0._1
{
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {

        #region 参数属性
        /// <summary>
        /// Index of the row being edited in dgv_Calc; it starts at 1, not 0.
        /// </summary>
        private int currentrowindex = 1;//当前用户编辑的行索引

        private DateTime ClickTime;
        /// <summary>
        /// Cache of grid views per material; TransferTextureAction and CopyAction clear it together
        /// with unbinding dgv_Calc, so the next load builds fresh views for the new system or
        /// project.
        /// </summary>
        Dictionary<TextureModel, DataView> tables = new Dictionary<TextureModel, DataView>();
        /// <summary>
        /// Current material node, assigned together with treeview_texture.SelectedNode in
        /// AddTextureNode and TransferTextureAction.
        /// </summary>
        TreeNode thisNode = null;
        DataGridViewTextBoxEditingControl edit = null;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// 工程路径
        /// </summary>
        string instancePath;
        /// <summary>
        /// 当前打开窗口的index
        /// </summary>
        int positionIndex;
        public Action action;
        /// <summary>
        /// 工程模型
        /// </summary>
        ProjectModel projectModel;
        /// <summary>
        /// 选中的材质Model
        /// </summary>
        TextureModel selectedTexture;
        /// <summary>
        /// 选中的规格
        /// </summary>
        WaterModel.WaterViewModel SelectedModel;
        /// <summary>
        /// WaterModel rows for the selected system and project; TransferTextureAction reloads it
        /// from the two combo boxes before checking the old material's rows.
        /// </summary>
        List<WaterModel> allWaterList;
        /// <summary>
        /// Materials searched by ID in ToLocationAction; an ID not in this list makes that method
        /// return without doing anything.
        /// </summary>
        List<TextureModel> list_texture;
        Dictionary<string, List<DBResult>> scaleMessage;

        /// <summary>
        /// Specification models; AddAndUpdateTextureAction appends the default DN entries it saves
        /// for a new material, keeping this list in step with the database.
        /// </summary>
        List<SpecificationsModel> specificationslist;
        TreeNode lastSelectedNode = null;
        string thisselectedSpecificationsname = "";   //最后的被选中的字符串
        string thisselectedSpecificationscalc = "";
        List<string> AllReserveSpecifications;  //所有保留的列表
        Dictionary<string, Dictionary<string, List<Specifications>>> ReserveSpecificationDics;  //反查的管道的一套Dictionary

        /// <summary>
        /// 变绿色
        /// </summary>
        Color Color_Selected = Color.FromArgb(96, 197, 9);
        /// <summary>
        /// 变橙色
        /// </summary>
        Color Color_Exitst = Color.Orange;
        /// <summary>
        /// 变蓝色
        /// </summary>
        Color Color_Default = Color.FromArgb(0, 200, 255);

        /// <summary>
        /// 上次选择的专业
        /// </summary>
        SystemModel lastSelectSystem = null;
        /// <summary>
        /// Channel CopyAction uses to send an "AddSystem" message carrying the project path and the
        /// added system.
        /// </summary>
        readonly IMessenger messenger;
        #endregion

        #region 私有方法
        object lastcellvalue;
        /// <summary>
        /// The same 23 DN sizes, DN15 to DN1000, that AddAndUpdateTextureAction saves as default
        /// specifications for a new material.
        /// </summary>
        List<string> wind_pipe_specifications = new List<string>() { "DN15", "DN20", "DN25", "DN32", "DN40", "DN50", "DN65", "DN80", "DN100", "DN125", "DN150", "DN200", "DN250", "DN300", "DN350", "DN400", "DN450", "DN500", "DN600", "DN700", "DN800", "DN900", "DN1000" };
        /// <summary>
        /// Layout read by autoMatching: element 0 is the grid row index and every later element is
        /// a column index in that row, all boxed ints, since the casts there throw on any other
        /// type.
        /// </summary>
        object[] SelectedCell;
        TextBox textBox;
        bool isScale;
        int selectRowIndex;
        int selectCellIndex;
        List<string> list;
        Step step;
        string quotatype;

        /// <summary>
        /// Reconciles a partial material with the material center. A known material takes the
        /// stored ID and gets a tree node unless it is already common. An unknown one with a
        /// non-blank name is saved under 通风排烟 with default DN specifications. In both cases its ID
        /// ends up in the CommonTextureWind list.
        /// </summary>
        private void AddAndUpdateTextureAction(TextureModel model)
        {
            //获得材质中心上最新的材质，因为可能在其他工程里面存放材质在材质中心
            //这里传过来的是一个不全的材质
            TextureModel newmodel = BllInstance.Texturebll.GetModel(model.systemName, model.textureType, model.name);

            // The setting holds material IDs joined by commas; for example "a1,b2" splits into a1
            // and b2.
            string listId = BllInstance.Configbll.GetValue("CommonTextureWind");
            List<string> textureIdList = listId.Split(',').ToList();

            if (newmodel != null)
            {
                //覆盖原有数据，原来已经存在这个材质
                model.ID = newmodel.ID;
                if (!textureIdList.Contains(model.ID))
                {
                    AddTextureNode(newmodel);
                }

            }
            //如果是null,证明这是之前没有，是一个新建的材质，进行新建
            else
            {
                // A name that is blank after Trim stops here, so nothing is saved and the common
                // list is left unchanged.
                if (string.IsNullOrEmpty(model.name.Trim())) return;

                // Throws only when the BLL returns null; an empty list passes this check.
                List<TextureModel> texturelist = BllInstance.Texturebll.GetSet("通风排烟");
                if (texturelist == null) throw new NullReferenceException("没有材质");

                string id = Guid.NewGuid().ToString();

                model.ID = id;
                model.systemName = "通风排烟";
                //增加参数：排序ID
                model.orderID = texturelist.Where(predicate => predicate.textureType == model.textureType).Max(predicate => predicate.orderID) + 1;
                // The type's group order is copied from the first existing material of the same
                // type.
                model.typeorderid = texturelist.Where(predicate => predicate.textureType == model.textureType).FirstOrDefault().typeorderid;            
                BllInstance.Texturebll.Save(model);

                //默认填充默认Dn的规格
                string[] dns = new string[] { "DN15", "DN20", "DN25", "DN32", "DN40", "DN50", "DN65", "DN80", "DN100", "DN125", "DN150", "DN200", "DN250", "DN300", "DN350", "DN400", "DN450", "DN500", "DN600", "DN700", "DN800", "DN900", "DN1000" };
                // Each default size is saved as its own specification with a fresh GUID and also
                // appended to specificationslist.
                foreach (string sdn in dns)
                {
                    SpecificationsModel specificationsModel = new SpecificationsModel(Guid.NewGuid().ToString(), sdn, null, model.ID, "新材质的默认规格");
                    BllInstance.Specificationsbll.Save(specificationsModel);
                    specificationslist.Add(specificationsModel);
                }
                AddTextureNode(model);
            }

            //看看这个材质是否在常用材质中
            if (!textureIdList.Contains(model.ID)) textureIdList.Add(model.ID);
            // Saved on both branches, even when the ID was already listed, in which case the
            // setting is rewritten unchanged.
            BllInstance.Configbll.Save("CommonTextureWind", string.Join(",", textureIdList), "常用材质");
        }

        /// <summary>
        /// Brings a material and one of its specifications into view. It first calls the
        /// double-click handler on the material's node. If the material is not shown, it adds it to
        /// the common list, reloads the tree and tries again. It then selects the first grid row
        /// whose 规格 matches.
        /// </summary>
        private void ToLocationAction(string textureID, string specificationname)
        {
            var tx = list_texture.FirstOrDefault(t => t.ID == textureID);
            if (tx == null) return;
            // The lookups below take the top-level node whose Name equals the material type; if no
            // such node exists, reading its Nodes throws.
            bool ck = false;

            //找到材质所在的Node
            foreach (TreeNode node in treeview_texture.Nodes[tx.textureType].Nodes)
            {
                var texturemodel = node.Tag as TextureModel;
                if (texturemodel == null)
                {

                }
                else
                {
                    //如果这个材质存在，模拟双击
                    if (texturemodel.ID == textureID)
                    {
                        ck = true;
                        // A synthetic left double-click (click count 2) at the current mouse
                        // position runs the same handler as a user double-click; the loop has no
                        // break, so every matching node gets it.
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                    }

                }
            }
            if (ck == false) //如果没有选择，表明跨专业选择材质
            {
                // Adding the ID to the common list and then calling LoadTexture is what makes the
                // node available to the second search.
                string listId = BllInstance.Configbll.GetValue("CommonTextureWind");
                List<string> textureIdList = listId.Split(',').ToList();
                if (!textureIdList.Contains(textureID)) textureIdList.Add(textureID);
                BllInstance.Configbll.Save("CommonTextureWind", string.Join(",", textureIdList), "通风排烟的常用材质"); //重新保存操作

                //重新加载出新的常用材质
                LoadTexture();

                //找到材质所在的Node
                foreach (TreeNode node in treeview_texture.Nodes[tx.textureType].Nodes)
                {
                    var texturemodel = node.Tag as TextureModel;
                    if (texturemodel == null)
                    {

                    }
                    else
                    {
                        //如果这个材质存在，模拟双击
                        if (texturemodel.ID == textureID)
                        {
                            ck = true;
                            treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                        }
                    }
                }
            }
            // Collapsing everything and expanding only the material's type group leaves just that
            // group open.
            treeview_texture.CollapseAll();
            treeview_texture.Nodes[tx.textureType].Expand();

            // Rows match by exact string on the 规格 column; when none matches, the grid selection
            // is not touched here.
            foreach (DataGridViewRow row in dgv_Calc.Rows)
            {
                if (row.Cells["规格"].Value != null && row.Cells["规格"].Value.ToString() == specificationname)
                {
                    dgv_Calc.ClearSelection();
                    row.Selected = true;
                    // Setting CurrentCell moves the grid's current position to the first cell of
                    // that row and scrolls it into view.
                    dgv_Calc.CurrentCell = row.Cells[0];
                    break;
                }
            }



        }
        /// <summary>
        /// 增加新材质节点
        /// </summary>
        /// <param name="model"></param>
        private void AddTextureNode(TextureModel model)
        {
            TreeNode treeNode = new TreeNode();
            treeNode.Text = model.name;
            treeNode.ImageKey = "file1.png";
            treeNode.Tag = model;
            treeNode.ContextMenu = GetContextMenu(model, treeNode);

            // The new node becomes a sibling of the selected node, so
            // treeview_texture.SelectedNode must be set and have a parent, or this throws.
            treeview_texture.SelectedNode.Parent.Nodes.Add(treeNode);
            treeview_texture.SelectedNode = thisNode = treeNode;

            treeNode.Checked = true;

            if (!treeview_texture.LabelEdit) treeview_texture.LabelEdit = true;
            // LabelEdit has to be on before BeginEdit, which starts in-place renaming of the new
            // node.
            treeNode.BeginEdit();
        }
        /// <summary>
        /// 材质迁移
        /// </summary>
        /// <param name="oldtexturemodel"></param>
        /// <param name="newtexturemodel"></param>
        private void TransferTextureAction(TextureModel oldtexturemodel, TextureModel newtexturemodel)
        {
            // The grid is unbound and the view cache cleared before the system's rows are
            // reloaded.
            dgv_Calc.DataSource = null;
            tables.Clear();

            // Rows are fetched by the system ID from com_St_Ele and the project text from
            // com_Enam_Ele; a null selected system makes this cast-and-access throw.
            allWaterList = BllInstance.Waterbll.GetSet(new string[] { (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text });
            var wat = allWaterList.FirstOrDefault(w => w.TextureID == oldtexturemodel.ID);
            // Any row still on the old material ends the transfer here with a notice.
            if (wat != null)
            {
                Dictionary<DialogResult, string> buttons = null;
                NoticeBox.ShowBox(string.Format("材质\"{0}\"下有数据，不能迁移", "迁移失败"), buttons);
                return;
            }

            foreach (WaterModel model in allWaterList.Where(p => p.TextureID == oldtexturemodel.ID))
            {
                BllInstance.Waterbll.UpdateTexture(newtexturemodel.ID, oldtexturemodel.ID, model.SpecificationsID, model.ProjectName, model.SystemID);
                model.TextureID = newtexturemodel.ID; model.SpecificationsID = model.SpecificationsID;
            }

            bool ck = false;

            // Searches the new material's type group; a match is selected and an Enter keystroke
            // is sent to the focused control.
            foreach (TreeNode n in treeview_texture.Nodes[newtexturemodel.textureType].Nodes)
            {
                TextureModel model = n.Tag as TextureModel;
                if (model.ID == newtexturemodel.ID)
                {
                    ck = true;
                    treeview_texture.SelectedNode = thisNode = n;
                    SendKeys.Send("{Enter}");
                    break;
                }
            }
            //如果不存在
            if (ck == false)
            {
                // When the new material is not shown, its ID is added to the common list and a
                // node for it goes under the top-level 通风排烟 node, with its own context menu,
                // before the double-click handler runs on it.
                string listId = BllInstance.Configbll.GetValue("CommonTextureWind");
                if (listId != null)
                {

                    List<string> textureIdList = listId.Split(',').ToList();
                    if (!textureIdList.Contains(newtexturemodel.ID))
                    {
                        textureIdList.Add(newtexturemodel.ID);
                        //找到最外层的通风排烟
                        var ssss = treeview_texture.Nodes["通风排烟"];
                        //然后把这个材质插入这个外层Node中
                        TreeNode node = new TreeNode();
                        node.Name = newtexturemodel.name;
                        node.Text = newtexturemodel.name;
                        node.ImageKey = "file2.png";
                        node.Tag = newtexturemodel;
                        ssss.Nodes.Add(node);
                        //节点绑定右键菜单
                        ContextMenu c = GetContextMenu(newtexturemodel, node);
                        node.ContextMenu = c;

                        dgv_Calc.DataSource = null;
                        treeview_texture_NodeMouseDoubleClick(treeview_texture, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, Control.MousePosition.X, Control.MousePosition.Y));
                    }
                    // Joined back so the save below writes the extended list.
                    listId = string.Join(",", textureIdList);
                }
                BllInstance.Configbll.Save("CommonTextureWind", listId, "常用材质");
            }
        }

        #region 计算相关

        /// <summary>
        /// 复制操作
        /// </summary>
        private void CopyAction(string type, SystemModel systemmodel, string newprojectname)
        {
            //添加专业
            //新加入的专业是末尾，把它显示出来，但是因为底层的Combox是一个SystemModel数组，需要转化为List然后转化为数组
            var model = (com_St_Ele.DataSource as SystemModel[]);
            // The combo is bound to a SystemModel array, so it is copied into a list to append a
            // system and bound back as a new array.
            List<SystemModel> temp = model.ToList();
            SystemModel diamod = temp.FirstOrDefault(i => i.ID == systemmodel.ID); 
            string curSelectCom = com_St_Ele.SelectedText.ToString();
            // A system not yet in the combo is appended. SelectedIndexChanged is detached while
            // DataSource is reset and reattached afterwards, so rebinding does not run the handler
            // mid-update.
            if (diamod == null)
            {
                com_St_Ele.SelectedIndexChanged -= new EventHandler(com_St_Ele_SelectedIndexChanged);
                com_St_Ele.DataSource = null;

                diamod = systemmodel;
                temp.Add(diamod);
                com_St_Ele.DataSource = temp.ToArray();
                com_St_Ele.DisplayMember = "name";
                com_St_Ele.ValueMember = "ID";
                com_St_Ele.SelectedText = curSelectCom; 
                com_St_Ele.SelectedIndexChanged += new EventHandler(com_St_Ele_SelectedIndexChanged);

                // Notifies listeners of the added system under the "AddSystem" token, passing the
                // project path and the system model.
                messenger.Send<Jalrelio.Windows.Messaging.Message<object[]>>(new Jalrelio.Windows.Messaging.Message<object[]>(new object[] { instancePath, diamod, }), "AddSystem");
            }
            // Cache, selected material and grid binding are reset before the reload below, so
            // nothing from the previous system is reused.
            tables.Clear();
            selectedTexture = null;
            dgv_Calc.DataSource = null; 

            // Called directly with null sender and args to reload for the current system
            // selection.
            com_St_Ele_SelectedIndexChanged(null, null);
            // Selects the project entry whose text equals the new project name, or
            // NoticeWindown.ProjectName when none was given; if nothing matches, this step changes
            // nothing.
            if (!string.IsNullOrEmpty(newprojectname))//有新建工程
            {
                for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
                {
                    if (com_Enam_Ele.Items[i].ToString() == newprojectname)
                    {
                        com_Enam_Ele.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < com_Enam_Ele.Items.Count; i++)
                {
                    if (com_Enam_Ele.Items[i].ToString() == NoticeWindown.ProjectName)
                    {
                        com_Enam_Ele.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 自动填充
        /// </summary>
        /// <param name="str"></param>
        private void autoMatching(string str)
        {
            // Appends str to each listed cell of one row after cutting the value at its first "L".
            // For example, "12.5 L3" becomes "12.5" and then "12.5 " followed by str. An empty
            // cell becomes a space followed by str.
            int rowIndex = (int)SelectedCell[0];
            for (int ii = 1; ii < SelectedCell.Length; ii++)
            {
                int columnIndex = (int)SelectedCell[ii];
                DataGridViewRow row = dgv_Calc.Rows[rowIndex];
                object value = row.Cells[columnIndex].Value;
                object autofilled;
                if (value != null)
                {
                    var length = value.ToString().IndexOf("L");
                    if (length != -1)
                        value = value.ToString().Substring(0, length).Trim();
                }
                dgv_Calc.Rows[rowIndex].Cells[columnIndex].Value = (autofilled = (value != null ? value.ToString() : string.Empty)) + " " + str;
                // Runs the end-edit handler for each cell as if the user had typed the value, then
                // commits the grid edit.
                dgv_Calc_CellEndEdit(dgv_Calc, new DataGridViewCellEventArgs(columnIndex, rowIndex));
                dgv_Calc.EndEdit();
            }
        }

        #endregion

        #endregion

        #region 鼠标事件

        /// <summary>
        /// OLE call that registers a message filter for the calling thread and returns the
        /// previously registered one through the out parameter.
        /// </summary>
        [DllImport("ole32.dll")]
        static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Win32 calls that return the foreground window handle and ask for a given window to be
        /// brought to the foreground.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        #endregion

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container, which owns the context menus and image list
            // created with it, then lets the base Form dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(通风排烟计算窗口));
            this.com_Enam_Ele = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.com_St_Ele = new System.Windows.Forms.ComboBox();
            this.btn_Frh = new System.Windows.Forms.Button();
            this.txt_Multiple = new System.Windows.Forms.TextBox();
            this.btn_Cop_Del = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pl_Tex_Selt = new System.Windows.Forms.Panel();
            this.pl_Calc = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btn_Loc = new System.Windows.Forms.Button();
            this.btn_Location = new System.Windows.Forms.Button();
            this.btn_GetSpecific = new System.Windows.Forms.Button();
            this.dgv_Calc = new System.Windows.Forms.DataGridView();
            this.规格 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.步骤 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.计算式 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip_Multiple = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.倍数量长度F1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数点个数F2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数清空反查数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数工具箱F6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnl_Ele = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.bt_ReadEquipment = new System.Windows.Forms.Button();
            this.treeview_texture = new System.Windows.Forms.TreeView();
            this.imagelist_texture = new System.Windows.Forms.ImageList(this.components);
            this.bt_CommonTexture = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ck_fixed = new System.Windows.Forms.CheckBox();
            this.bt_tools = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.量长度ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.点个数ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.读取文字ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.展开所有节点ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.收起所有节点ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.pl_Calc.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Calc)).BeginInit();
            this.contextMenuStrip_Multiple.SuspendLayout();
            this.pnl_Ele.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // com_Enam_Ele
            // 
            this.com_Enam_Ele.DisplayMember = "name";
            this.com_Enam_Ele.FormattingEnabled = true;
            this.com_Enam_Ele.Location = new System.Drawing.Point(113, 5);
            this.com_Enam_Ele.Name = "com_Enam_Ele";
            this.com_Enam_Ele.Size = new System.Drawing.Size(46, 20);
            this.com_Enam_Ele.TabIndex = 26;
            this.com_Enam_Ele.ValueMember = "id";
            this.com_Enam_Ele.SelectedIndexChanged += new System.EventHandler(this.com_Enam_Ele_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(113, 30);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 33;
            this.label6.Text = "专    业";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 32;
            this.label5.Text = "工程名称";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 30;
            this.label2.Text = "系统名称";
            // 
            // com_St_Ele
            // 
            this.com_St_Ele.DisplayMember = "name";
            this.com_St_Ele.FormattingEnabled = true;
            this.com_St_Ele.Location = new System.Drawing.Point(57, 50);
            this.com_St_Ele.Name = "com_St_Ele";
            this.com_St_Ele.Size = new System.Drawing.Size(102, 20);
            this.com_St_Ele.TabIndex = 31;
            this.com_St_Ele.ValueMember = "ID";
            this.com_St_Ele.SelectedIndexChanged += new System.EventHandler(this.com_St_Ele_SelectedIndexChanged);
            // 
            // btn_Frh
            // 
            this.btn_Frh.Location = new System.Drawing.Point(2, 5);
            this.btn_Frh.Name = "btn_Frh";
            this.btn_Frh.Size = new System.Drawing.Size(82, 31);
            this.btn_Frh.TabIndex = 34;
            this.btn_Frh.Text = "刷    新";
            this.btn_Frh.UseVisualStyleBackColor = true;
            this.btn_Frh.Click += new System.EventHandler(this.btn_Frh_Click);
            // 
            // txt_Multiple
            // 
            this.txt_Multiple.Location = new System.Drawing.Point(4, 3);
            this.txt_Multiple.Name = "txt_Multiple";
            this.txt_Multiple.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txt_Multiple.Size = new System.Drawing.Size(79, 21);
            this.txt_Multiple.TabIndex = 74;
            this.txt_Multiple.Tag = "0";
            this.txt_Multiple.Text = "0";
            this.txt_Multiple.Enter += new System.EventHandler(this.txt_Multiple_Enter);
            this.txt_Multiple.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Multiple_KeyDown);
            this.txt_Multiple.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseDown);
            // 
            // btn_Cop_Del
            // 
            this.btn_Cop_Del.Location = new System.Drawing.Point(87, 3);
            this.btn_Cop_Del.Name = "btn_Cop_Del";
            this.btn_Cop_Del.Size = new System.Drawing.Size(72, 26);
            this.btn_Cop_Del.TabIndex = 74;
            this.btn_Cop_Del.Text = "复制/删除";
            this.btn_Cop_Del.UseVisualStyleBackColor = true;
            this.btn_Cop_Del.Click += new System.EventHandler(this.btn_Cop_Del_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pl_Tex_Selt);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(163, 563);
            this.panel1.TabIndex = 1;
            // 
            // pl_Tex_Selt
            // 
            this.pl_Tex_Selt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_Tex_Selt.Location = new System.Drawing.Point(0, 0);
            this.pl_Tex_Selt.Margin = new System.Windows.Forms.Padding(2);
            this.pl_Tex_Selt.Name = "pl_Tex_Selt";
            this.pl_Tex_Selt.Size = new System.Drawing.Size(163, 563);
            this.pl_Tex_Selt.TabIndex = 0;
            // 
            // pl_Calc
            // 
            this.pl_Calc.Controls.Add(this.panel4);
            this.pl_Calc.Controls.Add(this.dgv_Calc);
            this.pl_Calc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_Calc.Location = new System.Drawing.Point(0, 0);
            this.pl_Calc.Margin = new System.Windows.Forms.Padding(2);
            this.pl_Calc.Name = "pl_Calc";
            this.pl_Calc.Size = new System.Drawing.Size(539, 563);
            this.pl_Calc.TabIndex = 3;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btn_Location);
            this.panel4.Controls.Add(this.btn_GetSpecific);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 498);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(539, 65);
            this.panel4.TabIndex = 18;
            // 
            // btn_Loc
            // 
            this.btn_Loc.Location = new System.Drawing.Point(4, 33);
            this.btn_Loc.Name = "btn_Loc";
            this.btn_Loc.Size = new System.Drawing.Size(155, 29);
            this.btn_Loc.TabIndex = 35;
            this.btn_Loc.Text = "材料表定位";
            this.btn_Loc.UseVisualStyleBackColor = true;
            this.btn_Loc.Click += new System.EventHandler(this.btn_Loc_Click);
            // 
            // btn_Location
            // 
            this.btn_Location.Location = new System.Drawing.Point(4, 3);
            this.btn_Location.Name = "btn_Location";
            this.btn_Location.Size = new System.Drawing.Size(155, 59);
            this.btn_Location.TabIndex = 17;
            this.btn_Location.Text = "材料表定位\r\n从左侧选择规格后点击定位";
            this.btn_Location.UseVisualStyleBackColor = true;
            this.btn_Location.Click += new System.EventHandler(this.btn_Location_Click);
            // 
            // btn_GetSpecific
            // 
            this.btn_GetSpecific.Location = new System.Drawing.Point(166, 3);
            this.btn_GetSpecific.Name = "btn_GetSpecific";
            this.btn_GetSpecific.Size = new System.Drawing.Size(168, 59);
            this.btn_GetSpecific.TabIndex = 17;
            this.btn_GetSpecific.Text = "规格识别\r\n从左侧选择规格后点击识别可批量识别所有该规格";
            this.btn_GetSpecific.UseVisualStyleBackColor = true;
            this.btn_GetSpecific.Click += new System.EventHandler(this.button2_Click);
            // 
            // dgv_Calc
            // 
            this.dgv_Calc.AllowUserToAddRows = false;
            this.dgv_Calc.AllowUserToDeleteRows = false;
            this.dgv_Calc.AllowUserToOrderColumns = true;
            this.dgv_Calc.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgv_Calc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Calc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.规格,
            this.步骤,
            this.计算式});
            this.dgv_Calc.ContextMenuStrip = this.contextMenuStrip_Multiple;
            this.dgv_Calc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Calc.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgv_Calc.Location = new System.Drawing.Point(0, 0);
            this.dgv_Calc.Name = "dgv_Calc";
            this.dgv_Calc.RowHeadersWidth = 20;
            this.dgv_Calc.RowTemplate.Height = 23;
            this.dgv_Calc.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_Calc.Size = new System.Drawing.Size(539, 563);
            this.dgv_Calc.TabIndex = 0;
            this.dgv_Calc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView_Calc_MouseDown);
            // 
            // 规格
            // 
            this.规格.FillWeight = 90F;
            this.规格.HeaderText = "规格";
            this.规格.Name = "规格";
            this.规格.Width = 90;
            // 
            // 步骤
            // 
            this.步骤.FillWeight = 95F;
            this.步骤.HeaderText = "步骤";
            this.步骤.Name = "步骤";
            this.步骤.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.步骤.Width = 95;
            // 
            // 计算式
            // 
            this.计算式.FillWeight = 214.6681F;
            this.计算式.HeaderText = "计算式";
            this.计算式.Name = "计算式";
            this.计算式.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.计算式.Width = 324;
            // 
            // contextMenuStrip_Multiple
            // 
            this.contextMenuStrip_Multiple.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip_Multiple.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.倍数量长度F1ToolStripMenuItem,
            this.倍数点个数F2ToolStripMenuItem,
            this.倍数清空反查数据ToolStripMenuItem,
            this.倍数工具箱F6ToolStripMenuItem});
            this.contextMenuStrip_Multiple.Name = "contextMenuStrip1";
            this.contextMenuStrip_Multiple.Size = new System.Drawing.Size(179, 92);
            // 
            // 倍数量长度F1ToolStripMenuItem
            // 
            this.倍数量长度F1ToolStripMenuItem.Name = "倍数量长度F1ToolStripMenuItem";
            this.倍数量长度F1ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.倍数量长度F1ToolStripMenuItem.Text = "量长度 （F1）";
            this.倍数量长度F1ToolStripMenuItem.Click += new System.EventHandler(this.量长度ToolStripMenuItem_Click);
            // 
            // 倍数点个数F2ToolStripMenuItem
            // 
            this.倍数点个数F2ToolStripMenuItem.Name = "倍数点个数F2ToolStripMenuItem";
            this.倍数点个数F2ToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.倍数点个数F2ToolStripMenuItem.Text = "点个数（F2）";
            this.倍数点个数F2ToolStripMenuItem.Click += new System.EventHandler(this.点个数ToolStripMenuItem_Click);
            // 
            // 倍数清空反查数据ToolStripMenuItem
            // 
            this.倍数清空反查数据ToolStripMenuItem.Name = "倍数清空反查数据ToolStripMenuItem";
            this.倍数清空反查数据ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.倍数清空反查数据ToolStripMenuItem.Text = "清空 （F3）";
            this.倍数清空反查数据ToolStripMenuItem.Click += new System.EventHandler(this.清空ToolStripMenuItem_Click);
            // 
            // 倍数工具箱F6ToolStripMenuItem
            // 
            this.倍数工具箱F6ToolStripMenuItem.Name = "倍数工具箱F6ToolStripMenuItem";
            this.倍数工具箱F6ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.倍数工具箱F6ToolStripMenuItem.Text = "工具箱端点帮助（F6）";
            this.倍数工具箱F6ToolStripMenuItem.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // pnl_Ele
            // 
            this.pnl_Ele.Controls.Add(this.button2);
            this.pnl_Ele.Controls.Add(this.btn_Cop_Del);
            this.pnl_Ele.Controls.Add(this.txt_Multiple);
            this.pnl_Ele.Controls.Add(this.progressBar1);
            this.pnl_Ele.Controls.Add(this.panel2);
            this.pnl_Ele.Controls.Add(this.ck_fixed);
            this.pnl_Ele.Controls.Add(this.com_Enam_Ele);
            this.pnl_Ele.Controls.Add(this.btn_Frh);
            this.pnl_Ele.Controls.Add(this.label6);
            this.pnl_Ele.Controls.Add(this.label5);
            this.pnl_Ele.Controls.Add(this.label2);
            this.pnl_Ele.Controls.Add(this.com_St_Ele);
            this.pnl_Ele.Controls.Add(this.bt_tools);
            this.pnl_Ele.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_Ele.Location = new System.Drawing.Point(0, 418);
            this.pnl_Ele.Margin = new System.Windows.Forms.Padding(2);
            this.pnl_Ele.Name = "pnl_Ele";
            this.pnl_Ele.Size = new System.Drawing.Size(539, 145);
            this.pnl_Ele.TabIndex = 0;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(385, 75);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(145, 31);
            this.button2.TabIndex = 37;
            this.button2.Text = "工具箱端点帮助（F6）";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(167, 43);
            this.progressBar1.Maximum = 10000;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(354, 31);
            this.progressBar1.TabIndex = 36;
            this.progressBar1.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.bt_ReadEquipment);
            this.panel2.Controls.Add(this.treeview_texture);
            this.panel2.Controls.Add(this.bt_CommonTexture);
            this.panel2.Controls.Add(this.statusStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(163, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(584, 563);
            this.panel2.TabIndex = 2;
            this.panel2.Visible = false;
            // 
            // bt_ReadEquipment
            // 
            this.bt_ReadEquipment.Location = new System.Drawing.Point(0, 23);
            this.bt_ReadEquipment.Name = "bt_ReadEquipment";
            this.bt_ReadEquipment.Size = new System.Drawing.Size(99, 30);
            this.bt_ReadEquipment.TabIndex = 5;
            this.bt_ReadEquipment.Text = "读取管材";
            this.bt_ReadEquipment.UseVisualStyleBackColor = true;
            this.bt_ReadEquipment.Visible = false;
            this.bt_ReadEquipment.Click += new System.EventHandler(this.bt_ReadEquipment_Click);
            // 
            // treeview_texture
            // 
            this.treeview_texture.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeview_texture.HideSelection = false;
            this.treeview_texture.ImageIndex = 0;
            this.treeview_texture.ImageList = this.imagelist_texture;
            this.treeview_texture.Location = new System.Drawing.Point(0, 19);
            this.treeview_texture.Name = "treeview_texture";
            this.treeview_texture.SelectedImageIndex = 0;
            this.treeview_texture.Size = new System.Drawing.Size(583, 513);
            this.treeview_texture.TabIndex = 0;
            this.treeview_texture.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_texture_NodeMouseDoubleClick);
            this.treeview_texture.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeview_texture_NodeMouseClick);
            this.treeview_texture.DoubleClick += new System.EventHandler(this.treeview_texture_DoubleClick);
            // 
            // imagelist_texture
            // 
            this.imagelist_texture.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagelist_texture.ImageStream")));
            this.imagelist_texture.TransparentColor = System.Drawing.Color.Transparent;
            this.imagelist_texture.Images.SetKeyName(0, "A.png");
            this.imagelist_texture.Images.SetKeyName(1, "A1.png");
            this.imagelist_texture.Images.SetKeyName(2, "Horizontal number.png");
            this.imagelist_texture.Images.SetKeyName(3, "Straight up and down number.png");
            this.imagelist_texture.Images.SetKeyName(4, "B.png");
            this.imagelist_texture.Images.SetKeyName(5, "file1.png");
            // 
            // bt_CommonTexture
            // 
            this.bt_CommonTexture.Location = new System.Drawing.Point(0, 0);
            this.bt_CommonTexture.Name = "bt_CommonTexture";
            this.bt_CommonTexture.Size = new System.Drawing.Size(99, 30);
            this.bt_CommonTexture.TabIndex = 5;
            this.bt_CommonTexture.Text = "常用材质";
            this.bt_CommonTexture.UseVisualStyleBackColor = true;
            this.bt_CommonTexture.Visible = false;
            this.bt_CommonTexture.Click += new System.EventHandler(this.bt_CommonTexture_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 539);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(584, 24);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(109)))), ((int)(((byte)(243)))));
            this.toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(437, 18);
            this.toolStripStatusLabel1.Text = "状态栏：";
            // 
            // ck_fixed
            // 
            this.ck_fixed.AutoSize = true;
            this.ck_fixed.Location = new System.Drawing.Point(334, 9);
            this.ck_fixed.Name = "ck_fixed";
            this.ck_fixed.Size = new System.Drawing.Size(96, 16);
            this.ck_fixed.TabIndex = 29;
            this.ck_fixed.Text = "固定在最前面";
            this.ck_fixed.UseVisualStyleBackColor = true;
            this.ck_fixed.Visible = false;
            this.ck_fixed.Click += new System.EventHandler(this.ck_fixed_Click);
            // 
            // bt_tools
            // 
            this.bt_tools.BackColor = System.Drawing.Color.Blue;
            this.bt_tools.ContextMenuStrip = this.contextMenuStrip1;
            this.bt_tools.ForeColor = System.Drawing.Color.White;
            this.bt_tools.Location = new System.Drawing.Point(380, 78);
            this.bt_tools.Name = "bt_tools";
            this.bt_tools.Size = new System.Drawing.Size(146, 31);
            this.bt_tools.TabIndex = 1;
            this.bt_tools.Text = "工具箱端点帮助（F6）";
            this.bt_tools.UseVisualStyleBackColor = false;
            this.bt_tools.Visible = false;
            this.bt_tools.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.量长度ToolStripMenuItem,
            this.点个数ToolStripMenuItem,
            this.读取文字ToolStripMenuItem,
            this.清空ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(149, 92);
            // 
            // 量长度ToolStripMenuItem
            // 
            this.量长度ToolStripMenuItem.Name = "量长度ToolStripMenuItem";
            this.量长度ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.量长度ToolStripMenuItem.Text = "量长度 (F1)";
            this.量长度ToolStripMenuItem.Click += new System.EventHandler(this.量长度ToolStripMenuItem_Click);
            // 
            // 点个数ToolStripMenuItem
            // 
            this.点个数ToolStripMenuItem.Name = "点个数ToolStripMenuItem";
            this.点个数ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.点个数ToolStripMenuItem.Text = "点个数 (F2)";
            this.点个数ToolStripMenuItem.Click += new System.EventHandler(this.点个数ToolStripMenuItem_Click);
            // 
            // 读取文字ToolStripMenuItem
            // 
            this.读取文字ToolStripMenuItem.Name = "读取文字ToolStripMenuItem";
            this.读取文字ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.读取文字ToolStripMenuItem.Text = "读取文字 (F3)";
            this.读取文字ToolStripMenuItem.Click += new System.EventHandler(this.读取文字ToolStripMenuItem_Click);
            // 
            // 清空ToolStripMenuItem
            // 
            this.清空ToolStripMenuItem.Name = "清空ToolStripMenuItem";
            this.清空ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.清空ToolStripMenuItem.Text = "清空 (F4)";
            this.清空ToolStripMenuItem.Click += new System.EventHandler(this.清空ToolStripMenuItem_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.展开所有节点ToolStripMenuItem,
            this.收起所有节点ToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(149, 92);
            // 
            // 展开所有节点ToolStripMenuItem
            // 
            this.展开所有节点ToolStripMenuItem.Name = "展开所有节点ToolStripMenuItem";
            this.展开所有节点ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.展开所有节点ToolStripMenuItem.Text = "展开所有节点";
            this.展开所有节点ToolStripMenuItem.Click += new System.EventHandler(this.展开所有节点ToolStripMenuItem_Click);
            // 
            // 收起所有节点ToolStripMenuItem
            // 
            this.收起所有节点ToolStripMenuItem.Name = "收起所有节点ToolStripMenuItem";
            this.收起所有节点ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.收起所有节点ToolStripMenuItem.Text = "收起所有节点";
            this.收起所有节点ToolStripMenuItem.Click += new System.EventHandler(this.收起所有节点ToolStripMenuItem_Click);
            // 
            // 通风排烟计算窗口
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 563);
            this.Controls.Add(this.pl_Calc);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnl_Ele);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "通风排烟计算窗口";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "通风排烟";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.通风排烟计算窗口_FormClosed);
            this.SizeChanged += new System.EventHandler(this.通风排烟计算窗口_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.pl_Calc.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Calc)).EndInit();
            this.contextMenuStrip_Multiple.ResumeLayout(false);
            this.pnl_Ele.ResumeLayout(false);
            this.pnl_Ele.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Project selector; CopyAction matches its item text against project names, and
        /// TransferTextureAction passes its Text as the project in the row query.
        /// </summary>
        private System.Windows.Forms.ComboBox com_Enam_Ele;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// System selector bound to a SystemModel array, showing name and using ID as value.
        /// </summary>
        private System.Windows.Forms.ComboBox com_St_Ele;
        private System.Windows.Forms.Button btn_Frh;
        /// <summary>
        /// Starts with both Text and Tag set to "0" and handles Enter, KeyDown and MouseDown.
        /// </summary>
        private System.Windows.Forms.TextBox txt_Multiple;
        private System.Windows.Forms.Button btn_Cop_Del;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pl_Tex_Selt;
        private System.Windows.Forms.Panel pl_Calc;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel pnl_Ele;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.CheckBox ck_fixed;
        private System.Windows.Forms.Button bt_tools;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 量长度ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 点个数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 读取文字ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清空ToolStripMenuItem;
        private System.Windows.Forms.Button btn_Location;
        private System.Windows.Forms.Button btn_GetSpecific;
        /// <summary>
        /// Main grid with the columns 规格, 步骤 and 计算式; it enters edit mode on focus, selects single
        /// cells, allows column reordering and does not let users add or delete rows.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Calc;
        private System.Windows.Forms.Button btn_Loc;
        private System.Windows.Forms.DataGridViewTextBoxColumn 规格;
        private System.Windows.Forms.DataGridViewTextBoxColumn 步骤;
        private System.Windows.Forms.DataGridViewTextBoxColumn 计算式;
        /// <summary>
        /// Hidden at start, with a Maximum of 10000.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// Holds the material tree and its buttons and starts hidden.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button bt_ReadEquipment;
        /// <summary>
        /// Material tree whose double-click handler ToLocationAction and TransferTextureAction also
        /// call directly with a synthetic event.
        /// </summary>
        private System.Windows.Forms.TreeView treeview_texture;
        private System.Windows.Forms.ImageList imagelist_texture;
        private System.Windows.Forms.Button bt_CommonTexture;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem 展开所有节点ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 收起所有节点ToolStripMenuItem;
        /// <summary>
        /// button2 and bt_tools share the bt_tools_Click handler; bt_tools starts hidden.
        /// </summary>
        private System.Windows.Forms.Button button2;
        /// <summary>
        /// The grid's right-click menu; its items reuse the length, count and clear handlers of
        /// contextMenuStrip1, plus bt_tools_Click.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Multiple;
        private System.Windows.Forms.ToolStripMenuItem 倍数量长度F1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数点个数F2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数清空反查数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 倍数工具箱F6ToolStripMenuItem;

    }
}
