/*
 * Abstract base shared by all rule models. It holds the project name, the system, material and
 * specification identifiers and a multiplier. It also supplies Evaluate, which the subclasses'
 * Refresh methods use to turn formula text into a result string. Subclasses must implement
 * SetValue and Refresh.
 */
namespace ALRELIN._0._1
{
    using Calculator;
    using System.ComponentModel;

    abstract class RuleModel
    {
        public abstract void SetValue(params string[] p0);

        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称
        {
            get
            {
                return this._项目名称;
            }
            set
            {
                this._项目名称 = value;
            }
        }
        private string _项目名称;
        /// <summary>
        /// systemid
        /// </summary>
        public string systemid
        {
            get
            {
                return this._systemid;
            }
            set
            {
                this._systemid = value;
            }
        }
        private string _systemid;

        /// <summary>
        /// textureid
        /// </summary>
        public string textureid
        {
            get
            {
                return this._textureid;
            }
            set
            {
                this._textureid = value;
            }
        }
        private string _textureid;

        /// <summary>
        /// specificationname
        /// </summary>
        public string specificationname
        {
            get
            {
                return this._specificationname;
            }
            set
            {
                this._specificationname = value;
            }
        }
        private string _specificationname;
        /// <summary>
        /// 倍率
        /// </summary>
        public double multiple
        {
            get
            {
                return this._multiple;
            }
            set
            {
                this._multiple = value;
            }
        }
        /// <summary>
        /// A double field, so a model whose multiple is never set holds 0.
        /// </summary>
        private double _multiple;
        /// <summary>
        /// 计算.
        /// </summary>
        /// <param name="full"></param>
        /// <returns></returns>
        public string Evaluate(string full)
        {
            var calc = full;
            // GetCalc reports success through this flag. It starts false, so anything other than
            // an explicit success is treated as failure.
            var d = false;
            calc = Calculator.GetCalc(calc, ref d);
            // On failure the result is "0". For this reason, subclasses that test for "0" cannot
            // tell a formula that could not be evaluated from one that really equals zero.
            return d ? calc : "0";
        }

        /// <summary>
        /// 设置项目名称
        /// </summary>
        /// <param name="tem"></param>
        public void SetProjectName(string tem)
        {
            this.项目名称 = tem;
        }

        /// <summary>
        /// 计算（Evaluate 的另两个名字）
        /// </summary>
        public string 计算(string full)
        {
            return Evaluate(full);
        }

        public string EvaluateFormula(string full)
        {
            return Evaluate(full);
        }

        /// <summary>
        /// 设置倍率：倍数文本（可为公式）的计算结果
        /// </summary>
        public void SetMultiple(string tem)
        {
            this.multiple = double.Parse(Evaluate(tem));
        }

        public void 单位(string tem)
        {
            SetMultiple(tem);
        }

        /// <summary>
        /// 项目名称、材质、规格的另一组名字（不在表格中显示）
        /// </summary>
        [Browsable(false)]
        public string ProjectName
        {
            get { return 项目名称; }
            set { 项目名称 = value; }
        }

        [Browsable(false)]
        public string RuleID
        {
            get { return 项目名称; }
            set { 项目名称 = value; }
        }

        [Browsable(false)]
        public string textureID
        {
            get { return textureid; }
        }

        [Browsable(false)]
        public string specificationName
        {
            get { return specificationname; }
        }

        public abstract void Refresh(object o = null);
    }
}
