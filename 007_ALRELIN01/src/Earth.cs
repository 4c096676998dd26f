using System;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 土石方计算规则
    /// </summary>
    [Serializable]
    public class Earth : BasicRule
    {
        /// <summary>
        /// 按规格取表中第一格相同的行，以其第二格乘以长度公式；规格为空或无此行时返回空字符串
        /// </summary>
        public string getCalc(string specific, string formula)
        {
            if (string.IsNullOrEmpty(specific))
                return "";
            EdRow edrow = dt.Rows.FirstOrDefault(p => p.Cells[0].Value == specific);
            if (edrow == null)
                return "";
            return string.Format("({0})*{1}", formula, edrow.Cells[1].Value);
        }
    }
}
