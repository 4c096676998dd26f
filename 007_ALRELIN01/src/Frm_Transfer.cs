/*
 * Two Windows Forms dialogs over material and switchboard data. Frm_Transfer fills a tree with the
 * materials of its source material's system, grouped by type. When its button is clicked, it
 * checks the chosen target against the source, asks for confirmation, and hands both models to a
 * caller-supplied delegate that does the actual move or copy, then closes. The source model and
 * the delegate must be set before the form loads and the button is clicked.
 * Frm_UpdateSwitchboardProjectName receives a project and its sibling list, shows the old name and
 * keeps a fixed size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_Transfer : Form, IMessageFilter
    {
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        /// <summary>
        /// Called with the source material first and the selected target second. It must be
        /// assigned before the user confirms, since the click handler invokes it without a null
        /// check.
        /// </summary>
        public Action<TextureModel, TextureModel> action;

        /// <summary>
        /// Source material. Load reads its name and systemName, so it must be non-null before the
        /// form is shown.
        /// </summary>
        public TextureModel texturemodel;

        /// <summary>
        /// Selected target material. The click handler returns silently while it is null.
        /// </summary>
        private TextureModel thistexturemodel;

        private IContainer components;

        private TreeView treeView_texture;

        private Button button1;

        /// <summary>
        /// title is 迁移数据 (move) or 复制数据 (copy); the click handler reads it back from Text.
        /// </summary>
        public Frm_Transfer(TextureModel texturemodel, string title)
        {
            InitializeComponent();
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
            this.texturemodel = texturemodel;
            this.Text = title;
        }

        private void Frm_Transfer_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("{0} - {1}", this.Text, this.texturemodel.name);
            this.AddTexture();
        }

        /// <summary>
        /// Builds one root node per textureType, keyed and labelled by the type, with child nodes
        /// carrying each material in Tag. Because LINQ ordering is stable, the second OrderBy is
        /// the primary key: materials with orderID 2 and 1 come out 1 then 2 whatever their
        /// typeorderid, which only breaks ties. Roots follow the first appearance of each type in
        /// that order.
        /// </summary>
        private void AddTexture()
        {
            List<TextureModel> set = BllInstance.Texturebll.GetSet(this.texturemodel.systemName);
            foreach (IGrouping<string, TextureModel> grouping in from texture in set.OrderBy(predicate => predicate.typeorderid).OrderBy(predicate => predicate.orderID)
                                                                group texture by texture.textureType)
            {
                this.treeView_texture.Nodes.Add(grouping.Key, grouping.Key);
                // Children are re-queried from the unsorted list, so within a type they keep the
                // order GetSet returned.
                using (IEnumerator<TextureModel> enumerator2 = (from predicate in set
                                                                where predicate.textureType == grouping.Key
                                                                select predicate).GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        TextureModel texture = enumerator2.Current;
                        TreeNode node = new TreeNode
                        {
                            Text = texture.name,
                            Tag = texture
                        };
                        // Looks up the root by the key given in the Nodes.Add call above.
                        this.treeView_texture.Nodes[grouping.Key].Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Under the COM message-filter conventions that CoRegisterMessageFilter uses, returning 0
        /// accepts the incoming call.
        /// </summary>
        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            int result = 0;
            return result;
        }

        /// <summary>
        /// Returning 1 tells COM to keep waiting without dispatching the pending message.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            int result = 1;
            return result;
        }

        /// <summary>
        /// Returning 1000 asks COM to retry the rejected call after 1000 milliseconds instead of
        /// failing it at once.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            int result = 1000;
            return result;
        }

        /// <summary>
        /// A material node chosen in the tree is the target; a type node is none.
        /// </summary>
        private void treeView_texture_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.thistexturemodel = e.Node.Tag as TextureModel;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            TextureModel texturemodel = this.thistexturemodel;
            if (texturemodel == null)
            {
                return;
            }
            // Choosing the source itself as the target is refused by comparing IDs.
            if (texturemodel.ID == this.texturemodel.ID)
            {
                NoticeBox.ShowBox("迁移、复制材质数据", "材质相同，不能操作！", null);
                return;
            }
            // Move versus copy is decided from the window title rather than a flag, and the same
            // test picks the verb in the final prompt.
            if (this.Text.Contains("迁移"))
            {
                // The water checks apply only to moves. Moving from another type into a 供水 or 排水
                // target asks Yes/No, because that data cannot be moved back. For example, a
                // source of any other type with a 供水 target warns.
                if (new string[]
                {
                    "供水",
                    "排水"
                }.Contains(texturemodel.textureType) && !new string[]
                {
                    "供水",
                    "排水"
                }.Contains(this.texturemodel.textureType))
                {
                    if (NoticeBox.ShowBox(null, string.Format("由于\"{0}\"的数据无法撤回迁移到\"{1}\"下,是否继续迁移？", texturemodel.textureType, this.texturemodel.textureType), NoticeBox.StyleColor.Red, MessageBoxButtons.YesNo, null) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                // The reverse case, a 供水 or 排水 source into any other target type, is blocked
                // outright. When both sides or neither side are of those types, neither check
                // fires.
                if (new string[]
                {
                    "供水",
                    "排水"
                }.Contains(this.texturemodel.textureType) && !new string[]
                {
                    "供水",
                    "排水"
                }.Contains(texturemodel.textureType))
                {
                    NoticeBox.ShowBox(string.Format("\"{0}\"的数据无法迁移到\"{1}\"下", this.texturemodel.textureType, texturemodel.textureType), null);
                    return;
                }
            }
            // Only OK runs the delegate and closes the form. Cancel leaves the dialog open so
            // another target can be chosen.
            if (NoticeBox.ShowBox("迁移材质数据", string.Format("确定要将材质\"{0}\"的数据{2}到材质\"{1}\"下？", this.texturemodel.name, texturemodel.name, this.Text.Contains("迁移") ? "迁移" : "复制"), MessageBoxButtons.OKCancel, null) == DialogResult.OK)
            {
                this.action(this.texturemodel, texturemodel);
                base.Close();
            }
        }
    }

    public partial class Frm_UpdateSwitchboardProjectName : Form
    {
        /// <summary>
        /// Stores the project being renamed and the list it belongs to, after the chained
        /// parameterless constructor has run.
        /// </summary>
        public Frm_UpdateSwitchboardProjectName(WeakCurrentSwitchBasicModel weakCurrentSwitchBasicModel, List<WeakCurrentSwitchBasicModel> weakcurrentswitchbasiclist) : this()
        {
            this.weakcurrentswitchbasicmodel = weakCurrentSwitchBasicModel;
            this.weakcurrentswitchbasiclist = weakcurrentswitchbasiclist;
        }

        private Frm_UpdateSwitchboardProjectName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The new name must be given and must not be the name of another project of the list;
        /// the project takes it, it is kept in newprojectname and OK returned.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string name = this.textBox1.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                NoticeBox.ShowBox("请输入新名称！");
                return;
            }
            if (this.weakcurrentswitchbasiclist.Where(ConvertWeakcurrentlist).Any(predicate => predicate != this.weakcurrentswitchbasicmodel))
            {
                NoticeBox.ShowBox(string.Format("名称“{0}”已存在！", name));
                return;
            }
            this.weakcurrentswitchbasicmodel.projectname = name;
            this.newprojectname = name;
            this.DialogResult = DialogResult.OK;
        }

        private void Frm_UpdateSwitchboardProjectName_Load(object sender, EventArgs e)
        {
            this.label1.Text = string.Format("原名称：{0}", this.weakcurrentswitchbasicmodel.projectname);
            // Setting both limits to the current size stops the user from resizing the dialog.
            this.MinimumSize = this.Size;
            this.MaximumSize = this.Size;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modally shown form closes it and returns Cancel to the
            // caller.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Returns true when an entry's project name equals the trimmed input, using an ordinal,
        /// case-sensitive comparison: input " A1 " matches "A1" but not "a1".
        /// </summary>
        private bool ConvertWeakcurrentlist(WeakCurrentSwitchBasicModel predicate)
        {
            return predicate.projectname == this.textBox1.Text.Trim();
        }

        /// <summary>
        /// Releases the designer components only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private List<WeakCurrentSwitchBasicModel> weakcurrentswitchbasiclist;

        private WeakCurrentSwitchBasicModel weakcurrentswitchbasicmodel;

        public string newprojectname;

        private IContainer components = null;

        private Label label1;

        private Label label2;

        private TextBox textBox1;

        private Button button1;

        private Button button2;
    }
}
