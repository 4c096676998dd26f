/*
 * Two rule models turn a duct's size text and user-entered factors into quantity strings through
 * the inherited 计算 evaluator, and write the results back through their own properties. The
 * insulation model's Refresh evaluates the duct length in 计算式, pulls the side lengths out of 规格,
 * then derives insulation quantity, leak-test quantity, sprinkler count and branch-pipe length.
 * The deduction model multiplies 工程量 by 扣减边长. Every value is a string, and a "0" from 计算 is
 * treated as nothing to compute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    #region 风管保温
    /// <summary>
    /// Inputs are 计算式, 规格, 保温厚度, 漏光风测试系数, 风管边长超宽, 喷头间距 and 喷头支管按风管边长倍数; Refresh fills the four
    /// quantity outputs from them.
    /// </summary>
    class RuleModel风管保温:RuleModel
    {
        private string strMat;
        private string strDim;
        private string strCalc;
        private string strSubheading;
        private string strVal;
        private string strVal1;
        private string strVal2;
        private string strVal3;
        private string strNum;
        private string strVal4;
        private string strNum1;
        private string strNum2;
        private List<string> calcs1;

        /// <summary>
        /// 材质
        /// </summary>
        public string 材质
        {
            set
            {
                this.strMat = value;
            }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get
            {
                return this.strDim;
            }
            set
            {
                this.strDim = value;
            }
        }

        /// <summary>
        /// 参与计算的规格
        /// </summary>
        public string 计算式
        {
            get
            {
                return this.strCalc;
            }
            set
            {
                this.strCalc = value;
            }
        }

        /// <summary>
        /// 保温厚度mm
        /// </summary>
        public string 保温厚度
        {
            get
            {
                return this.strSubheading;
            }
            set
            {
                this.strSubheading = value;
            }
        }

        /// <summary>
        /// 保温工程量
        /// </summary>
        public string 保温工程量
        { 
            get
            {
                return this.strVal;
            }
            set
            {
                this.strVal = value;
            }
        }

        /// <summary>
        /// 漏光风测试系数
        /// </summary>
        public string 漏光风测试系数
        {
            get
            {
                return this.strVal1;
            }
            set
            {
                this.strVal1 = value;
            }
        }

        /// <summary>
        /// 漏光风测试工程量
        /// </summary>
        public string 漏光风测试工程量
        {
            get
            {
                return this.strVal2;
            }
            set
            {
                this.strVal2 = value;
            }
        }

        /// <summary>
        /// 风管边长超宽
        /// </summary>
        public string 风管边长超宽
        {
            get
            {
                return this.strVal3;
            }
            set
            {
                this.strVal3 = value;
            }
        }

        /// <summary>
        /// 喷头间距
        /// </summary>
        public string 喷头间距
        {
            get
            {
                return this.strNum;
            }
            set
            {
                this.strNum = value;
            }
        }

        /// <summary>
        /// 喷头支管按风管边长倍数
        /// </summary>
        public string 喷头支管按风管边长倍数
        {
            get
            {
                return this.strVal4;
            }
            set
            {
                this.strVal4 = value;
            }
        }

        /// <summary>
        /// 喷头个数
        /// </summary>
        public string 喷头个数
        {
            get
            {
                return this.strNum1;
            }
            set
            {
                this.strNum1 = value;
            }
        }

        /// <summary>
        /// 管道长度
        /// </summary>
        public string 管道长度
        {
            get
            {
                return this.strNum2;
            }
            set
            {
                this.strNum2 = value;
            }
        }
        private List<string> calcs
        {
            get
            {
                return this.calcs1;
            }
            set
            {
                this.calcs1 = value;
            }
        }
        /// <summary>
        /// 材质、规格（也作 specificationname）与漏光风测试系数、风管边长超宽、喷头间距
        /// </summary>
        public RuleModel风管保温(string textureid, string 材质, string 规格, string 漏光风测试系数, string 风管边长超宽, string 喷头间距)
        {
            this.textureid = textureid;
            this.材质 = 材质;
            this.specificationname = this.规格 = 规格;
            this.漏光风测试系数 = 漏光风测试系数;
            this.风管边长超宽 = 风管边长超宽;
            this.喷头间距 = 喷头间距;
            this.calcs = new List<string>();
        }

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

        /// <summary>
        /// Each call recomputes from the current inputs, so callers run it after any input changes.
        /// </summary>
        public override void Refresh(object a = null)
        {
            string n = 计算式;
            string n1 = 计算(n);
            // A duct length that evaluates to "0" clears all four outputs before 规格 is even read.
            if (n1 == "0")
            {
                保温工程量 = null;
                漏光风测试工程量 = null;
                喷头个数 = null;
                管道长度 = null;
                return;
            }
            // For a 规格 such as "500*320", the matches are "500" and "320"; decimals split into
            // separate matches.
            Regex regex = new Regex(@"\d+");//取其中的数字
            MatchCollection colts = regex.Matches(规格);
            // With only one number, the sprinkler outputs are cleared, but insulation and
            // leak-test values keep whatever they held before; three or more numbers return with
            // nothing changed.
            if (colts.Count == 1)
            {
                喷头个数 = null;
                管道长度 = null;
                return;
            }
            if (colts.Count == 2)
            {
                string a1 = colts[0].Value;
                string a2 = colts[1].Value;
                // Perimeter times length times thickness, with both millimetre values divided by
                // 1000: sides 500 and 320, length 10, thickness 50 give
                // (500+320)*2*10/1000*50/1000 = 0.82.
                保温工程量 = 计算(string.Format("({0}+{1})*2*{2}/1000*{3}/1000", a1, a2, n1, 保温厚度));
                string e = 漏光风测试系数;
                // A percentage coefficient such as "5%" becomes the expression "5/100" so 计算 can
                // evaluate it.
                if (漏光风测试系数.Contains("%"))
                    e = string.Format("{0}/100", 漏光风测试系数.Trim('%'));
                // Perimeter in metres times length times coefficient: (500+320)*2/1000*10*5/100 =
                // 0.82.
                漏光风测试工程量 = 计算(string.Format("({0}+{1})*2/1000*{2}*{3}", a1, a2, n1, e));
                string s = 计算(喷头支管按风管边长倍数);
                // An empty or zero multiple is replaced by the first side times 2 / 1000, e.g. 500
                // gives 1; the property is overwritten, so later refreshes reuse this value.
                if (s == "0")
                    喷头支管按风管边长倍数 = 计算(string.Format("{0}*2/1000", a1));
                double d1;
                double d2;
                // Failed parses leave 0, so an unparsable 风管边长超宽 lets every duct qualify for
                // sprinklers.
                double.TryParse(a1, out d1);
                double.TryParse(风管边长超宽, out d2);
                if (d1 >= d2)
                {
                    // Length over spacing rounded up: 10 / 3 = 3.33 gives 4 sprinklers.
                    string a3 = 计算(string.Format("{0}/{1}", n1, 喷头间距));
                    double a11;
                    if (double.TryParse(a3, out a11))
                        喷头个数 = Math.Ceiling(a11).ToString("0");
                    else
                        喷头个数 = null;
                    // Branch pipe is the multiple times the count, e.g. 1 * 4 = 4.
                    管道长度 = 计算(string.Format("{0}*{1}", 喷头支管按风管边长倍数, 喷头个数));
                }
                else
                {
                    喷头个数 = null;
                    管道长度 = null;
                }
            }
            else
            {
                return;
            }
        }
    }
    #endregion
    #region 风口风阀扣减
    /// <summary>
    /// Computes a deduction as quantity times deducted side length; 材质 is only stored.
    /// </summary>
    class RuleModel风口风阀扣减 : RuleModel
    {
        private string strMat;
        private string strDim;
        private string strVal;
        private string strVal1;
        private string strVal2;
        private List<string> calcs1;

        public string 材质
        {
            set
            {
                this.strMat = value;
            }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get
            {
                return this.strDim;
            }
            set
            {
                this.strDim = value;
            }
        }

        /// <summary>
        /// 工程量
        /// </summary>
        public string 工程量
        {
            get
            {
                return this.strVal;
            }
            set
            {
                this.strVal = value;
            }
        }

        /// <summary>
        /// 扣减边长
        /// </summary>
        public string 扣减边长
        {
            get
            {
                return this.strVal1;
            }
            set
            {
                this.strVal1 = value;
            }
        }

        
        /// <summary>
        /// 结算结果
        /// </summary>
        public string 结算结果
        {
            get
            {
                return this.strVal2;
            }
            set
            {
                this.strVal2 = value;
            }
        }
        private List<string> calcs
        {
            get
            {
                return this.calcs1;
            }
            set
            {
                this.calcs1 = value;
            }
        }

        /// <summary>
        /// 材质取自材质模型，规格同时作为 specificationname
        /// </summary>
        public RuleModel风口风阀扣减(TextureModel th, string sp)
        {
            textureid = th.ID;
            材质 = th.name;
            specificationname = 规格 = sp.Trim();
            calcs = new List<string>();
        }

        /// <summary>
        /// A non-empty first argument is appended to calcs and the last argument becomes systemid;
        /// 工程量 holds the "+"-joined list, e.g. picks "4" then "6" give "4+6".
        /// </summary>
        public override void SetValue(params string[] s)
        {
            var systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))
                calcs.Add(systemobject);
            工程量 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);
        }

        /// <summary>
        /// Reads 工程量 and 扣减边长, evaluates each, then writes 结算结果.
        /// </summary>
        public override void Refresh(object a = null)
        {
            string n1 = 计算(工程量);
            string nn = 扣减边长;
            string n2 = 计算(nn);
            // Either factor evaluating to "0" sets the result to an empty string, not null.
            if (n1 == "0" || n2 == "0")
            {
                结算结果 = string.Empty;
                return;
            }
            // The parentheses keep compound factors whole: "2+1" and "0.5" become (2+1)*(0.5) =
            // 1.5, not 2+1*0.5.
            string b = string.Format("({0})*({1})", n1, n2);
            string kk = 计算(b);
            结算结果 = kk;
        }
    }
    #endregion
}
