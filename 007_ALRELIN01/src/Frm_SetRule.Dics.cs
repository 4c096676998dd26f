/*
 * The lookup tables of the rule panel: the row list bound to each rule tab (DataDics), the texture
 * names per rule and group (TextureDics), the specification names per trade and rule
 * (AloneSpecificationDics), and the display titles of each grid's columns (DGVShowNameDics).
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {
        /// <summary>
        /// 规则名称 → 该页表格绑定的数据
        /// </summary>
        Dictionary<string, object> DataDics = new Dictionary<string, object>();
        /// <summary>
        /// 规则名称 → 分组 → 材质名称
        /// </summary>
        Dictionary<string, Dictionary<string, List<string>>> TextureDics = new Dictionary<string, Dictionary<string, List<string>>>();
        /// <summary>
        /// 专业 → 规则名称 → 规格名称
        /// </summary>
        Dictionary<string, Dictionary<string, List<string>>> AloneSpecificationDics = new Dictionary<string, Dictionary<string, List<string>>>();
        /// <summary>
        /// 表格名称 → { 列名, 显示名称 }
        /// </summary>
        Dictionary<string, List<string[]>> DGVShowNameDics = new Dictionary<string, List<string[]>>();
    }
}
