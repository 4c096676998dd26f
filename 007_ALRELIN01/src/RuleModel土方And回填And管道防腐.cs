/*
 * Computes trench excavation volume, backfill volume and total pipe surface area for a length of
 * pipe. The constructor takes the material, the size and the trench bottom width, trench depth and
 * pipe deduction value as text, and it fixes the slope factor at 0.3. The pipe length is set
 * separately through its property. Refresh then builds the results from these strings with the
 * base Evaluate helper, so the length must be assigned before Refresh produces anything.
 */
namespace ALRELIN._0._1
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    partial class RuleModel土方And回填And管道防腐 : RuleModel
    {
        RuleModel土方And回填And管道防腐()
        {
            // The public constructor chains to this parameterless one with : this(), so calcs
            // always starts as an empty list.
            calcs = new List<string>();
        }

        /// <summary>
        /// 材质
        /// </summary>
        public string 材质
        {
            get
            {
                return this._材质;
            }
            set
            {
                this._材质 = value;
            }
        }
        private string _材质;

        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get
            {
                return this._规格;
            }
            set
            {
                this._规格 = value;
            }
        }
        private string _规格;

        /// <summary>
        /// 管道长度
        /// </summary>
        public string 管道长度
        {
            get
            {
                return this._管道长度;
            }
            set
            {
                this._管道长度 = value;
            }
        }
        private string _管道长度;

        /// <summary>
        /// 管道表面积
        /// </summary>
        public string 管道表面积
        {
            get
            {
                return this._管道表面积;
            }
            set
            {
                this._管道表面积 = value;
            }
        }
        private string _管道表面积;


        /// <summary>
        /// 沟底宽
        /// </summary>
        public string 沟底宽
        {
            get
            {
                return this._沟底宽;
            }
            set
            {
                this._沟底宽 = value;
            }
        }
        private string _沟底宽;

        /// <summary>
        /// 沟深
        /// </summary>
        public string 沟深
        {
            get
            {
                return this._沟深;
            }

            set
            {
                this._沟深 = value;
            }
        }
        private string _沟深;

        /// <summary>
        /// 放坡系数
        /// </summary>
        public string 放坡系数
        {
            get
            {
                return this._放坡系数;
            }

            set
            {
                this._放坡系数 = value;
            }
        }
        private string _放坡系数;

        /// <summary>
        /// 扣减管道体积
        /// </summary>
        public string 扣减管道体积
        {
            get
            {
                return this._扣减管道体积;
            }
            set
            {
                this._扣减管道体积 = value;
            }
        }
        private string _扣减管道体积;

        /// <summary>
        /// 挖方量
        /// </summary>
        public string 挖方量
        {
            get
            {
                return this._挖方量;
            }
            set
            {
                this._挖方量 = value;
            }
        }
        private string _挖方量;

        /// <summary>
        /// 回填方量
        /// </summary>
        public string 回填方量
        {
            get
            {
                return this._回填方量;
            }
            set
            {
                this._回填方量 = value;
            }
        }
        private string _回填方量;

        /// <summary>
        /// 管道总面积
        /// </summary>
        public string 管道总面积
        {
            get
            {
                return this._管道总面积;
            }

            set
            {
                this._管道总面积 = value;
            }
        }
        private string _管道总面积;

        private List<string> calcs
        {
            get
            {
                return this._calcs;
            }

            set
            {
                this._calcs = value;
            }
        }
        private List<string> _calcs;
        /// <summary>
        /// 土方And回填And管道防腐
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="guigedirectList"></param>
        /// <param name="weighting"></param>
        /// <param name="sums"></param>
        /// <param name="love"></param>
        /// <param name="surfaceareastr"></param>
        public RuleModel土方And回填And管道防腐(TextureModel tm, string guigedirectList, string weighting, string sums, string love, string surfaceareastr = null) : this()
        {
            this.textureid = tm.ID;

            this.材质 = tm.name;
            this.规格 = guigedirectList.Trim();
            this.沟底宽 = weighting.Trim();
            this.沟深 = sums.Trim();
            // The slope factor is not a constructor argument, so every instance starts at 0.3 and
            // changes only if the property is set later.
            this.放坡系数 = "0.3";
            // Refresh compares this value to the exact strings "0" and "1", so trimming here keeps
            // input such as " 1" out of the general multiply branch.
            this.扣减管道体积 = love.Trim();
            // Stored without trimming; Refresh wraps it in parentheses, so it may itself be an
            // expression.
            this.管道表面积 = surfaceareastr;

            // Takes the first "DN" followed by digits as specificationname, so a size such as
            // "DN100x4" yields "DN100".
            Regex r = new Regex(@"DN\d+");
            var dns = guigedirectList;
            var match = r.Match(dns);
            if (match.Success)
            {
                this.specificationname = match.Value;
            }
        }


        /// <summary>
        /// 倍率（项目倍数）的另一名字
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string 管道体积计算系数
        {
            set { SetMultiple(value); }
        }

        /// <summary>
        /// 复制一个规则行：输入与结果都复制，长度累加从空开始
        /// </summary>
        internal RuleModel土方And回填And管道防腐 GetCopyModel()
        {
            var copy = (RuleModel土方And回填And管道防腐)MemberwiseClone();
            copy.calcs = new List<string>();
            return copy;
        }

        /// <summary>
        /// A non-empty first argument is appended to calcs and the last argument becomes systemid;
        /// 管道长度 holds the "+"-joined list, e.g. picks "4" then "6" give "4+6".
        /// </summary>
        public override void SetValue(params string[] s)
        {
            var systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))
                calcs.Add(systemobject);
            管道长度 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="o"></param>
        public override void Refresh(object o = null)
        {
            // Evaluate returns "0" both for a zero length and for a length it cannot evaluate, and
            // either case clears all three results in the else branch.
            var lengths = Evaluate(管道长度);
            if (lengths != "0")
            {
                var depth = Evaluate(沟深);
                var width = Evaluate(沟底宽);
                var fps = Evaluate(放坡系数);
                // Stored as an unevaluated formula: depth*(bottom width + slope*depth)*length.
                // With depth 1.2, width 0.6, slope 0.3 and length 50 the string is
                // "1.2*(0.6+0.3*1.2)*50", which works out to 1.2*0.96*50 = 57.6.
                挖方量 = string.Format("{0}*({1}+{2}*{0})*{3}", depth, width, fps, lengths);
                // Backfill reuses the excavation formula. "0" deducts nothing, "1" subtracts the
                // length once, and any other value is used as a per-length deduction: with "0.05"
                // and length 50, the excavation formula is followed by -0.05*50.
                if (扣减管道体积 == "0")
                    回填方量 = 挖方量;
                else if (扣减管道体积 == "1")
                    回填方量 = string.Format("{0}-{1}", 挖方量, lengths);
                else
                    回填方量 = string.Format("{0}-{1}*{2}", 挖方量, 扣减管道体积, lengths);
                // Unlike the two volumes, the area is evaluated here, so it holds a number string
                // such as 0.2*50 = 10 rather than a formula.
                管道总面积 = Evaluate(string.Format("({0})*{1}", 管道表面积, lengths));
            }
            else
            {
                挖方量 = null;
                回填方量 = null;
                管道总面积 = null;
            }
        }
    }
}
