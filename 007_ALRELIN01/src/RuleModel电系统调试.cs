/*
 * Holds an electrical system commissioning item identified by material and specification. SetValue
 * sets 工程量 to the "+"-joined picks, and Refresh does nothing.
 */
namespace ALRELIN._0._1
{
    using System.Collections.Generic;
    using System.Linq;

    partial class RuleModel电系统调试 : RuleModel
    {
        /// <summary>
        /// Takes the material id and name from the texture model. The same specification text goes
        /// to both the base specificationname and 规格, so the two start equal and differ only if one
        /// is set later.
        /// </summary>
        public RuleModel电系统调试(TextureModel tm, string specificationstr)
        {
            this.textureid = tm.ID;

            var texturename = tm.name;

            this.材质 = texturename;
            this.specificationname = specificationstr;
            this.规格 = specificationstr;

            // Starts with an empty list so calcs is never null after construction.
            this.calcs = new List<string>();
        }
        /// <summary>
        /// 材质
        /// </summary>
        public string 材质
        {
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

        /// <summary>
        /// calcs
        /// </summary>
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
        /// Leaves every value untouched; calling it neither clears nor recomputes 工程量.
        /// </summary>
        public override void Refresh(object o=null)
        {
        }
    }
}
