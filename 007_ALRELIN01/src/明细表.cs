/*
 * The data source of a summary row (查询数据源): the records its quantity was summed from (the
 * source IDs), each with its formula and worked-out quantity, and the total. A double click goes
 * to the record or lamp row in the formula table ("SumToLocation"). 替换计算式 opens the
 * detail-table formula replacement for these records, with their positions (water-style trades)
 * or formula remarks (power and low voltage) as keywords, and shows the records again when it has
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class 明细表 : Form
    {
        private readonly IMessenger messenger = ServiceLocator.Default.GetService<IMessenger>();
        private string systemtype;
        private List<string> datasourceidlist;
        private List<SumResultModel> sumresultlist;
        private List<string> keywords = new List<string>();

        public 明细表(string systemtype, string summaryname, List<string> datasourceidlist, List<SumResultModel> sumresultlist)
        {
            InitializeComponent();
            this.systemtype = systemtype == "点位" ? "弱电智能化" : systemtype;
            this.datasourceidlist = datasourceidlist ?? new List<string>();
            this.sumresultlist = sumresultlist ?? new List<SumResultModel>();
            this.Text = string.Format("明细表 - {0}", summaryname);
            LoadData();
        }

        /// <summary>
        /// Shows the source records of the row; power, low voltage and trades without records by
        /// ID show the sum results.
        /// </summary>
        private void LoadData()
        {
            var dt = new DataTable();
            foreach (var column in "ID,SystemID,系统,项目,名称,部位,计算式,工程量".Split(',')) dt.Columns.Add(column);
            var ids = datasourceidlist.ToArray();
            List<ElectricalModel> records = new List<ElectricalModel>();
            switch (systemtype)
            {
                case "给排水":
                case "通风排烟":
                case "桥架":
                case "外墙保温":
                    // Each formula as the summary counts it (times the project's multiple, deductions
                    // negative), so the total is the summary row's.
                    foreach (var model in BllInstance.Waterbll.GetSetByIDs(ids))
                        dt.Rows.Add(model.ID, model.SystemID, model.SystemName, model.ProjectName, string.Format("{0} {1}", model.TextureName, model.SpecificationsName), model.name, DefineForm.WaterSumCalc(model));
                    keywords = dt.AsEnumerable().Select(row => row["部位"].ToString()).Where(value => !string.IsNullOrEmpty(value)).Distinct().ToList();
                    break;
                case "电气":
                case "弱电智能化":
                    // The row's own terms as the summary counted them (a conduit's 走配管部分 only, a box
                    // by its project), each with its coefficient and scale and its record's loop or its
                    // box's name, so the total is the summary row's. Records summed without terms
                    // (low-voltage points) are listed as they stand.
                    records = systemtype == "电气" ? BllInstance.Electricalbll.GetSetByDatasourceids(ids) : BllInstance.Weakcurrentbll.GetSetByDatasourceids(ids).Cast<ElectricalModel>().ToList();
                    foreach (var result in sumresultlist)
                        foreach (var item in result.Results)
                            dt.Rows.Add(item.DataIDs[0], result.SystemID, null, records.FirstOrDefault(model => model.ID == item.DataIDs[0])?.loop ?? BllInstance.Projectbll.GetModelByID(item.DataIDs[0])?.name, result.Name, null, string.Format("({0})*{1}*{2}", item.Calc, item.Coefficient, item.Scale));
                    foreach (var model in records.Where(model => !sumresultlist.Any(result => result.Results.Any(item => item.DataIDs.Contains(model.ID)))))
                        dt.Rows.Add(model.ID, model.SystemID, null, model.loop, model.ExtName, null, model.ExtCalc);
                    break;
                default:
                    foreach (var result in sumresultlist)
                        foreach (var item in result.Results ?? new List<SumResultBaseModel>())
                            dt.Rows.Add(item.DataIDs[0], result.SystemID, null, result.Code, result.Name, null, item.Calc);
                    break;
            }
            if (systemtype == "电气" || systemtype == "弱电智能化")
                keywords = dt.AsEnumerable().SelectMany(row => Regex.Matches(row["计算式"].ToString(), @"\[([^\[\]]+)\]").Cast<Match>().Select(match => match.Groups[1].Value)).Distinct().ToList();
            double total = 0;
            bool ok = false;
            foreach (DataRow row in dt.Rows)
            {
                string value = Calculator.Calculator.GetCalc(row["计算式"].ToString(), ref ok);
                double number;
                row["工程量"] = ok ? value : string.Empty;
                if (ok && double.TryParse(value, out number)) total += number;
            }
            dataGridView1.DataSource = dt;
            toolStripStatusLabel1.Text = string.Format("共{0}条，合计：{1}", dt.Rows.Count, total);
            // The replacement lists water-style records by their positions, and power and low-voltage records (not boxes) by their formulas' remarks.
            bt_Replace.Enabled = keywords.Count > 0 && (new[] { "给排水", "桥架", "外墙保温" }.Contains(systemtype) || records.Count > 0);
        }

        private void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dataGridView1.Columns["ID"].Visible = false;
            dataGridView1.Columns["SystemID"].Visible = false;
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var row = dataGridView1.Rows[e.RowIndex];
            if (row.Cells["ID"].Value == null || row.Cells["ID"].Value == DBNull.Value) return;
            string id = row.Cells["ID"].Value.ToString();
            // A lamp's term goes with the type "点位" in place of its system, whose type would pick
            // the records' case: the lamps' case finds the lamp's system and row itself.
            messenger.Send(new Message<List<string>>(new List<string>() { BllInstance.Lampsbll.GetSystemIDs(new[] { id }).Count > 0 ? "点位" : row.Cells["SystemID"].Value.ToString(), id }), "SumToLocation");
        }

        private void bt_Replace_Click(object sender, EventArgs e)
        {
            var frm = new Frm_DetailedTableReplacementCalculationFormula(systemtype, datasourceidlist, keywords);
            if (frm.ShowDialog() == DialogResult.OK) LoadData();
        }
    }
}
