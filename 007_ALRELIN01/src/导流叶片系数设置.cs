/*
 * Edits the guide-vane table (GuideVaneTable: vane count and duct area by size) of the open
 * file's quota edition, kept in the Extension file 导流叶片设置13 or 18 and used when the summary
 * works out the guide vanes of ducts. 保存 writes the table back and puts it into the edition's
 * loaded code tables.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 导流叶片系数设置 : Form
    {
        private GuideVaneTable guidevanetable;
        private string quotatype = "13";

        public 导流叶片系数设置()
        {
            InitializeComponent();
            var dictionaryModel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionaryModel != null)
            {
                var value = StaticHelper.BinaryDeserialize(dictionaryModel.value);
                if (value != null) quotatype = value.ToString();
            }
            this.Text = string.Format("导流叶片系数设置 - {0}定额", quotatype);
            guidevanetable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(FileOf())) as GuideVaneTable;
            if (guidevanetable == null) guidevanetable = new GuideVaneTable() { dt_Count = new DataTable("导流片数表"), dt_Aera = new DataTable("风管面积数表") };
            dgv_Count.DataSource = guidevanetable.dt_Count;
            dgv_Aera.DataSource = guidevanetable.dt_Aera;
        }

        private ExtensionEnum FileOf()
        {
            return quotatype == "18" ? ExtensionEnum.导流叶片设置18 : ExtensionEnum.导流叶片设置13;
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            Validate();
            SerializableHelp.Write(StaticHelper.ExtensionFilePath(FileOf()), guidevanetable);
            if (StaticHelper.CommunalTabledics != null && StaticHelper.CommunalTabledics.ContainsKey(quotatype))
                StaticHelper.CommunalTabledics[quotatype].guidevanetable = guidevanetable;
            NoticeBox.ShowBox("保存成功！");
        }
    }
}
