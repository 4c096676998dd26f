/*
 * Finds a material in the calling window's material list: the list shows the materials whose
 * name or type contains the typed text, and a double click (or Enter) on one hands its ID back
 * through action, which opens it in the calling window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_FindTexture : Form
    {
        private List<TextureModel> textures;
        /// <summary>
        /// 选中材质的ID
        /// </summary>
        public Action<string> action;

        public Frm_FindTexture(List<TextureModel> textures)
        {
            InitializeComponent();
            this.textures = textures;
            Find();
        }

        private void Find()
        {
            string key = txt_Find.Text.Trim();
            listBox1.BeginUpdate();
            listBox1.Items.Clear();
            foreach (var texture in textures.Where(t => (t.name ?? string.Empty).Contains(key) || (t.textureType ?? string.Empty).Contains(key)))
                listBox1.Items.Add(texture);
            listBox1.EndUpdate();
        }

        private void Choose()
        {
            var texture = listBox1.SelectedItem as TextureModel;
            if (texture != null && action != null) action(texture.ID);
        }

        private void txt_Find_TextChanged(object sender, EventArgs e)
        {
            Find();
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            Choose();
        }

        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) Choose();
        }

        private void listBox1_Format(object sender, ListControlConvertEventArgs e)
        {
            var texture = e.ListItem as TextureModel;
            e.Value = string.Format("{0}（{1}）", texture.name, texture.textureType);
        }
    }
}
