/*
 * Derives a grounding quantity by applying a percentage factor to the result of a formula. Refresh
 * evaluates the formula, turns the factor into a percent string and stores the scaled result. The
 * quantity is left null whenever the formula, the factor or the product is zero or cannot be
 * evaluated.
 */
namespace ALRELIN._0._1
{
    using System.Collections.Generic;
    using System.Linq;

    partial class RuleModel接地系数 : RuleModel
    {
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
            set
            {
                this._规格 = value;
            }
        }
        private string _规格;

        /// <summary>
        /// 计算式
        /// </summary>
        public string 计算式
        {
            get
            {
                return this._计算式;
            }

            set
            {
                this._计算式 = value;
            }
        }
        private string _计算式;

        /// <summary>
        /// 接地系数
        /// </summary>
        public string 接地系数
        {
            get
            {
                return this._接地系数;
            }

            set
            {
                this._接地系数 = value;
            }
        }
        private string _接地系数;

        /// <summary>
        /// 工程量
        /// </summary>
        public string 工程量
        {
            get
            {
                return this._工程量;
            }
            set
            {
                this._工程量 = value;
            }
        }
        private string _工程量;

        public List<string> calcs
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
        /// A non-empty first argument is appended to calcs and the last argument becomes systemid;
        /// 计算式 holds the "+"-joined list, e.g. picks "4" then "6" give "4+6".
        /// </summary>
        public override void SetValue(params string[] s)
        {
            var systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))
                calcs.Add(systemobject);
            计算式 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);
        }

        public override void Refresh(object o = null)
        {
            {
                var tem1 = Evaluate(计算式);
                if (tem1 == "0")
                {
                    工程量 = null;
                }
                else
                {
                    if (!string.IsNullOrEmpty(接地系数))
                    {
                        // A factor without a percent sign is read as a fraction and rewritten in
                        // place, so 0.05 becomes 5 followed by a percent sign. Because the
                        // property itself changes, a later Refresh sees the sign and does not
                        // scale the factor again.
                        if (!接地系数.Contains("%"))
                        {
                            var tem3 = Evaluate($"({接地系数})*100.0");
                            if (tem3 == "0")
                                接地系数 = "0%";
                            else
                                接地系数 = $"{tem3}%";
                        }
                        // Trim removes percent signs only from the start and end of the factor.
                        // With a formula result of 200 and a factor of 5%, this evaluates
                        // 200*5/100.0 = 10.
                        var tem2 = Evaluate($"({tem1})*{接地系数.Trim(new char[] { '%' })}/100.0");
                        if (tem2 == "0")
                            工程量 = null;
                        else
                            工程量 = tem2;
                    }
                    else
                    {
                        工程量 = null;
                    }
                }
            }
        }
    }
}
