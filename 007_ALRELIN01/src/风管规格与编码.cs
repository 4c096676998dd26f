/*
 * Edits the duct table of the open file (StaticHelper.WindTabledics, read on open from the
 * setting 风管规格周长壁厚设置 or the bundled 通风排烟.elt): the detail table of sizes, perimeters
 * and wall thicknesses, the standard width table and each width series, one tab each. 保存 stores
 * the table as the file's setting 风管规格周长壁厚设置, which is read first the next time the file
 * is opened.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 风管规格与编码 : Form
    {
        private WindTable windtable;

        public 风管规格与编码()
        {
            InitializeComponent();
            StaticHelper.WindTabledics.TryGetValue(SqliteHelper.Instance.path, out windtable);
            if (windtable == null)
            {
                bt_Save.Enabled = false;
                return;
            }
            AddPage("明细数据表", windtable.dt_BasicWidth);
            AddPage("标准管宽一览表", windtable.dt_Code);
            if (windtable.dt_SystemWidths != null)
                for (int i = 0; i < windtable.dt_SystemWidths.Count; i++)
                    AddPage(string.Format("管宽系列{0}", i + 1), windtable.dt_SystemWidths[i].dt_Width);
        }

        private void AddPage(string title, DataTable table)
        {
            if (table == null) return;
            var page = new TabPage(title);
            page.Controls.Add(new DataGridView() { Dock = DockStyle.Fill, DataSource = table });
            tabControl1.TabPages.Add(page);
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            Validate();
            BllInstance.Settingbll.Save("风管规格周长壁厚设置", windtable);
            NoticeBox.ShowBox("保存成功！");
        }
    }
}
