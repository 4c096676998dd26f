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
        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        List<RePreject> _values;
        public List<RePreject> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        ReCalcType _type;
        public ReCalcType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        object _rule;
        public object rule
        {
            get { return _rule; }
            set { _rule = value; }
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
