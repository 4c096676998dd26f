/*
 * Holds the settings of one low-voltage switch project as a serializable object graph. It has
 * project-level options, such as fiber core count, single-mode fiber, large-pair voice and
 * terminal points, plus a list of tabs, each with its own list of switch entries. Both classes are
 * marked Serializable, so a field-based formatter can carry the whole graph, including the nested
 * tab list.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 弱电基本开关数据 2022.01.25
    /// </summary>
    [Serializable]
    public class WeakCurrentSwitchBasicModel
    {
        /// <summary>
        /// These private fields back the matching properties. Field-based serialization stores
        /// fields by name, so renaming them, or the hidden fields behind the auto-properties,
        /// changes the stored shape.
        /// </summary>
        private byte[] _multiplelocation;
        private string _opticalFiberCoreNumber;
        private bool _isSingleMode;
        private string _speechLargeLogarithms;

        /// <summary>
        /// 编号
        /// </summary>
        public string id { set; get; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string projectname { set; get; }

        /// <summary>
        /// 倍率
        /// </summary>
        public string multiple { set; get; }

        /// <summary>
        /// 倍率位置
        /// </summary>
        public byte[] multiplelocation { set { _multiplelocation = value; } get { return _multiplelocation; } }

        /// <summary>
        /// 光纤芯数
        /// </summary>
        public string opticalFiberCoreNumber { set { _opticalFiberCoreNumber = value; } get { return _opticalFiberCoreNumber; } }

        /// <summary>
        /// 是否单模光纤
        /// </summary>
        public bool isSingleMode { set { _isSingleMode = value; } get { return _isSingleMode; } }

        /// <summary>
        /// 大对数语音
        /// </summary>
        public string speechLargeLogarithms { set { _speechLargeLogarithms = value; } get { return _speechLargeLogarithms; } }

        /// <summary>
        /// 网口端点
        /// </summary>
        public string endPointOfNetPort { set; get; }

        /// <summary>
        /// 无线AP终端位置
        /// </summary>
        public string wirelessAPTerminalLocation { set; get; }

        /// <summary>
        /// 语音终端点
        /// </summary>
        public string terminalPointOfSpeech { set; get; }

        /// <summary>
        /// 考虑成本价
        /// </summary>
        public bool isConsiderationCost { set; get; }

        /// <summary>
        /// 光电转换
        /// </summary>
        public bool isOptoelectronicConversion { set; get; }

        /// <summary>
        /// 监控器/感应点数
        /// </summary>
        public string monitoringTerminalPoint { set; get; }

        /// <summary>
        /// 列表数据
        /// </summary>
        public List<WeakCurrentSwitchTabModel> weakcurrentswitchtablist { set; get; }

        /// <summary>
        /// This class is also marked Serializable because the outer list holds it, and field-based
        /// serialization of the outer object needs every type it reaches to be serializable. The
        /// outer weakcurrentswitchtablist has no initializer and stays null until something assigns
        /// it.
        /// </summary>
        [Serializable]
        public class WeakCurrentSwitchTabModel
        {
            private int _index;

            /// <summary>
            /// 下标
            /// </summary>
            public int index { set { _index = value; } get { return _index; } }

            /// <summary>
            /// 选项卡名
            /// </summary>
            public string tabname { set; get; }

            public List<WeakCurrentSwitchModel> weakcurrentswitchlist { set; get; }

            /// <summary>
            /// This is the only constructor, so a tab always starts with an index, a name and an
            /// empty, non-null switch list that is ready for adds.
            /// </summary>
            public WeakCurrentSwitchTabModel(int a, string name)
            {
                index = a;
                tabname = name;
                weakcurrentswitchlist = new List<WeakCurrentSwitchModel>();
            }
        }
    }
}
