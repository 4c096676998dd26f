/*
 * Computes cable-tray hanger weights and counts. Refresh evaluates each dimension and derives the
 * length of one hanger rod and of the hanger frame. It combines these with the rod count and the
 * two steel weight factors to get the weight of one support. It then divides tray length by
 * support spacing for the number of supports and multiplies count by weight for the total. Copy
 * gives an independent instance that carries all inputs and the last computed results.
 */
namespace ALRELIN._0._1
{
    using System.Collections.Generic;
    using System.Linq;

    partial class RuleModel桥架支架 : RuleModel
    {
        RuleModel桥架支架()
        {
            // Every instance, including those made by Copy, gets its own empty list here.
            var list = new List<string>();
            calcs = list;
        }

        /// <summary>
        /// 材质取自材质模型，规格同时作为 specificationname
        /// </summary>
        public RuleModel桥架支架(TextureModel th, string sp) : this()
        {
            textureid = th.ID;
            材质 = th.name;
            specificationname = 规格 = sp.Trim();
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
        /// 桥架宽
        /// </summary>
        public string 桥架宽
        {
            get
            {
                return this._桥架宽;
            }
            set
            {
                this._桥架宽 = value;
            }
        }
        private string _桥架宽;

        /// <summary>
        /// 桥架高
        /// </summary>
        public string 桥架高
        {
            get
            {
                return this._桥架高;
            }
            set
            {
                this._桥架高 = value;
            }
        }
        private string _桥架高;

        /// <summary>
        /// 桥架长度
        /// </summary>
        public string 桥架长度
        {
            get
            {
                return this._桥架长度;
            }
            set
            {
                this._桥架长度 = value;
            }
        }
        private string _桥架长度;

        /// <summary>
        /// 结构梁高
        /// </summary>
        public string 结构梁高
        {
            get
            {
                return this._结构梁高;
            }
            set
            {
                this._结构梁高 = value;
            }
        }
        private string _结构梁高;

        /// <summary>
        /// 距梁高度
        /// </summary>
        public string 距梁高度
        {
            get
            {
                return this._距梁高度;
            }

            set
            {
                this._距梁高度 = value;
            }
        }
        private string _距梁高度;

        /// <summary>
        /// 支架间距
        /// </summary>
        public string 支架间距
        {
            get
            {
                return this._支架间距;
            }
            set
            {
                this._支架间距 = value;
            }
        }
        private string _支架间距;

        /// <summary>
        /// 单吊长度
        /// </summary>
        public string 单吊长度
        {
            get
            {
                return this._单吊长度;
            }
            set
            {
                this._单吊长度 = value;
            }
        }
        private string _单吊长度;

        /// <summary>
        /// 吊框长度
        /// </summary>
        public string 吊框长度
        {
            get
            {
                return this._吊框长度;
            }
            set
            {
                this._吊框长度 = value;
            }
        }
        private string _吊框长度;

        /// <summary>
        /// 吊杆个数
        /// </summary>
        public string 吊杆个数
        {
            get
            {
                return this._吊杆个数;
            }
            set
            {
                this._吊杆个数 = value;
            }
        }
        private string _吊杆个数;

        /// <summary>
        /// 吊架圆钢比重
        /// </summary>
        public string 吊架圆钢比重
        {
            get
            {
                return this._吊架圆钢比重;
            }
            set
            {
                this._吊架圆钢比重 = value;
            }
        }
        private string _吊架圆钢比重;

        /// <summary>
        /// 横担角钢比重
        /// </summary>
        public string 横担角钢比重
        {
            get
            {
                return this._横担角钢比重;
            }
            set
            {
                this._横担角钢比重 = value;
            }
        }
        private string _横担角钢比重;

        /// <summary>
        /// 支架单支重量
        /// </summary>
        public string 支架单支重量
        {
            get
            {
                return this._支架单支重量;
            }
            set
            {
                this._支架单支重量 = value;
            }
        }
        private string _支架单支重量;

        /// <summary>
        /// 支架个数
        /// </summary>
        public string 支架个数
        {
            get
            {
                return this._支架个数;
            }
            set
            {
                this._支架个数 = value;
            }
        }
        private string _支架个数;

        /// <summary>
        /// 支架总重
        /// </summary>
        public string 支架总重
        {
            get
            {
                return this._支架总重;
            }

            set
            {
                this._支架总重 = value;
            }
        }
        private string _支架总重;

        /// <summary>
        /// 采用型材
        /// </summary>
        public string 采用型材
        {
            get
            {
                return this._采用型材;
            }
            set
            {
                this._采用型材 = value;
            }
        }
        private string _采用型材;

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
        /// A non-empty first argument is appended to calcs and the last argument becomes systemid;
        /// 桥架长度 holds the "+"-joined list, e.g. picks "4" then "6" give "4+6".
        /// </summary>
        public override void SetValue(params string[] s)
        {
            var systemobject = s.FirstOrDefault();
            if (!string.IsNullOrEmpty(systemobject))
                calcs.Add(systemobject);
            桥架长度 = string.Join("+", calcs);
            systemid = s.LastOrDefault();
            Refresh(null);
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="o"></param>
        public override void Refresh(object o = null)
        {
            // These locals share names with the properties, so the this. prefix is what reaches
            // the stored strings. Each local holds the evaluated text, or "0" for anything that
            // could not be evaluated.
            var 结构梁高 = Evaluate(this.结构梁高);
            var 距梁高度 = Evaluate(this.距梁高度);
            var 桥架宽 = Evaluate(this.桥架宽);
            var 桥架高 = Evaluate(this.桥架高);
            // One rod length is beam height plus distance below the beam plus tray height, e.g.
            // 500+200+100 = 800. The result is stored in the property because the weight formula
            // below reads it back from there.
            var 单吊长度 = $"{结构梁高}+{距梁高度}+{桥架高}";
            this.单吊长度 = Evaluate(单吊长度);
            // The frame length is the tray width plus a fixed 100, so a tray 300 wide gives 400.
            this.吊框长度 = Evaluate($"{桥架宽}+100");
            var 吊杆个数 = Evaluate(this.吊杆个数);
            var 吊架圆钢比重 = Evaluate(this.吊架圆钢比重);
            var 横担角钢比重 = Evaluate(this.横担角钢比重);
            // The weight of one support is rod length times rod count times the rod weight factor,
            // plus frame length times the angle weight factor, all divided by 1000. With 800, 2
            // rods, 0.888, 400 and 2.422: 800*2*0.888 = 1420.8 and 400*2.422 = 968.8, so the sum
            // 2389.6 gives 2.3896. This must run after the two length assignments above.
            this.支架单支重量 = Evaluate($"({this.单吊长度}*{吊杆个数}*{吊架圆钢比重}+{this.吊框长度}*{横担角钢比重})/1000");

            var 桥架长度 = Evaluate(this.桥架长度);
            var 桥架间隔 = Evaluate(this.支架间距);

            // The count is the plain quotient, e.g. 30000/1500 = 20. No rounding step appears here
            // when the length is not a whole multiple of the spacing.
            this.支架个数 = Evaluate($"{桥架长度}/{桥架间隔}");

            // Reads both stored results, so with the numbers above the total weight is 2.3896*20 =
            // 47.792.
            this.支架总重 = Evaluate($"{this.支架单支重量}*{this.支架个数}");
        }

        /// <summary>
        /// Builds the copy through the private constructor and assigns base and own properties one
        /// by one. The strings are immutable, so changing a copy's inputs never affects the source,
        /// and the copy keeps the source's computed results until its own Refresh runs.
        /// </summary>
        internal RuleModel桥架支架 Copy()
        {
            var backvar = new RuleModel桥架支架();
            backvar.项目名称 = 项目名称;
            backvar.multiple = multiple;
            backvar.specificationname = specificationname;
            backvar.systemid = systemid;
            backvar.textureid = textureid;
            backvar.材质 = 材质;
            backvar.规格 = 规格;
            backvar.桥架宽 = 桥架宽;
            backvar.桥架高 = 桥架高;
            backvar.桥架长度 = 桥架长度;
            backvar.结构梁高 = 结构梁高;
            backvar.距梁高度 = 距梁高度;
            backvar.支架间距 = 支架间距;
            backvar.单吊长度 = 单吊长度;
            backvar.吊框长度 = 吊框长度;
            backvar.吊杆个数 = 吊杆个数;
            backvar.吊架圆钢比重 = 吊架圆钢比重;
            backvar.横担角钢比重 = 横担角钢比重;
            backvar.支架单支重量 = 支架单支重量;
            backvar.支架个数 = 支架个数;
            backvar.支架总重 = 支架总重;
            backvar.采用型材 = 采用型材;
            return backvar;

        }
    }
}
