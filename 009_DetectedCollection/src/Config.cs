/*
 * Defines the detection modes and pipe connection categories, and DetectedResult, which packages a
 * check's outcome per floor. A DetectedResult holds one base-floor Result and a list of
 * other-floor Results. Each Result is built from a LayerData's height, lower height and name, with
 * every 第 character removed from the name. Floors can be supplied through the constructor or added
 * afterwards, and a null layer or array passed directly is ignored rather than raising an error.
 */
using System;
using System.Collections.Generic;
using DetectedCollection;
using CADLocation;
namespace DetectedCollection
{
    /// <summary>
    /// 检测模式枚举
    /// </summary>
    public enum DetectedMode
    {
        /// <summary>
        /// Values below 1 are not pipe situations; the described modes run from 1 to 18.
        /// </summary>
        AutoDetected = -1,
        DBNull = 0,
        /// <summary>
        /// 给水线，排气管断,两种管都有，点连接
        /// </summary>
        GGX = 1,
        /// <summary>
        /// 给水线，排气管断,有给水管没有排气管
        /// </summary>
        GGQX = 2,
        /// <summary>
        /// 给水线，排气管断,没有给水管有排气管
        /// </summary>
        GGQGX = 3,
        /// <summary>
        /// 给水线，排气管连接，两种管都有
        /// </summary>
        GGQJX = 4,
        /// <summary>
        /// 给水线，排气管连接，有给水管没排气管
        /// </summary>
        GGQJQX = 5,
        /// <summary>
        /// 给水线，排气管连接，有排气管没给水管
        /// </summary>
        GGQJQGX = 6,
        /// <summary>
        /// 下水线，给水管断,两种管都有，点连接
        /// </summary>
        XGX = 7,
        /// <summary>
        /// 下水线，给水管断，有下水管没有给水管
        /// </summary>
        XQX = 8,
        /// <summary>
        /// 下水线，给水管断，有给水管没下水管
        /// </summary>
        XQGX = 9,
        /// <summary>
        /// 下水线，给水管连接，两种管都有
        /// </summary>
        XGQGX = 10,
        /// <summary>
        /// 下水线，给水管连接，有下水管没给水管
        /// </summary>
        XGQX = 11,
        /// <summary>
        /// 下水线，下水管断,两种管都有，点连接
        /// </summary>
        XQJX = 12,
        /// <summary>
        /// 下水线，下水管断,有下水管没有给水管，点连接
        /// </summary>
        XQJQX = 13,
        /// <summary>
        /// 下水线，下水管断,有给水管没下水管
        /// </summary>
        XQJQGX = 14,
        /// <summary>
        /// 下水线，下水管连接，给水管断,两种管都有，点连接
        /// </summary>
        XJQX = 15,
        /// <summary>
        /// 给水线，给水管断，没排气管
        /// </summary>
        XGD = 16,
        /// <summary>
        /// 下水线，下水管断，没给水管
        /// </summary>
        XQD = 17,
        /// <summary>
        /// 下水线，给水管断，没下水管，给水管没经过下水管网
        /// </summary>
        XGQD = 18,
    }
    /// <summary>
    /// 管线连接分类
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Members are distinct bits (1, 2, 4), so several can be combined with bitwise OR; Box |
        /// Pump gives 3, and None (0) means no category.
        /// </summary>
        None = 0,
        /// <summary>
        /// 箱体
        /// </summary>
        Box = 1<<0,
        /// <summary>
        /// 水泵
        /// </summary>
        Pump = 1 << 1,
        Draughtfan = 1<<2,

    }
    /// <summary>
    /// 检测结果转换类
    /// </summary>
    [Serializable]
    public class DetectedResult
    {
        /// <summary>
        /// 当前图层检索结果
        /// </summary>
         public Result BasicLayer{ get; set; }
        /// <summary>
        /// 结果类型
        /// </summary>
        public string type {get;set;}
        /// <summary>
        /// 连接类型
        /// </summary>
        public ConnectionType typesecond { get; set; }
        /// <summary>
        /// 其他图层操作结果集合
        /// </summary>
         public List<Result> OtherLayers { get; set; }
        public DetectedResult()
        {
            // The two-argument constructor does not assign typesecond, so there it keeps the enum
            // default, which is also None.
            this.typesecond = ConnectionType.None;
        }
        /// <summary>
        /// 添加基准图层
        /// </summary>
        /// <param name="layer">基准图层</param>
        public void AddFirst(LayerData layer)
        {
            // Calling this again replaces the base floor rather than adding a second one.
            if (layer == null) return;
            BasicLayer = new Result(layer.LayerHeight, layer.DownHeight,layer.LayerName.Replace("第",""));
        }
        /// <summary>
        /// 添加其他图层
        /// </summary>
        /// <param name="layer">图层</param>
        public void AddOther(LayerData layer)
        {
            if (layer == null) return;
            // OtherLayers stays null until the first addition, so readers must allow for a null
            // list.
            if (OtherLayers == null)
                OtherLayers = new List<Result>();
            OtherLayers.Add(new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName.Replace("第", "")));
        }
        /// <summary>
        /// 批量添加其他图层
        /// </summary>
        /// <param name="layers">图层集合</param>
        public void AddOther(params LayerData[] layers)
        {
            // Each element must be non-null, since its properties are read without a check.
            if (layers == null) return;
            if (OtherLayers == null)
                OtherLayers = new List<Result>();
            foreach (LayerData layer in layers)
            {
                OtherLayers.Add(new Result(layer.LayerHeight, layer.DownHeight, layer.LayerName.Replace("第", "")));
            }
        }
        /// <summary>
        /// With a null first, the constructor returns at once, so others is ignored and both
        /// BasicLayer and OtherLayers stay null. With an empty others, OtherLayers stays null until
        /// AddOther is called.
        /// </summary>
        public DetectedResult(LayerData first, params LayerData[] others)
        {
            if (first == null) return;
            BasicLayer = new Result(first.LayerHeight, first.DownHeight,first.LayerName.Replace("第",""));
            if (others != null)
            {
                if (others.Length > 0)
                {
                    OtherLayers = new List<Result>();
                    foreach (LayerData layer in others)
                    {
                        OtherLayers.Add(new Result(layer.LayerHeight, layer.DownHeight,layer.LayerName.Replace("第","")));
                    }
                }
            }
        }
    }
}
