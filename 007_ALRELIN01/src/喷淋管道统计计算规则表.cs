/*
 * Edits the sprinkler-pipe rule (CADLocation.WaterRule) of 水管识别: the height table (井深规则,
 * height to value), the three level tables (size to value), the size and selection changes, the
 * flange length (做法兰要求) and the selection level. 确定 saves the rule in the Extension folder,
 * where 水管识别 reads it, and hands it to the window through action.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class 喷淋管道统计计算规则表 : Form
    {
        /// <summary>
        /// 确定后的规则
        /// </summary>
        public Action<WaterRule> action;

        public 喷淋管道统计计算规则表(WaterRule rule)
        {
            InitializeComponent();
            if (rule == null) rule = new WaterRule();
            foreach (var item in rule.heights) dgv_heights.Rows.Add(item.Key, item.Value);
            foreach (var item in rule.firstlevel) dgv_firstlevel.Rows.Add(item.Key, item.Value);
            foreach (var item in rule.secondlevel) dgv_secondlevel.Rows.Add(item.Key, item.Value);
            foreach (var item in rule.thirdlevel) dgv_thirdlevel.Rows.Add(item.Key, item.Value);
            txt_sizechange.Text = rule.sizechange.ToString();
            txt_lengthchange.Text = rule.lengthchange.ToString();
            txt_selectchange.Text = rule.selectchange.ToString();
            txt_selectLevel.Text = rule.selectLevel.ToString();
        }

        /// <summary>
        /// Reads a two-column grid into a dictionary; rows with an empty key are skipped.
        /// </summary>
        private Dictionary<TKey, double> ReadGrid<TKey>(DataGridView dgv)
        {
            var dic = new Dictionary<TKey, double>();
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow || row.Cells[0].Value == null || string.IsNullOrEmpty(row.Cells[0].Value.ToString().Trim())) continue;
                var key = (TKey)Convert.ChangeType(row.Cells[0].Value.ToString().Trim(), typeof(TKey));
                dic[key] = Convert.ToDouble(row.Cells[1].Value == null ? "0" : row.Cells[1].Value.ToString().Trim());
            }
            return dic;
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            WaterRule rule;
            try
            {
                rule = new WaterRule(ReadGrid<double>(dgv_heights), ReadGrid<int>(dgv_firstlevel), ReadGrid<int>(dgv_secondlevel), ReadGrid<int>(dgv_thirdlevel),
                    int.Parse(txt_sizechange.Text.Trim()), double.Parse(txt_lengthchange.Text.Trim()), int.Parse(txt_selectchange.Text.Trim()), int.Parse(txt_selectLevel.Text.Trim()));
            }
            catch (FormatException)
            {
                NoticeBox.ShowBox("规则中有非数字的值！");
                return;
            }
            SerializableHelp.Write(StaticHelper.ExtensionFilePath(ExtensionEnum.WaterRule), rule);
            if (action != null) action(rule);
            Close();
        }
    }
}
