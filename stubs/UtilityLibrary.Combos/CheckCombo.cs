// Stand-in for UtilityLibrary.Combos.CheckCombo (third-party controls that no registry serves): a
// TreeCombo whose tree nodes carry check boxes; the box shows the checked nodes' texts.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace UtilityLibrary.Combos
{
    public class CheckCombo : TreeCombo
    {
        public CheckCombo()
        {
            tree.CheckBoxes = true;
        }

        /// <summary>The checked TreeNodes of the drop-down, in tree order (children after their parent).</summary>
        public ArrayList CheckedItems
        {
            get
            {
                ArrayList list = new ArrayList();
                Collect(tree.Nodes, list);
                return list;
            }
        }

        static void Collect(TreeNodeCollection nodes, ArrayList list)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked) list.Add(node);
                Collect(node.Nodes, list);
            }
        }

        public override void OnDataFill(EventArgsBindDropDownControl e)
        {
            base.OnDataFill(e);
            ShowChecked();
        }

        protected override void OnDropDownHided(EventArgs e)
        {
            ShowChecked();
            base.OnDropDownHided(e);
        }

        void ShowChecked()
        {
            Text = string.Join(",", CheckedItems.Cast<TreeNode>().Select(n => n.Text));
        }
    }
}
