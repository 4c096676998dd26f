/*
 * Reorders the distribution boxes of a power system. The boxes are listed in the order of the
 * system-diagram sections (dictionary 强电/系统图分部) that the box tree of the power window is
 * built from; 上移/下移 move the selected box within its section. 确定 writes the new order back into
 * the sections, renumbers the boxes' projects in that order and returns OK, so the window
 * rebuilds its tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_OrderPowerDistributionBox : Form
    {
        private SystemModel system;
        private DictionaryModel dictionary;
        private Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>> powerpanel;

        public Frm_OrderPowerDistributionBox(SystemModel system)
        {
            InitializeComponent();
            this.system = system;
            this.Text = string.Format("调整配电箱顺序 - {0}", system.name);
            dictionary = BllInstance.Dictionarybll.GetModel("强电", "系统图分部");
            if (dictionary != null)
                powerpanel = StaticHelper.BinaryDeserialize(dictionary.value) as Dictionary<string, Dictionary<string, List<ElectricalBasicModel>>>;
            if (powerpanel == null || !powerpanel.ContainsKey(system.ID)) return;
            foreach (var section in powerpanel[system.ID])
                foreach (var box in section.Value)
                    listView1.Items.Add(new ListViewItem(new[] { section.Key, box.name }) { Tag = box });
        }

        private void Move(int step)
        {
            if (listView1.SelectedIndices.Count == 0) return;
            int index = listView1.SelectedIndices[0];
            int target = index + step;
            if (target < 0 || target >= listView1.Items.Count) return;
            var item = listView1.Items[index];
            // Boxes keep their section: a box moves only past boxes of the same section.
            if (listView1.Items[target].Text != item.Text) return;
            listView1.Items.RemoveAt(index);
            listView1.Items.Insert(target, item);
            item.Selected = true;
            item.EnsureVisible();
        }

        private void bt_Up_Click(object sender, EventArgs e)
        {
            Move(-1);
        }

        private void bt_Down_Click(object sender, EventArgs e)
        {
            Move(1);
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            if (powerpanel == null || !powerpanel.ContainsKey(system.ID)) { DialogResult = DialogResult.Cancel; return; }
            var sections = powerpanel[system.ID];
            foreach (var key in sections.Keys.ToList())
                sections[key] = listView1.Items.Cast<ListViewItem>().Where(item => item.Text == key).Select(item => item.Tag as ElectricalBasicModel).ToList();
            dictionary.value = StaticHelper.BinarySerialize(powerpanel);
            BllInstance.Dictionarybll.Save(dictionary);
            BllInstance.Projectbll.ResetOrderID(listView1.Items.Cast<ListViewItem>().Select(item => (item.Tag as ElectricalBasicModel).ID).ToArray());
            DialogResult = DialogResult.OK;
        }
    }
}
