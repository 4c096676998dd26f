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
using Jalrelio.ServiceLocation;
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
        readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();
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
        List<string> list = new List<string>();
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
                // type; with none, the model keeps its own.
                model.typeorderid = texturelist.Where(predicate => predicate.textureType == model.textureType).Select(predicate => predicate.typeorderid).DefaultIfEmpty(model.typeorderid).First();            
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
            var existing = allWaterList.FirstOrDefault(w => w.TextureID == newtexturemodel.ID);
            // Any row already on the new material ends the transfer here with a notice.
            if (existing != null)
            {
                Dictionary<DialogResult, string> buttons = null;
                NoticeBox.ShowBox(string.Format("材质\"{0}\"下有数据，不能迁移", newtexturemodel.name), buttons);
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
                        var systemNode = treeview_texture.Nodes["通风排烟"];
                        //然后把这个材质插入这个外层Node中
                        TreeNode node = new TreeNode();
                        node.Name = newtexturemodel.name;
                        node.Text = newtexturemodel.name;
                        node.ImageKey = "file2.png";
                        node.Tag = newtexturemodel;
                        systemNode.Nodes.Add(node);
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
            int curSelectCom = com_St_Ele.SelectedIndex;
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
                com_St_Ele.SelectedIndex = curSelectCom; 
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
