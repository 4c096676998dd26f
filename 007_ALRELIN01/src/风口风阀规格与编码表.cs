/*
 * Edits the diffuser and damper table (ValveTable, specifications and codes) of a quota edition,
 * kept in the Extension file 风口风阀规格与编码表13 or 18. The edition of the open file is shown
 * first; 保存 writes the table back and puts it into the edition's loaded code tables.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 风口风阀规格与编码表 : Form
    {
        private ValveTable valvetable;

        public 风口风阀规格与编码表()
        {
            InitializeComponent();
            string quotatype = "13";
            if (!string.IsNullOrEmpty(SqliteHelper.Instance.path))
            {
                var dictionaryModel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
                if (dictionaryModel != null)
                {
                    var value = StaticHelper.BinaryDeserialize(dictionaryModel.value);
                    if (value != null) quotatype = value.ToString();
                }
            }
            com_Quotatype.SelectedItem = quotatype;
        }

        private ExtensionEnum FileOf(string quotatype)
        {
            return quotatype == "18" ? ExtensionEnum.风口风阀规格与编码表18 : ExtensionEnum.风口风阀规格与编码表13;
        }

        private void com_Quotatype_SelectedIndexChanged(object sender, EventArgs e)
        {
            string quotatype = com_Quotatype.SelectedItem.ToString();
            valvetable = SerializableHelp.Read(StaticHelper.ExtensionFilePath(FileOf(quotatype))) as ValveTable;
            if (valvetable == null) valvetable = new ValveTable() { dt = new DataTable("风口风阀规格与编码表") };
            dataGridView1.DataSource = valvetable.dt;
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            Validate();
            string quotatype = com_Quotatype.SelectedItem.ToString();
            SerializableHelp.Write(StaticHelper.ExtensionFilePath(FileOf(quotatype)), valvetable);
            if (StaticHelper.CommunalTabledics != null && StaticHelper.CommunalTabledics.ContainsKey(quotatype))
                StaticHelper.CommunalTabledics[quotatype].valvetable = valvetable;
            NoticeBox.ShowBox("保存成功！");
        }
    }
}
