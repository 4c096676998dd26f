/*
 * Describes one default value: a name, the specification entries it applies to, its calculation
 * type and an associated rule object of any type.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 计算默认值类型
    /// </summary>
    public class DefaultKeyValue
    {
        string cmu;
        public string Name
        {
            get { return cmu; }
            set { cmu = value; }
        }

        List<RePreject> cmv;
        public List<RePreject> Values
        {
            get { return cmv; }
            set { cmv = value; }
        }

        ReCalcType cmw;
        public ReCalcType Type
        {
            get { return cmw; }
            set { cmw = value; }
        }

        object cmx;
        public object rule
        {
            get { return cmx; }
            set { cmx = value; }
        }

        /// <summary>
        /// Stores all four arguments through the properties; the list is kept by reference, so
        /// later changes to the caller's list show through Values.
        /// </summary>
        public DefaultKeyValue(string name, List<RePreject> values, object rule, ReCalcType type)
        {
            Name = name;
            Values = values;
            this.rule = rule;
            Type = type;
        }

    }
}
