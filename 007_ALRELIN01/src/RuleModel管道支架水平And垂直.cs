/*
 * Works out pipe-support quantities for one pipe specification: the length of one hanger, the
 * length and weight of one support, and for the horizontal and vertical runs the support count and
 * total weight. The constructor stores the material and dimension inputs. Add水平管长度 builds the
 * horizontal length as a '+'-joined formula, and every update ends in Refresh. Refresh must run
 * its steps in order, because each step reads a value written just before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    partial class RuleModel管道支架水平And垂直 : RuleModel
    {
        private string _外径;
        private string _横担;
        private string _锁梁;
        private string _锁梁个数;
        private string _管面距梁;
        private string _单吊长度;
        private string _吊杆个数;
        private string _支架长度;
        private string _管卡重量;
        private string _材质;
        private string _规格;
        private string _水平管长度;
        private string _水平管结构梁高;
        private string _水平管支架间距;
        private string _水平管型钢比重;
        private string _水平管单支重量;
        private string _水平管支架个数;
        private string _水平管支架总重;
        private string _垂直管长度;
        private string _垂直管单支重量;
        private string _垂直管支架个数;
        private string _垂直管支架间距;
        private string _垂直管支架总重;
        private string _采用型材;
        private List<string> _水平_calcs;
        private List<string> _垂直_calcs;

        public string 外径
        {
            get { return _外径; }
            set { _外径 = value; }
        }

        public string 横担
        {
            get { return _横担; }
            set { _横担 = value; }
        }

        public string 锁梁
        {
            get { return _锁梁; }
            set { _锁梁 = value; }
        }

        public string 锁梁个数
        {
            get { return _锁梁个数; }
            set { _锁梁个数 = value; }
        }

        public string 管面距梁
        {
            get { return _管面距梁; }
            set { _管面距梁 = value; }
        }

        public string 单吊长度
        {
            get { return _单吊长度; }
            set { _单吊长度 = value; }
        }

        public string 吊杆个数
        {
            get { return _吊杆个数; }
            set { _吊杆个数 = value; }
        }

        public string 支架长度
        {
            get { return _支架长度; }
            set { _支架长度 = value; }
        }

        public string 管卡重量
        {
            get { return _管卡重量; }
            set { _管卡重量 = value; }
        }

        public string 材质
        {
            get { return _材质; }
            set { _材质 = value; }
        }

        public string 规格
        {
            set { _规格 = value; }
        }

        public string 水平管长度
        {
            get { return _水平管长度; }
            set { _水平管长度 = value; }
        }

        public string 水平管结构梁高
        {
            get { return _水平管结构梁高; }
            set { _水平管结构梁高 = value; }
        }

        public string 水平管支架间距
        {
            get { return _水平管支架间距; }
            set { _水平管支架间距 = value; }
        }

        public string 水平管型钢比重
        {
            get { return _水平管型钢比重; }
            set { _水平管型钢比重 = value; }
        }

        public string 水平管单支重量
        {
            get { return _水平管单支重量; }
            set { _水平管单支重量 = value; }
        }

        public string 水平管支架个数
        {
            get { return _水平管支架个数; }
            set { _水平管支架个数 = value; }
        }

        public string 水平管支架总重
        {
            get { return _水平管支架总重; }
            set { _水平管支架总重 = value; }
        }

        public string 垂直管长度
        {
            get { return _垂直管长度; }
            set { _垂直管长度 = value; }
        }

        public string 垂直管单支重量
        {
            get { return _垂直管单支重量; }
            set { _垂直管单支重量 = value; }
        }

        public string 垂直管支架个数
        {
            get { return _垂直管支架个数; }
            set { _垂直管支架个数 = value; }
        }

        public string 垂直管支架间距
        {
            get { return _垂直管支架间距; }
            set { _垂直管支架间距 = value; }
        }

        public string 垂直管支架总重
        {
            get { return _垂直管支架总重; }
            set { _垂直管支架总重 = value; }
        }

        public string 采用型材
        {
            get { return _采用型材; }
            set { _采用型材 = value; }
        }

        private List<string> 水平_calcs
        {
            get { return _水平_calcs; }
            set { _水平_calcs = value; }
        }

        private List<string> 垂直_calcs
        {
            set { _垂直_calcs = value; }
        }

        public RuleModel管道支架水平And垂直()
        {
            水平_calcs = new List<string>();
            垂直_calcs = new List<string>();
        }

        /// <summary>
        /// 材质、规格的另一组名字；规格类型 1 为不分管径（DN00）的通用行
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string 材质名称
        {
            get { return 材质; }
        }

        [System.ComponentModel.Browsable(false)]
        public string 规格名称
        {
            get { return _规格; }
        }

        [System.ComponentModel.Browsable(false)]
        public int 规格类型
        {
            get { return specificationname == "DN00" ? 1 : 0; }
        }

        /// <summary>
        /// 项目名称与倍率的另一组名字
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string 项目类型名称
        {
            get { return 项目名称; }
            set { 项目名称 = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string 项目倍数
        {
            set { SetMultiple(value); }
        }

        public RuleModel管道支架水平And垂直(TextureModel texture, string specification, string outerDiameter, string crossArm, string lockBeam, string lockBeamCount, string beamHeight, string pipeToBeam, string rodCount, string steelWeight, string clampWeight, string horizontalSpacing, string profile, string verticalSpacing, string verticalUnitWeight)
 : this()
        {
            textureid = texture.ID;
            材质 = texture.name;
            规格 = specification.Trim();
            外径 = outerDiameter;
            横担 = crossArm;
            锁梁 = lockBeam;
            锁梁个数 = lockBeamCount;
            水平管结构梁高 = beamHeight;
            管面距梁 = pipeToBeam;
            吊杆个数 = rodCount;
            水平管型钢比重 = steelWeight;
            管卡重量 = clampWeight;
            水平管支架间距 = horizontalSpacing;
            采用型材 = profile;
            垂直管支架间距 = verticalSpacing;
            垂直管单支重量 = verticalUnitWeight;
            // Keeps the first DN-plus-digits token of the raw specification, so 'Q235 DN50 x2'
            // gives 'DN50'. With no such token, Match.Value is an empty string.
            var pp = new Regex(@"DN\d+");
            var ma = pp.Match(specification);
            specificationname = ma.Value;
        }

        public override void SetValue(params string[] values)
        {
            // Only the last argument is used here, as systemid. Length terms are taken by Add水平管长度
            // before it calls this method.
            base.systemid = values.LastOrDefault();
            Refresh(null);
        }

        public void Set_SystemID_水平(params string[] values)
        {
            Add水平管长度(values);
        }

        /// <summary>
        /// 与 Add水平管长度 相同，累加的是垂直管长度
        /// </summary>
        public void Set_SystemID_垂直(params string[] values)
        {
            if (!string.IsNullOrEmpty(values.FirstOrDefault())) _垂直_calcs.Add(values.FirstOrDefault());
            垂直管长度 = string.Join("+", _垂直_calcs);
            SetValue(values);
        }

        /// <summary>
        /// 复制一个规则行：输入与结果都复制，长度累加从空开始
        /// </summary>
        internal RuleModel管道支架水平And垂直 Copy()
        {
            var backvar = (RuleModel管道支架水平And垂直)MemberwiseClone();
            backvar.水平_calcs = new List<string>();
            backvar.垂直_calcs = new List<string>();
            return backvar;
        }

        public void Add水平管长度(params string[] values)
        {
            // Terms only accumulate, so after two calls 水平管长度 reads e.g. '12+8.5'. An empty first
            // value just re-runs the update.
            if (!string.IsNullOrEmpty(values.FirstOrDefault())) 水平_calcs.Add(values.FirstOrDefault());
            var 计算式 = string.Join("+", 水平_calcs);
            水平管长度 = 计算式;
            SetValue(values);
        }

        public override void Refresh(object sender = null)
        {
            var 外径 = EvaluateFormula(this.外径);
            var 管面距梁 = EvaluateFormula(this.管面距梁);
            var 梁高 = EvaluateFormula(this.水平管结构梁高);
            // Hanger length is outer diameter plus beam height plus pipe-to-beam gap, each passed
            // through EvaluateFormula first, e.g. '57+300+100'.
            var 单吊长度 = EvaluateFormula(string.Format("{0}+{1}+{2}", 外径, 梁高, 管面距梁));
            this.单吊长度 = 单吊长度;


            //根据吊杆个数和长度得到支架长度
            var 横担 = EvaluateFormula(this.横担);
            var 锁梁 = EvaluateFormula(this.锁梁);
            var 锁梁个数 = EvaluateFormula(this.锁梁个数);
            var 吊杆个数 = EvaluateFormula(this.吊杆个数);
            // Support length adds the cross arm, each lock beam and each hanger. Cross arm 600,
            // lock beam 300 ×2 and hanger 457 ×2 give '600+300*2+457*2', which is 2114 by
            // arithmetic. This step needs 单吊长度 from the step above.
            var 支架长度 = EvaluateFormula(string.Format("{0}+{1}*{2}+{3}*{4}", 横担, 锁梁, 锁梁个数, 单吊长度, 吊杆个数));
            this.支架长度 = 支架长度;

            var 材质比重 = EvaluateFormula(水平管型钢比重);
            var 支架长度1 = this.支架长度;
            var 管卡重 = EvaluateFormula(管卡重量);
            // Per-support weight is unit steel weight times support length over 1000, plus the
            // clamp weight: 3.77×2114/1000 + 0.5 ≈ 8.47. It must be written before the horizontal
            // block, which reads it back.
            水平管单支重量 = EvaluateFormula(string.Format("({0}*{1})/1000+{2}", 材质比重, 支架长度1, 管卡重));

            var 水平管长度 = EvaluateFormula(this.水平管长度);
            // A horizontal length that comes out as 0 clears the count and total instead of
            // dividing by the spacing.
            if (水平管长度 != "0")
            {
                var 支架间距 = EvaluateFormula(水平管支架间距);
                // The count is stored as an unevaluated 'length/spacing' string such as '20/3',
                // and it goes through EvaluateFormula on the next line before it feeds the total.
                水平管支架个数 = string.Format("{0}/{1}", 水平管长度, 支架间距);
                var 单支重 = EvaluateFormula(水平管单支重量);
                var 支架个数 = EvaluateFormula(水平管支架个数);
                // The total is likewise stored as a 'count*weight' expression built from the
                // evaluated count and the per-support weight.
                水平管支架总重 = string.Format("{0}*{1}", 支架个数, 单支重);
            }
            else
            {
                水平管支架个数 = null;
                水平管支架总重 = null;
            }


            var 垂直管长度 = EvaluateFormula(this.垂直管长度);
            if (垂直管长度 != "0")
            {
                // The vertical run mirrors the horizontal one, but its per-support weight is the
                // constructor's verticalUnitWeight, not the weight derived above. Its length comes
                // only through the 垂直管长度 property, and the factors of its total are written weight
                // first.
                var 支架间距 = EvaluateFormula(垂直管支架间距);
                垂直管支架个数 = string.Format("{0}/{1}", 垂直管长度, 支架间距);
                var 单支重 = EvaluateFormula(垂直管单支重量);
                var 支架个数 = EvaluateFormula(垂直管支架个数);
                垂直管支架总重 = string.Format("{0}*{1}", 单支重, 支架个数);
            }
            else
            {
                垂直管支架个数 = null;
                垂直管支架总重 = null;
            }
        }
    }
}
