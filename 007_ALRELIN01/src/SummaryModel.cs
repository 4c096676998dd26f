/*
 * Holds one row of a bill-of-quantities summary as text fields, plus lists of related ids,
 * formulas, merged names and other summary results that grow through the Add methods. AddCalc
 * re-evaluates the whole formula list with Calculator.GetCalc into engineeringquantity.
 * AddSystemid and AddDataSourceID keep comma-joined copies of their de-duplicated lists.
 * CalcReconciliations compares this row's quantity with the other list's quantity, fills the
 * difference fields and returns a background colour, while ClearReconciliations blanks those
 * fields. SetShowmsg builds a ';'-separated message only for rows whose datatype is "SystemModel";
 * GetBigShowMsg turns it into lines, and ToString summarises the row.
 */
using Calculator;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ALRELIN._0._1
{
    /// <summary>
    /// Quantities and percentages are kept as text, so every numeric step goes through
    /// Calculator.GetCalc or double.Parse. The constructor creates the lists that the Add methods
    /// fill.
    /// </summary>
    public class SummaryModel
    {
        private string _ID = null;
        private string _originalorderid = null;
        private string _orderid = null;
        private string _originalname = null;
        private string _engineeringquantity = null;
        /// <summary>
        /// Starts true, so a row that never went through AddCalc reports a successful calculation.
        /// </summary>
        private bool _engineeringquantity_flag = true;
        private string _code = null;
        private string _summaryname = null;
        private string _summaryquantity = null;
        private string _price = null;
        /// <summary>
        /// 小表工程量
        /// </summary>
        private string _reconciliationsquantity = null;
        /// <summary>
        /// 小表原始序号
        /// </summary>
        private string _reconciliationotherorderid = null;
        /// <summary>
        /// 小表名称
        /// </summary>
        private string _reconciliationothername = null;
        /// <summary>
        /// 小表工程量
        /// </summary>
        private string _reconciliationothersquantity = null;
        /// <summary>
        /// 差异量
        /// </summary>
        private string _differencesquantity = null;
        /// <summary>
        /// 差异量百分比
        /// </summary>
        private string _differencesquantitypercentage = null;
        /// <summary>
        /// 认定量
        /// </summary>
        private string _confirmationsquantity = null;
        /// <summary>
        /// 工作汇总名称
        /// </summary>
        private string _notsummaryname = null;
        /// <summary>
        /// 工作汇总工程量
        /// </summary>
        private string _notsummaryquantity = null;
        /// <summary>
        /// 分部名称1
        /// </summary>
        private string _subsectionname1 = null;
        /// <summary>
        /// 分部名称-工程量1
        /// </summary>
        private string _subsectionquantity1 = null;
        /// <summary>
        /// 分部名称2
        /// </summary>
        private string _subsectionname2 = null;
        /// <summary>
        /// 分部名称-工程量2
        /// </summary>
        private string _subsectionquantity2 = null;
        /// <summary>
        /// 分部名称3
        /// </summary>
        private string _subsectionname3 = null;
        /// <summary>
        /// 分部名称-工程量3
        /// </summary>
        private string _subsectionquantity3 = null;
        /// <summary>
        /// 备注
        /// </summary>
        private string _remark = null;
        /// <summary>
        /// 显示信息
        /// </summary>
        private string _showmsg = null;
        /// <summary>
        /// 工作汇总关联项目主键
        /// </summary>
        private string _systemids = null;
        /// <summary>
        /// 标记
        /// </summary>
        private Sign? _sign = null;

        /// <summary>
        /// 大系统类型 工作汇总 非工作汇总
        /// </summary>
        private string _systemtype = null;
        /// <summary>
        /// 数据类型 SystemModel SystemNotModel SystemIntegrationModel
        /// </summary>
        private string _datatype = null;
        /// <summary>
        /// 数据来源项目主键
        /// </summary>
        private string _datasourceids = null;
        /// <summary>
        /// //工作汇总关联项目主键
        /// </summary>
        private List<string> _systemidlist = null;
        /// <summary>
        /// //计算公式
        /// </summary>
        private List<string> _calclist = null;
        /// <summary>
        /// //数据来源项目主键
        /// </summary>
        private List<string> _datasourceidlist = null;

        /// <summary>
        /// 合并项目名称
        /// </summary>
        private List<string> _joinnamelist = null;
        /// <summary>
        /// 数据来源
        /// </summary>
        private List<string> _reconciliationothersquantitylist = null;
        /// <summary>
        /// 其他汇总内容
        /// </summary>
        private List<SumResultModel> _sumresultlist = null;


        /// <summary>
        /// Row key. It is stored only and never read inside this class.
        /// </summary>
        public string ID { get { return _ID; } set { _ID = value; } }
        /// <summary>
        /// 原始序号
        /// </summary>
        public string originalorderid { get { return _originalorderid; } set { _originalorderid = value; } }
        /// <summary>
        /// 汇总表序号
        /// </summary>
        public string orderid { get { return _orderid; } set { _orderid = value; } }
        /// <summary>
        /// 原始名称
        /// </summary>
        public string originalname { get { return _originalname; } set { _originalname = value; } }
        /// <summary>
        /// 原始工程量
        /// </summary>
        public string engineeringquantity { get { return _engineeringquantity; } set { _engineeringquantity = value; } }
        /// <summary>
        /// 1:计算成功 0:计算失败
        /// </summary>
        public bool engineeringquantity_flag { set { _engineeringquantity_flag = value; } get { return _engineeringquantity_flag; } }
        /// <summary>
        /// 编码
        /// </summary>
        public string code { get { return _code; } set { _code = value; } }
        /// <summary>
        /// 汇总名称
        /// </summary>
        public string summaryname { get { return _summaryname; } set { _summaryname = value; } }
        /// <summary>
        /// 汇总工程量
        /// </summary>
        public string summaryquantity { get { return _summaryquantity; } set { _summaryquantity = value; } }
        /// <summary>
        /// 单价
        /// </summary>
        public string price { get { return _price; } set { _price = value; } }
        /// <summary>
        /// 对账工程量
        /// </summary>
        public string reconciliationsquantity { get { return _reconciliationsquantity; } set { _reconciliationsquantity = value; } }
        /// <summary>
        /// Cleared both by ClearReconciliations and by the empty-input branch of
        /// CalcReconciliations.
        /// </summary>
        public string reconciliationotherorderid { get { return _reconciliationotherorderid; } set { _reconciliationotherorderid = value; } }
        /// <summary>
        /// 对账名称
        /// </summary>
        public string reconciliationothername { get { return _reconciliationothername; } set { _reconciliationothername = value; } }
        /// <summary>
        /// 对账工程量
        /// </summary>
        public string reconciliationothersquantity { get { return _reconciliationothersquantity; } set { _reconciliationothersquantity = value; } }
        /// <summary>
        /// 差异工程量
        /// </summary>
        public string differencesquantity { get { return _differencesquantity; } set { _differencesquantity = value; } }
        /// <summary>
        /// 差异量百分比
        /// </summary>
        public string differencesquantitypercentage { set { _differencesquantitypercentage = value; } get { return _differencesquantitypercentage; } }
        /// <summary>
        /// 确认工程量
        /// </summary>
        public string confirmationsquantity { get { return _confirmationsquantity; } set { _confirmationsquantity = value; } }
        /// <summary>
        /// 工作汇总名称
        /// </summary>
        public string notsummaryname { get { return _notsummaryname; } set { _notsummaryname = value; } }
        /// <summary>
        /// 工作汇总工程量
        /// </summary>
        public string notsummaryquantity { get { return _notsummaryquantity; } set { _notsummaryquantity = value; } }
        public string subsectionname1 { get { return _subsectionname1; } set { _subsectionname1 = value; } }
        public string subsectionquantity1 { get { return _subsectionquantity1; } set { _subsectionquantity1 = value; } }
        public string subsectionname2 { get { return _subsectionname2; } set { _subsectionname2 = value; } }
        public string subsectionquantity2 { get { return _subsectionquantity2; } set { _subsectionquantity2 = value; } }
        /// <summary>
        /// 铁路其他汇总1名称
        /// </summary>
        public string subsectionname3 { get { return _subsectionname3; } set { _subsectionname3 = value; } }
        /// <summary>
        /// 铁路其他汇总1工程量
        /// </summary>
        public string subsectionquantity3 { get { return _subsectionquantity3; } set { _subsectionquantity3 = value; } }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get { return _remark; } set { _remark = value; } }
        /// <summary>
        /// Built by SetShowmsg as entries joined with ';'. GetBigShowMsg splits it again at every
        /// ';', so a ';' inside a name also breaks the line there.
        /// </summary>
        public string showmsg { get { return _showmsg; } set { _showmsg = value; } }
        /// <summary>
        /// 工作汇总关联项目主键
        /// </summary>
        public string systemids { get { return _systemids; } set { _systemids = value; } }
        /// <summary>
        /// Compared with default(Sign) in SetShowmsg; its text is split at '|' there and has '|'
        /// replaced by ',' in ToString.
        /// </summary>
        public Sign? sign { get { return _sign; } set { _sign = value; } }
        /// <summary>
        /// 大系统类型 工作汇总 非工作汇总
        /// </summary>
        public string systemtype { get { return _systemtype; } set { _systemtype = value; } }
        /// <summary>
        /// 数据类型 SystemModel SystemNotModel SystemIntegrationModel
        /// </summary>
        public string datatype { get { return _datatype; } set { _datatype = value; } }
        /// <summary>
        /// 数据来源项目主键
        /// </summary>
        public string datasourceids { get { return _datasourceids; } set { _datasourceids = value; } }

        /// <summary>
        /// 工作汇总关联项目主键
        /// </summary>
        public List<string> systemidlist { get { return _systemidlist; } set { _systemidlist = value; } }
        /// <summary>
        /// 计算公式
        /// </summary>
        public List<string> calclist { set { _calclist = value; } get { return _calclist; } }
        /// <summary>
        /// 数据来源项目主键
        /// </summary>
        public List<string> datasourceidlist { get { return _datasourceidlist; } set { _datasourceidlist = value; } }
        /// <summary>
        /// Filled by AddJoinName only when datatype is not "SystemModel", and SetShowmsg also adds
        /// originalname to it.
        /// </summary>
        public List<string> joinnamelist { get { return _joinnamelist; } set { _joinnamelist = value; } }
        public List<string> reconciliationothersquantitylist { set { _reconciliationothersquantitylist = value; } }

        /// <summary>
        /// 其他汇总内容
        /// </summary>
        public List<SumResultModel> sumresultlist { get { return this._sumresultlist; } set { this._sumresultlist = value; } }

        /// <summary>
        /// 材质ID（不在表格中显示）
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string textureid { get; set; }

        public SummaryModel()
        {
            this.systemidlist = new List<string>();
            this.calclist = new List<string>();
            this.datasourceidlist = new List<string>();
            this.joinnamelist = new List<string>();
            this.reconciliationothersquantitylist = new List<string>();
            this.sumresultlist = new List<SumResultModel>();
        }

        /// <summary>
        /// 添加小表工程量；小表工程量为全部公式用“+”连接
        /// </summary>
        public void AddBCalc(params string[] calcs)
        {
            if (calcs != null)
            {
                foreach (var calc in calcs)
                {
                    if (!string.IsNullOrEmpty(calc)) this._reconciliationothersquantitylist.Add(calc);
                }
                this.reconciliationothersquantity = this._reconciliationothersquantitylist.Count == 0 ? null : string.Join("+", this._reconciliationothersquantitylist);
            }
        }

        /// <summary>
        /// 设置标记
        /// </summary>
        public void SetMark(Sign? sign)
        {
            this.sign = sign;
        }

        /// <summary>
        /// 修改汇总名称并重组显示信息
        /// </summary>
        public void UpdateName(string name)
        {
            this.summaryname = name;
            this.SetShowmsg();
        }

        /// <summary>
        /// 认定量与工程量不同时返回认定量单元格的颜色（橙色），否则为 null
        /// </summary>
        public Color? IsReconciliationConfirmations()
        {
            if (string.IsNullOrEmpty(this.confirmationsquantity)) return null;
            bool flag = false;
            string quantity = Calculator.Calculator.GetCalc(this.reconciliationsquantity, ref flag);
            if (flag == false) quantity = "0";
            string confirmations = Calculator.Calculator.GetCalc(this.confirmationsquantity, ref flag);
            if (flag && confirmations == quantity) return null;
            return Color.Orange;
        }


        /// <summary>
        /// 添加大系统关联的小系统关联主键
        /// </summary>
        public void AddSystemid(params string[] ids)
        {
            // A null array changes nothing, and systemids is not rebuilt.
            if (ids != null)
            {
                foreach (var item in ids)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Each argument may hold several comma-separated ids. Parts are not
                        // trimmed, so "a, b" gives "a" and " b", and ",," gives an empty id.
                        var parts = item.Split(',');
                        for (int i = 0; i < parts.Length; i++)
                        {
                            var part = parts[i];
                            // De-duplication is exact string matching. With list ["1"] and
                            // arguments "1,2" and "3", the list becomes ["1","2","3"].
                            if (!this.systemidlist.Contains(part))
                            {
                                this.systemidlist.Add(part);
                            }
                        }
                    }
                }
                // Rebuilt from the whole list on every non-null call, so systemids always mirrors
                // systemidlist, e.g. "1,2,3".
                this.systemids = string.Join(",", this.systemidlist);
            }
        }

        /// <summary>
        /// 添加计算公式
        /// </summary>
        public void AddCalc(params string[] calcs)
        {
            if (calcs != null)
            {
                foreach (var calc in calcs)
                {
                    // Unlike the id lists, formulas are not de-duplicated, so adding the same
                    // formula twice counts it twice in the sum.
                    if (!string.IsNullOrEmpty(calc)) this.calclist.Add(calc);
                }
                bool flag = false;
                // The whole list is re-evaluated each time as one sum. ["2*3","4"] is passed to
                // GetCalc as "2*3+4", and the returned text replaces engineeringquantity.
                this.engineeringquantity = Calculator.Calculator.GetCalc(string.Join("+", this.calclist), ref flag);
                // Copies the flag GetCalc set through ref, so it describes the latest evaluation
                // of the entire list.
                this.engineeringquantity_flag = flag;
            }
        }
        /// <summary>
        /// Adds each non-empty id that is not already present and rebuilds datasourceids. Unlike
        /// AddSystemid, an argument is not split at commas, so "1,2" is stored as one id.
        /// </summary>
        public void AddDataSourceID(params string[] ids)
        {
            if (ids != null)
            {
                foreach (var id in ids)
                {
                    if (!string.IsNullOrEmpty(id))
                    {
                        if (!this.datasourceidlist.Contains(id)) this.datasourceidlist.Add(id);
                    }
                }
                this.datasourceids = string.Join(",", this.datasourceidlist);
            }
        }
        /// <summary>
        /// 添加合并项目名称
        /// </summary>
        /// <param name="names">被合并项目名称</param>
        public void AddJoinName(params string[] names)
        {
            // The single flag variable is reused for each test in turn. A null array returns
            // before SetShowmsg runs.
            bool flag = names == null;
            if (!flag)
            {
                // For "SystemModel" rows the names are not stored, but the message is still
                // rebuilt below.
                flag = this.datatype == "SystemModel";
                if (!flag)
                {
                    foreach (var name in names)
                    {
                        flag = !string.IsNullOrEmpty(name);
                        if (flag)
                        {
                            flag = !this.joinnamelist.Contains(name);
                            // Empty names and names already in the list are skipped.
                            if (flag) this.joinnamelist.Add(name);
                        }
                    }
                }
                // For rows other than "SystemModel", SetShowmsg sets showmsg to null, so the names
                // stored above never appear in showmsg.
                this.SetShowmsg();
            }
        }
        public void AddSumResultModel(params SumResultModel[] models)
        {
            if (models != null)
            {
                foreach (var item in models)
                {
                    // Duplicates are detected through List.Contains, so they depend on how
                    // SumResultModel defines equality. A null array is ignored.
                    if (!this.sumresultlist.Contains(item))
                    {
                        this.sumresultlist.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Leaves both quantities (reconciliationsquantity and reconciliationothersquantity) in
        /// place. Only the other list's identity and the computed results are blanked, so
        /// CalcReconciliations can run again on the same inputs.
        /// </summary>
        public void ClearReconciliations()
        {
            this.reconciliationotherorderid = null;
            this.reconciliationothername = null;
            this.reconciliationothersquantity = null;
            this.differencesquantity = null;
            this.differencesquantitypercentage = null;
            this.confirmationsquantity = null;
        }
        /// <summary>
        /// 计算后修改背景颜色
        /// </summary>
        /// <returns>白色：清理计算 蓝色：工程量大于 黄色：工程量小于 绿色：相等</returns>
        public Color CalcReconciliations()
        {
            // No other quantity means no comparison. This branch also clears this row's
            // reconciliationsquantity, which ClearReconciliations keeps.
            if (this.reconciliationothersquantity == null || string.IsNullOrEmpty(this.reconciliationothersquantity.Trim()))
            {
                this.reconciliationotherorderid = null;
                this.reconciliationothername = null;
                this.reconciliationsquantity = null;
                this.differencesquantity = null;
                this.differencesquantitypercentage = null;
                this.confirmationsquantity = null;
                return Color.White;
            }
            bool flag = false;
            // A formula that GetCalc reports as failed counts as "0", so an unparsable side is
            // compared as zero rather than stopping the comparison.
            string quantity = Calculator.Calculator.GetCalc(this.reconciliationsquantity, ref flag);
            if (flag == false) quantity = "0";
            string otherquantity = Calculator.Calculator.GetCalc(this.reconciliationothersquantity, ref flag);
            if (flag == false) otherquantity = "0";
            // When no name came from the other list, the summary name is shown in its place.
            this.reconciliationothername = !string.IsNullOrEmpty(this.reconciliationothername) ? this.reconciliationothername : this.summaryname;
            //对账结果
            if (quantity == otherquantity)
            {
                this.differencesquantity = null;
                this.differencesquantitypercentage = null;
                // confirmationsquantity is set only here. The unequal path leaves whatever value
                // it had before.
                this.confirmationsquantity = quantity;
                //绿色：相等
                return Color.FromArgb(173, 255, 47);
            }
            // double.Parse uses the current culture and throws FormatException if the calculator
            // text is not a number.
            var value = double.Parse(quantity);
            var othervalue = double.Parse(otherquantity);
            var difference = value - othervalue;
            // With value 120 and othervalue 100 this is "20.00"; with 80 and 100 it is "-20.00".
            this.differencesquantity = difference.ToString("0.00");//差异量
            if (othervalue != 0 && value != 0)
            {
                // The percentage is taken relative to this row's own value. 120 against 100 gives
                // 20/120*100, shown as "16.67%", and 80 against 100 gives -20/80*100, shown as
                // "-25.00%".
                difference = (value - othervalue) / value * 100;
                this.differencesquantitypercentage = $"{difference.ToString("0.00")}%";//差异量百分比
            }
            else
            {
                // When either quantity is zero, only the absolute difference is shown.
                this.differencesquantitypercentage = null;//差异量百分比
            }
            //工程量大于
            return (value > othervalue) ? Color.FromArgb(136, 125, 236) : Color.FromArgb(255, 255, 0);
        }

        /// <summary>
        /// //合并项目显示组装
        /// //误差比较显示组装
        /// </summary>
        public void SetShowmsg()
        {
            // Only "SystemModel" rows get a message. Every other row type has showmsg cleared.
            if (this.datatype == "SystemModel")
            {
                List<string> msg = new List<string>();
                bool flag = this.joinnamelist.Count > 0;
                if (flag)
                {
                    var contains = this.joinnamelist.Contains(this.originalname);
                    // This changes joinnamelist itself: the row's own name is added once, so the
                    // sorted merged-name list always includes it.
                    if (!contains) this.joinnamelist.Add(originalname);
                    msg.Add("合并名称：" + string.Join(",", this.joinnamelist.OrderBy(name => name)));

                    msg.Add("合并后名称：" + this.originalname);
                }
                // A rename is reported only when summaryname is set and differs, e.g. "A" renamed
                // to "B" gives "修改名称：A -> B".
                flag = !string.IsNullOrEmpty(this.summaryname) && this.originalname != this.summaryname;
                if (flag)
                {
                    msg.Add(string.Format("修改名称：{0} -> {1}", this.originalname, this.summaryname));
                }
                // sign is nullable, so a null sign also counts as different from default(Sign).
                // Its ToString is then empty, which adds one empty entry.
                flag = this.sign != default(Sign);
                if (flag)
                {
                    msg.AddRange(this.sign.ToString().Split('|'));
                }
                // With nothing to report, showmsg is cleared.
                flag = msg.Count != 0;
                if (flag)
                {
                    this.showmsg = string.Join(";", msg);
                }
                else
                {
                    this.showmsg = null;
                }
            }
            else
            {
                this.showmsg = null;
            }
        }
        /// <summary>
        /// 展示信息转换
        /// </summary>
        public string GetBigShowMsg()
        {
            var flag = string.IsNullOrEmpty(this.showmsg);
            if (!flag)
            {
                // Each ';'-separated entry built by SetShowmsg becomes its own line, separated by
                // CRLF. An empty or null message returns null.
                return string.Join("\r\n", this.showmsg.Split(';'));
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 转文本
        /// </summary>
        public override string ToString()
        {
            // "SystemModel" rows show only their original name. Other rows list code, order
            // numbers, names, quantity, sign and message joined by '■'.
            var flag = this.datatype == "SystemModel";
            if (flag)
            {
                var text = string.Format("大系统：【{0}】", this.originalname);
                return text;
            }
            else
            {
                flag = !string.IsNullOrEmpty(this.originalname);
                if (flag)
                {
                    var items = new List<string>();
                    items.Add(string.Format("编码:【{0}】", this.code));
                    items.Add(string.Format("原始序号:【{0}】", this.originalorderid));
                    items.Add(string.Format("汇总序号:【{0}】", this.orderid));
                    items.Add(string.Format("汇总名称:【{0}】", this.summaryname));
                    items.Add(string.Format("原始名称:【{0}】", this.originalname));
                    items.Add(string.Format("原始工程量:【{0}】", this.engineeringquantity));
                    // The sign's '|' separators become ',' here, because SetShowmsg treats '|' as
                    // its entry separator.
                    items.Add(string.Format("标记:【{0}】", this.sign.ToString().Replace('|', ',')));
                    items.Add(string.Format("显示信息:【{0}】", this.showmsg));
                    var text = string.Join("■", items);
                    return text;
                }
                else
                {
                    // A non-system row with no original name is shown as an empty-row placeholder.
                    var text = "【空行】";
                    return text;
                }
            }
        }

    }
}
