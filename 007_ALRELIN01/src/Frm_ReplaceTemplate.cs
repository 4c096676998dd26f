/*
 * Replaces the wiring template of the chosen rows of the power window: one line per row shows
 * its formula, a template list and the new formula. Choosing a template fills in the layer height
 * and the reserve (CH, TH, PH, DGYX, [YL]) as the power window does; the formula can also be
 * edited by hand. 确定 puts {template code, formula, wiring type} back into
 * rowlineandindexvalues under each row and returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_ReplaceTemplate : Form
    {
        private string height;
        private string predata;
        /// <summary>
        /// 行号 → {模板编号, 计算式, 线路类型}
        /// </summary>
        public Dictionary<int, object[]> rowlineandindexvalues;

        public Frm_ReplaceTemplate(string height, string predata, List<ElectricType> electmodes, Dictionary<int, object[]> rowlineandindexvalues)
        {
            InitializeComponent();
            this.height = height;
            this.predata = predata;
            this.rowlineandindexvalues = rowlineandindexvalues;
            foreach (var item in rowlineandindexvalues)
            {
                int linenum;
                if (item.Value[0] == null || !int.TryParse(item.Value[0].ToString(), out linenum)) linenum = -1;
                var uc = new UC_ReplaceTemplate(item.Key, linenum, item.Value[1] == null ? string.Empty : item.Value[1].ToString(), electmodes, ReplaceLayerHeightAndPreValue);
                uc.Dock = DockStyle.Top;
                panel1.Controls.Add(uc);
                uc.BringToFront();
            }
        }

        /// <summary>
        /// The power window's rule: CH is the layer height, TH follows the height band, PH is 1.5,
        /// DGYX 0.8 and [YL] the reserve; with no height or reserve the template gives nothing.
        /// </summary>
        private string ReplaceLayerHeightAndPreValue(string str)
        {
            double h;
            if (string.IsNullOrEmpty(predata) || predata == "0" || !double.TryParse(height, out h) || h == 0) return string.Empty;
            string th = h <= 3.5 ? "0.4" : h <= 4 ? "0.6" : h <= 5 ? "0.8" : h <= 6 ? "1.1" : h <= 7 ? "1.5" : "2";
            return str.Replace("CH", h.ToString()).Replace("TH", th).Replace("PH", "1.5").Replace("DGYX", "0.8").Replace("[YL]", predata);
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            foreach (Control control in panel1.Controls)
            {
                var uc = control as UC_ReplaceTemplate;
                if (uc != null) rowlineandindexvalues[uc.RowIndex] = uc.Value;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
