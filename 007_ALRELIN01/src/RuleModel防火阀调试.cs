/*
 * Holds the material, spec and quantity of a fire-damper commissioning item. The constructor stores
 * the material and spec; SetValue sets 工程量 to the "+"-joined picks, and Refresh does nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    class RuleModel防火阀调试 : RuleModel
    {
        #region "属性"
        private string _材质 = string.Empty;
        private string _规格 = string.Empty;
        private string _工程量 = string.Empty;

        private List<string> _calcs = null;
        #endregion

        #region "公共变量"
        public string 材质
        {
            get { return _材质; }
            set { _材质 = value; }
        }
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; }
        }
        public string 工程量
        {
            get { return _工程量; }
            set { _工程量 = value; }
        }

        private List<string> calcs
        {
            get { return _calcs; }
            set { _calcs = value; }
        }

        /// <summary>
        /// 材质取自材质模型，规格同时作为 specificationname
        /// </summary>
        public RuleModel防火阀调试(TextureModel th, string sp)
        {
            textureid = th.ID;
            材质 = th.name;
            specificationname = 规格 = sp.Trim();
            calcs = new List<string>();
        }

        #endregion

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

        public override void Refresh(object a = null)
        {
        }
    }
}
