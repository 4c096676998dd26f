/*
 * The program's own enumerations, each with the members its callers name, and the modeltype strings
 * of LampsModel (CULAMPSMODELTYPE). Sign is a set of flags (StaticHelper.ToSign adds and removes
 * them bit by bit); Type_ActiveForm and RightMenu carry the WParam and LParam numbers that KHook
 * posts with message 96.
 */
using System;
using System.ComponentModel;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 数据行标记（可组合）
    /// </summary>
    [Flags]
    public enum Sign
    {
        Default = 0,
        此项不计 = 1,
        取消此项不计 = 2,
        只计配管 = 4,
        只计配线 = 8,
        取消只计配管和配线 = 16,
        全开槽 = 32,
        半开槽 = 64,
        不计开槽 = 128,
        分标段1 = 256,
        分标段2 = 512,
        分标段3 = 1024,
        取消分标段 = 2048,
        需重新刷新 = 4096
    }

    /// <summary>
    /// 数据来源：自动识别或手工录入
    /// </summary>
    public enum OprationType
    {
        AutoMatic,
        Manual
    }

    /// <summary>
    /// 附属工程的重算类型，每个对应一种计算规则
    /// </summary>
    public enum ReCalcType
    {
        Earth,
        PipeBrush,
        PipeKeepwarm,
        PipingRacks,
        PipingRack_Warms,
        PontRacks,
        Aczoiling,
        Groove,
        WindPipeKeepWarm,
        WindDeBug,
        ValveReduce,
        SprayerCalc,
        ReElectric
    }

    /// <summary>
    /// 主窗口工具栏按钮。SystemName is the systemtype a project must hold before the window opens;
    /// Remark is the button's tooltip; Description is the Name of the window the button opens (or of none).
    /// </summary>
    public enum MenuEnum
    {
        Unknow,
        [Remark("给排水"), Description("给排水计算窗口")]
        Water,
        [Remark(SystemName = "给排水", Remark = "水管识别"), Description("水管识别")]
        Spray,
        [Remark(SystemName = "给排水", Remark = "喷淋管道"), Description("喷淋管道")]
        Spraypipe,
        [Remark("通风排烟"), Description("通风排烟计算窗口")]
        Wind,
        [Remark(SystemName = "桥架", Remark = "桥架和防雷接地"), Description("桥架和防雷接地计算窗口")]
        Bridge,
        [Remark("外墙保温"), Description("外墙保温计算窗口")]
        ExteriorWall,
        [Remark(SystemName = "电气", Remark = "强电"), Description("强电计算窗口")]
        Cable,
        [Remark("弱电智能化"), Description("弱电智能化计算窗口")]
        Weak,
        [Remark("灯具"), Description("灯具计算窗口")]
        Lamps,
        [Remark("附属工程"), Description("附属工程")]
        AncillaryWorks,
        [Remark("连接CAD"), Description("连接CAD")]
        Conn,
        [Remark("查找和替换"), Description("BigTableFindAndReplace")]
        FindAndReplace,
        [Remark("导入文件数据"), Description("Frm_BlockStorage")]
        BlockStorage,
        [Remark("搜索"), Description("Frm_Searcher")]
        Searcher,
        [Remark("划分楼层"), Description("划分楼层")]
        SetLayer,
        [Remark("计算工具"), Description("Frm_CalcTool")]
        CalcTool
    }

    /// <summary>
    /// Extension 文件夹下的数据文件（StaticHelper.ExtensionFilePath 给出路径）
    /// </summary>
    public enum ExtensionEnum
    {
        ccpro,
        强电模板,
        弱电模板,
        回路识别的控制条件,
        附属工程计算规则,
        喷淋规则,
        WaterRule,
        历史打开文件记录,
        CAD属性设置,
        CAD图元数据,
        编码13,
        编码18,
        灯具编码13,
        灯具编码18,
        给排水编码13,
        给排水编码18,
        弱电智能化编码13,
        弱电智能化编码18,
        电气编码价格表13,
        电气编码价格表18,
        外墙保温编码13,
        外墙保温编码18,
        强电编码13,
        强电编码18,
        通风排烟编码13,
        通风排烟编码18,
        桥架编码13,
        桥架编码18,
        风口风阀规格与编码表13,
        风口风阀规格与编码表18,
        导流叶片设置13,
        导流叶片设置18
    }

    /// <summary>
    /// 文字查找的匹配方式：包含或完全相同
    /// </summary>
    public enum DBMatchMode
    {
        ModeLike,
        ModeAll
    }

    /// <summary>
    /// 最近一次发给CAD的命令（空格键重复该命令）
    /// </summary>
    public enum enum_CADCommandKey
    {
        UNKNOW,
        NULL,
        F1,
        F2,
        F3,
        F4,
        READ_POWER_DISTRIBUTION_BOX,
        READ_CIRCUIT,
        READ_LINE,
        CLICKSTARTPOINT,
        CLICKENDPOINT,
        CHOOSELINE
    }

    /// <summary>
    /// 灯具表记录的类型（LampsModel.modeltype 的取值）：行、列或单元格
    /// </summary>
    public static class CULAMPSMODELTYPE
    {
        public const string row = "row";
        public const string column = "column";
        public const string cell = "cell";
    }

    /// <summary>
    /// WParam of message 96: 1 = F1 length, 2 = F2 count, 4 = F4 text.
    /// </summary>
    public enum Type_ActiveForm
    {
        选择长度 = 1,
        选择数量 = 2,
        被激活 = 3,
        获得文字 = 4
    }

    /// <summary>
    /// 查询条件的比较方式
    /// </summary>
    public enum SelectMode
    {
        Equal
    }

    /// <summary>
    /// LParam of message 96.
    /// </summary>
    public enum RightMenu
    {
        Enable = 1
    }

    /// <summary>
    /// 系统类型（字典类型名）
    /// </summary>
    public enum SystemType
    {
        强电
    }

    /// <summary>
    /// 灯具类的系统类型
    /// </summary>
    public enum EmSystem
    {
        灯具
    }

    /// <summary>
    /// 详细数据窗口的打开方式
    /// </summary>
    public enum OpenType
    {
        定位 = 1
    }

    /// <summary>
    /// 布置步骤的方向
    /// </summary>
    public enum Direction
    {
        Left
    }

    /// <summary>
    /// 点选方式：其值为 func_Click 标记块编号的起始数
    /// </summary>
    public enum PickType
    {
        MultiplePoints = 1
    }
}
