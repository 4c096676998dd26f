/*
 * Serializable inputs the program stages for the add-in's commands: the drawing attributes of a
 * command (DescribeData with its line DfAttr), the display settings and colours sent with
 * RegistEvent (DFAttr, ColorAttr, DefineColor), the matching tolerances (DefineCondition) and the
 * water rule (WaterRule). The add-in copies them into its own CADLocation types where it keeps
 * them.
 */
using System;
using System.Collections.Generic;

namespace Transfer
{
    [Serializable]
    public class DescribeData
    {
        /// <summary>
        /// 线的图层、颜色和比例
        /// </summary>
        public DfAttr Line { get; set; }
        public object Obj_Other { get; set; }
        public string Str_Other { get; set; }
        public double Dou_Other { get; set; }
        /// <summary>
        /// 扩展数据名
        /// </summary>
        public string XDataName { get; set; }

        public DescribeData()
        {
        }
        /// <summary>
        /// Of the attributes, the add-in reads only the first, as Line.
        /// </summary>
        public DescribeData(DfAttr line, DfAttr other)
        {
            Line = line;
        }
        /// <summary>
        /// Of the attributes and strings, the add-in reads only the first attribute, as Line.
        /// </summary>
        public DescribeData(DfAttr line, DfAttr text, DfAttr point, string str1, string str2, string str3, string str4)
        {
            Line = line;
        }
    }

    [Serializable]
    public class DfAttr
    {
        public string Layer { get; set; }
        /// <summary>
        /// R, G, B
        /// </summary>
        public int[] Color { get; set; }
        public double Scale { get; set; }

        public DfAttr(string layer, int[] rgb, double scale)
        {
            Layer = layer;
            Color = rgb;
            Scale = scale;
        }
    }

    [Serializable]
    public class DFAttr
    {
        public double Scale;
        public int LineWeight;
        public double Precision;
        public double Height;
        public double Offset;
        public double BlockScale;
        public double Roation;
        public bool Msk;
        public bool Show;

        public void SetAttr(double scale, int linewidth, double precision, double height, double offset, double blockscale, double roation, bool msk, bool show)
        {
            Scale = scale;
            LineWeight = linewidth;
            Precision = precision;
            Height = height;
            Offset = offset;
            BlockScale = blockscale;
            Roation = roation;
            Msk = msk;
            Show = show;
        }
    }

    [Serializable]
    public class ColorAttr
    {
        public DefineColor lineColor { get; set; }
        public DefineColor areaColor { get; set; }
        public DefineColor cblockColor { get; set; }
        public DefineColor dblockColor { get; set; }
        public DefineColor textColor { get; set; }
        public DefineColor opontColor { get; set; }
        public DefineColor xpontColor { get; set; }
        public DefineColor wpontColor { get; set; }
        public DefineColor gapColor { get; set; }
        public DefineColor pipeColor { get; set; }
    }

    [Serializable]
    public class DefineColor
    {
        public int color_R;
        public int color_G;
        public int color_B;

        /// <summary>
        /// rgb holds R, G and B in that order.
        /// </summary>
        public DefineColor(int[] rgb)
        {
            color_R = rgb[0];
            color_G = rgb[1];
            color_B = rgb[2];
        }
    }

    [Serializable]
    public class DefineCondition
    {
        public double Direction_Condition;
        public double Gap_Condition;
        public double Pont_Condition;
        public double Pipe_Condition;

        public double Gap_Pont_Condition;
        public double Pipe_Pont_Condition;
        public bool Color_Conditon;
        public bool LineType_Conditon;
        public bool LineWeight_Condition;
        public bool Layer_Condition;
        public bool Use_Direct_Condition;
    }

    /// 规则类
    [Serializable]
    public class WaterRule
    {
        /// 井深规则
        public Dictionary<double, double> heights { get; set; }
        /// <summary>
        /// 三个管材类型的DN最大直径浮动
        /// </summary>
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
        /// 水表+、-级数: which of the three levels sizes the pipes
        /// </summary>
        public int selectLevel { get; set; }

        public WaterRule(Dictionary<double, double> heights, Dictionary<int, double> firstlevel, Dictionary<int, double> secondlevel, Dictionary<int, double> thirdlevel, int sizechange, double lengthchange, int selectchange, int selectLevel)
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
