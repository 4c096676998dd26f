/*
 * Defines the trench backfill rule on the shared table; its getCalc returns an empty string for
 * any arguments.
 */
using System;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 沟槽回填规则
    /// </summary>
    [Serializable]
    public class Groove : BasicRule
    {
        public string getCalc(string specific, string perLenth)
        {
            string result;
            string r = "";
            result = r;
            return result;
        }

    }
}
