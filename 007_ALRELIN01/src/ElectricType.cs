/*
 * A wiring template group, read with SerializableHelp.Read from the 强电模板 or 弱电模板 file in the
 * Extension folder. Each ElectricMode's code is the index of its entry in the template combo box,
 * Model is the formula text put into the rows (after ReplaceLayerHeightAndPreValue) and type the
 * wiring type written beside it.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    [Serializable]
    public class ElectricType
    {
        public List<ElectricMode> modes { get; set; }
    }

    [Serializable]
    public class ElectricMode
    {
        public int code { get; set; }
        public string Model { get; set; }
        public string type { get; set; }
    }
}
