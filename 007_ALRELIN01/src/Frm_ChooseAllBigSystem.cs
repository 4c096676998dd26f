/*
 * Unpacks the embedded template database for quota type "13" or "18" into a GUID-named file under
 * the startup folder and points the shared SQLite helper at it. It then builds one left-docked
 * tree per discipline, with that discipline's systems as child nodes. Clicking near a node's left
 * edge drives a three-state mark kept in ImageIndex (0 unmarked, 1 marked, 2 partly marked):
 * SetChildNodeImageIndex pushes a state down the subtree, and SetParentNodeImageIndex recomputes
 * every ancestor from its children. Cancel closes the dialog with DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ALRELIN._0._1.Properties;

namespace ALRELIN._0._1
{
    public partial class Frm_ChooseAllBigSystem : Form
    {
        private IContainer components;
        private Panel panel1;
        private Button button2;
        private ButtonEx button1;
        private ImageList imageList1;
        private Panel panel2;

        private List<SystemModel> selectedSystemList;
        public List<SystemModel> selectedsystems
        {
            get { return selectedSystemList; }
            set { selectedSystemList = value; }
        }

        string quotatype;
        string tempfilepath;
        public Frm_ChooseAllBigSystem(string quotatype)
        {
            InitializeComponent();
            this.quotatype = quotatype;

            // A fresh GUID per instance keeps two open dialogs from writing to the same template
            // file.
            tempfilepath = Path.Combine(Application.StartupPath, Guid.NewGuid().ToString() + ".template");
            StaticHelper.RecordDistinct("DeleteFile",tempfilepath);//除了Calculate文件，其他临时文件都在程序关闭时删除
        }

        private void Frm_ChooseAllBigSystem_Load(object sender, EventArgs e)
        {
            byte[] filecontent = null;
            // Any other quotatype leaves filecontent null, so filecontent.Length throws inside the
            // try below; the form then shows the message and stops loading with no trees.
            if (this.quotatype == "13")
            {
                filecontent = Resources.框架表13;
            }
            else if (this.quotatype == "18")
            {
                filecontent = Resources.框架表18;
            }

            try
            {
                // The old file is removed first because FileMode.OpenOrCreate does not truncate,
                // so a longer leftover file would keep its trailing bytes after the new content.
                if(File.Exists(tempfilepath))
                   File.Delete(tempfilepath);
                using (var fs = new FileStream(tempfilepath, FileMode.OpenOrCreate))
                {
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(filecontent, 0, filecontent.Length);
                    writer.Close();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                NoticeBox.ShowBox(ex.Message);
                return;
            }
            //以上代码岁屏蔽修改附件库框架表时的数据库文件名，以及为临时文件名
            SqliteHelper.Instance.SetDataSourcePath(tempfilepath);

            this.MaximizeBox = this.MinimizeBox = false;
            // Pinning both size limits to the current size fixes the form's size, so the tree
            // widths computed from this.Width below keep matching it.
            this.MaximumSize = this.MinimumSize = this.Size;
            // The helper was switched to the extracted copy just above, before the system list is
            // read here.
            var allsystem = BllInstance.Systembll.GetSet();

            // count is the number of disciplines. With no systems it is 0, but the loop then never
            // runs, so the width division never divides by zero. For example, a 900-pixel-wide
            // form with 3 disciplines gives each tree 300 pixels.
            int count = allsystem.GroupBy(predicate => predicate.systemtype).Count();
            // Sorting before grouping matters: GroupBy keeps groups in order of first appearance,
            // so disciplines come out by descending systemtypeorderid and the systems inside each
            // keep that order.
            foreach (var item in allsystem.OrderByDescending(predicate => predicate.systemtypeorderid).GroupBy(predicate => predicate.systemtype))
            {
                TreeView treeview = new TreeView();
                treeview.NodeMouseClick += treeView1_NodeMouseClick;
                treeview.ImageList = imageList1;
                treeview.Width = this.Width / count;
                treeview.Dock = DockStyle.Left;
                //添加一个专业到树的根节点
                var node1 = new TreeNode();
                node1.Text = item.Key;
                treeview.Nodes.Add(node1);
                //在专业节点下添加系统节点
                foreach (var m in item)
                {
                    var node2 = new TreeNode();
                    node2.Text = m.name;
                    // Only system nodes carry a Tag; the discipline root node has none.
                    node2.Tag = m;
                    node1.Nodes.Add(node2);
                }

                panel2.Controls.Add(treeview);
                treeview.ExpandAll();
            }
        }

        /// <summary>
        /// The marked systems (ImageIndex 1) of all trades become selectedsystems and the dialog
        /// returns OK.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            selectedsystems = new List<SystemModel>();
            foreach (TreeView treeview in panel2.Controls.OfType<TreeView>())
                foreach (TreeNode root in treeview.Nodes)
                    foreach (TreeNode node in root.Nodes)
                        if (node.ImageIndex == 1 && node.Tag is SystemModel) selectedsystems.Add(node.Tag as SystemModel);
            this.DialogResult = DialogResult.OK;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        //查询当前选中节点下的所有子节点，再次选中将取消
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a click within 15 pixels either side of the node label's left bound (Bounds.X)
            // changes marks, so clicks further along the text do nothing.
            bool checkone = Math.Abs(e.X - e.Node.Bounds.X) <= 15;
            if (checkone)
            {
                // States 0 and 1 flip (0 becomes 1, 1 becomes 0), while a partly marked node (2)
                // or one with no image yet (-1) becomes fully marked. The whole subtree takes the
                // new value, and then the ancestors are recomputed.
                if (e.Node.ImageIndex != 2 && e.Node.ImageIndex != -1)
                    SetChildNodeImageIndex(e.Node, 1 - e.Node.ImageIndex);//切换父节点下的所有子节点的选择状态
                else
                {
                    SetChildNodeImageIndex(e.Node, 1);//将父节点下的所有子节点选择
                }
                SetParentNodeImageIndex(e.Node);
            }
        }

        /// <summary>
        /// 设置子节点选中状态
        /// </summary>
        /// <param name="treenode">节点</param>
        /// <param name="imageIndex">状态 0:未选中 1:选中</param>
        private void SetChildNodeImageIndex(TreeNode treenode, int imageIndex = 0)
        {
            // Children are set first, so when this node has children the SetParentNodeImageIndex
            // call below sees their final states.
            foreach (TreeNode item in treenode.Nodes)
            {
                SetChildNodeImageIndex(item, imageIndex);
            }
            // With -1, each node flips on its own: -1 becomes 1, 0 becomes 1 and 1 becomes 0. A
            // node at 2 keeps imageIndex -1 and is left with no image. The click handler never
            // passes -1.
            if (imageIndex == -1 && treenode.ImageIndex != 2)
            {
                imageIndex = treenode.ImageIndex == -1 ? 1 : 1 - treenode.ImageIndex;
            }
            treenode.ImageIndex = treenode.SelectedImageIndex = imageIndex;
            // Checked mirrors only the fully marked state.
            treenode.Checked = treenode.ImageIndex == 1;
            bool nodes = treenode.Nodes.Count > 0;
            if (nodes) SetParentNodeImageIndex(treenode);//执行子节点后，再执行父节点
        }
        /// <summary>
        /// 设置父节点选中状态
        /// </summary>
        /// <param name="treenode">节点</param>
        private void SetParentNodeImageIndex(TreeNode treenode)
        {
            if (treenode.Nodes.Count != 0)
            {
                List<int> listImageIndex = new List<int>();
                foreach (TreeNode item in treenode.Nodes)
                {
                    listImageIndex.Add(item.ImageIndex);
                }
                // If all children are 1 the node gets 1, if all are 0 or -1 it gets 0, and a mix gives
                // 2; for example, [1,0,1] becomes 2. If every child is still -1, the node's index
                // is left unchanged.
                if (listImageIndex.Count(predicate => predicate == 1) == treenode.Nodes.Count)
                {
                    treenode.ImageIndex = 1;
                }
                else if (listImageIndex.Count(predicate => predicate == -1) != treenode.Nodes.Count)
                {
                    if (listImageIndex.Count(predicate => predicate == 0 || predicate == -1) == treenode.Nodes.Count)
                        treenode.ImageIndex = 0;
                    else
                    {
                        if (listImageIndex.Count(predicate => predicate == -1) != treenode.Nodes.Count)
                            treenode.ImageIndex = 2;
                    }
                }
                treenode.SelectedImageIndex = treenode.ImageIndex;
            }
            // The walk continues up to the root, so every ancestor reflects the change.
            if (treenode.Parent != null)
                SetParentNodeImageIndex(treenode.Parent);//递归查询父节点
        }



        private void Frm_ChooseAllBigSystem_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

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
