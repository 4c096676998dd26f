/*
 * Holds a serializable set of adjustable design rules: the heights map of doubles, three
 * int-to-double maps firstlevel, secondlevel and thirdlevel, and four scalar settings. It only
 * stores values; callers read and write the properties directly, starting either from the defaults
 * or from a full set of values.
 */
using System;
using System.Collections.Generic;
namespace CADLocation
{
    /// 规则类
    /// 专门存放规则
    /// 以备保存
    [Serializable] 
   public class WaterRule
    {
        /// 井深规则
        public Dictionary<double, double> heights { get; set; }
        ///三个管材类型的
        /// 优先级
        /// DN 最大直径浮动
        public Dictionary<int, double> firstlevel { get; set; }
        public Dictionary<int, double> secondlevel { get; set; }
        public Dictionary<int, double> thirdlevel { get; set; }

        /// <summary>
        /// DN增大要求
        /// </summary>
        public int sizechange { get; set; }
        /// <summary>
        /// 做法兰要求
        /// </summary>
        public double lengthchange { get; set; }
        /// <summary>
        /// 管井改线范围判定
        /// </summary>
        public int selectchange { get; set; }
        /// <summary>
        ///  水表+、-级数
        /// </summary>
        public int selectLevel { get; set; }
        public WaterRule()
        {
            // Each map starts empty rather than null, so callers can add entries at once without a
            // null check.
            heights = new Dictionary<double, double>();
            firstlevel = new Dictionary<int, double>();
            secondlevel = new Dictionary<int, double>();
            thirdlevel = new Dictionary<int, double>();
            sizechange = 80;
            lengthchange = 6;
            selectchange = 80;
            selectLevel = 2;
        }
        /// <summary>
        /// Assigns every argument as given, with no null or range checks; the dictionaries are
        /// shared with the caller, so later changes through either reference show in both.
        /// </summary>
        public WaterRule(Dictionary<double, double> heights, Dictionary<int, double> firstlevel, Dictionary<int, double> secondlevel, Dictionary<int, double> thirdlevel, int sizechange, double lengthchange,int selectchange,int selectLevel)
        {
            this.heights = heights;
            this.firstlevel = firstlevel;
            this.secondlevel = secondlevel;
            this.thirdlevel = thirdlevel;
            this.sizechange = sizechange;
            this.lengthchange = lengthchange;
            this.selectchange = selectchange;
            this.selectLevel = selectLevel;
        }
    }
}
