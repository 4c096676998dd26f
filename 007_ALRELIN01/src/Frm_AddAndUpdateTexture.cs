/*
 * Adds a material of the given type to a trade's material library. The typed name goes back to
 * the calling window through action_Add, which saves it and shows it in its tree. When the trade
 * already holds a material of that type and name, the user may instead jump to it, through
 * action_ToLocation (material ID, specification name).
 */
using System;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_AddAndUpdateTexture : Form
    {
        private string textureType;
        private string systemName;
        /// <summary>
        /// 新建材质
        /// </summary>
        public Action<TextureModel> action_Add;
        /// <summary>
        /// 定位到已有材质：材质ID，规格名称
        /// </summary>
        public Action<string, string> action_ToLocation;

        public Frm_AddAndUpdateTexture(string textureType, string systemName)
        {
            InitializeComponent();
            this.textureType = textureType;
            this.systemName = systemName;
            txt_Type.Text = textureType;
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            string name = txt_Name.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                NoticeBox.ShowBox("请输入材质名称！");
                return;
            }
            var exists = BllInstance.Texturebll.GetModel(systemName, textureType, name);
            if (exists != null)
            {
                if (NoticeBox.ShowBox(null, string.Format("材质“{0}”已存在，是否定位到该材质？", name), MessageBoxButtons.YesNo) == DialogResult.Yes && action_ToLocation != null)
                    action_ToLocation(exists.ID, null);
                DialogResult = DialogResult.Cancel;
                return;
            }
            if (action_Add != null) action_Add(new TextureModel() { name = name, textureType = textureType, systemName = systemName });
            DialogResult = DialogResult.OK;
        }
    }
}
