/*
 * Builds pool formula text from the rule table's coefficient for a specification.
 */
using System;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 水池防腐保温规则
    /// </summary>
    [Serializable]
    public class Aczoiling : BasicRule
    {
        public string getCalc(string specific, string perLenth)
        {
            if (!string.IsNullOrEmpty(specific))
            {
                // Matches the first cell by exact string comparison, and the first matching row
                // wins; with row ("A","1.2") and length "10+5" the result is "(10+5)*1.2", while
                // no match or an empty specific gives "".
                EdRow row = dt.Rows.FirstOrDefault(a => a.Cells[0].Value == specific);
                if (row != null)
                {
                    return string.Format("({0})*{1}", perLenth, row.Cells[1].Value);
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }

        }
    }
}
