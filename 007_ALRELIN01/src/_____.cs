/*
 * Holds the material, spec and quantity of a fire-damper commissioning item. All three start empty
 * and Refresh does nothing, so 工程量 changes only when it is set directly.
 */
using System.Collections.Generic;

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

        /// <summary>
        /// Write-only; nothing in this class reads the list.
        /// </summary>
        private List<string> calcs
        {
            set { _calcs = value; }
        }

        #endregion

        public override void Refresh(object a = null)
        {
        }
    }
}
