/*
 * Collects cable-length terms into a '+'-joined formula and derives the slack quantity by
 * multiplying that formula by the slack percentage. Each SetValue call appends one term, stores
 * its last argument as systemid and runs Refresh, which puts 电缆松弛度 into percent form before
 * multiplying.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    class RuleModel电缆松弛度 : RuleModel
    {
        bool _勾选;
        string _名称;
        string _计算式;
        string _电缆松弛度;
        string _工程量;
        string _type;
        string _multiple1;
        string _multiple2;
        List<string> _calcs;

        public bool 勾选
        {
            get { return _勾选; }
            set { _勾选 = value; }
        }

        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; }
        }

        public string 计算式
        {
            get { return _计算式; }
            set { _计算式 = value; }
        }

        public string 电缆松弛度
        {
            get { return _电缆松弛度; }
            set { _电缆松弛度 = value; }
        }

        public string 工程量
        {
            get { return _工程量; }
            set { _工程量 = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string multiple1
        {
            get { return _multiple1; }
            set { _multiple1 = value; }
        }

        public string multiple2
        {
            get { return _multiple2; }
            set { _multiple2 = value; }
        }

        /// <summary>
        /// The project name under the name the rule table sets it by; it is held in 项目名称.
        /// </summary>
        public string projectName
        {
            set { 项目名称 = value; }
        }

        public List<string> calcs
        {
            get { return _calcs; }
            set { _calcs = value; }
        }

        public RuleModel电缆松弛度(string name, string slack = "2.50%")
        {
            勾选 = true;
            名称 = name;
            电缆松弛度 = slack;
            calcs = new List<string>();
        }

        public override void SetValue(params string[] values)
        {
            // An empty first value adds no term, but the formula is still re-joined, systemid
            // reset and Refresh run.
            if (!string.IsNullOrEmpty(values.FirstOrDefault())) this.calcs.Add(values.FirstOrDefault());
            计算式 = string.Join("+", this.calcs);
            base.systemid = values.LastOrDefault();
            this.Refresh(null);
        }

        public void SetType(string value)
        {
            this.type = value;
        }

        public override void Refresh(object sender = null)
        {

            var ratio = EvaluateFormula((电缆松弛度 ?? "0").Trim('%'));
            // A slack written without a % sign is read as a fraction and rewritten as a
            // percentage: 0.025 becomes the result of '0.025*100' followed by %.
            if (ratio == "0") 电缆松弛度 = null;
            else if (!电缆松弛度.Contains("%")) 电缆松弛度 = string.Format("{0}%", EvaluateFormula(string.Format("{0}*100", 电缆松弛度)));

            ratio = EvaluateFormula(string.Format("{0}/100", (电缆松弛度 ?? "0").Trim('%')));

            var calc = EvaluateFormula(计算式);


            if (calc == "0")
            {
                工程量 = null;
                return;
            }


            // The quantity is the slack allowance alone, not length plus slack: with 计算式 '100+50'
            // and 2.50%, it is the result of the formula times the result of 2.50/100.
            if (ratio == "0") 工程量 = null;
            else 工程量 = EvaluateFormula(string.Format("({0})*({1})", calc, ratio));
        }

    }
}
