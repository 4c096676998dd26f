/*
 * Chooses a budget code by hand for a summary row. The grid shows the code table of the file's
 * quota type (StaticHelper.CommunalTabledics, column 编码 with its system, material and
 * specification) for one system type; the search box narrows it to rows whose code, material or
 * specification contains the typed text. ToLocation switches to another system type and selects
 * the row of a code; a double click (or 确定) hands the chosen code back through action.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_ChooseCode : Form
    {
        /// <summary>
        /// 选中的编码
        /// </summary>
        public Action<string> action;
        private string systemtype;
        private DataView view;

        public Frm_ChooseCode(string code, string systemtype)
        {
            InitializeComponent();
            string quotatype = "13";
            var dictionaryModel = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
            if (dictionaryModel != null)
            {
                var value = StaticHelper.BinaryDeserialize(dictionaryModel.value);
                if (value != null) quotatype = value.ToString();
            }
            view = new DataView(StaticHelper.CommunalTabledics[quotatype].Alltable);
            dataGridView1.DataSource = view;
            ToLocation(code, systemtype);
        }

        /// <summary>
        /// 定位到编码
        /// </summary>
        public void ToLocation(string code, string systemtype)
        {
            this.systemtype = systemtype;
            this.Text = string.Format("选择编码 - {0}", systemtype);
            txt_Find.Text = string.Empty;
            SetRowFilter();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (!string.IsNullOrEmpty(code) && row.Cells["编码"].Value != null && row.Cells["编码"].Value.ToString() == code)
                {
                    dataGridView1.CurrentCell = row.Cells["编码"];
                    break;
                }
            }
        }

        private void SetRowFilter()
        {
            string key = txt_Find.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
            string filter = string.Format("系统 = '{0}'", (systemtype ?? string.Empty).Replace("'", "''"));
            if (key.Length > 0)
                filter += string.Format(" and (编码 like '%{0}%' or 材质 like '%{0}%' or 规格 like '%{0}%')", key);
            view.RowFilter = filter;
        }

        private void Choose()
        {
            if (dataGridView1.CurrentRow == null) return;
            var code = dataGridView1.CurrentRow.Cells["编码"].Value;
            if (action != null && code != null) action(code.ToString());
        }

        private void txt_Find_TextChanged(object sender, EventArgs e)
        {
            SetRowFilter();
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) Choose();
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            Choose();
        }
    }
}
