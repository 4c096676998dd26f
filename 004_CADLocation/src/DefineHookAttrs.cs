/*
 * Holds drawing and display settings, colour sets and matching tolerances as plain serializable
 * objects. DefineAttribute keeps one shared DFAttr and one shared ColorAttr in static properties
 * that other code reads; for example, the key hook passes colorattr when it creates the basic
 * layers. DefineColor and DefineCondition fill themselves from the matching Transfer types field
 * by field.
 */
using System;
using Transfer;

namespace CADLocation
{
    [Serializable]
    public static class DefineAttribute
    {
        /// <summary>
        /// Because this is static, every caller shares one instance, and it stays null until
        /// something assigns it.
        /// </summary>
        public static DFAttr dfattr { get; set; }
        public static ColorAttr colorattr { get; set; }
        public static bool Regist { get; set; }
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

        /// <summary>
        /// AfterPath picks between two presets: the first block always runs, then AfterPath
        /// overwrites most fields. For example, new DFAttr(false) gives LineWeight 30, Offset 1 and
        /// BlockScale 1, while new DFAttr(true) gives 50, 0 and 0.8. Scale, Precision, Height, Msk
        /// and Show end up the same in both cases, and Roation stays 0.
        /// </summary>
        public DFAttr(bool AfterPath)
        {
            Scale = 1000;
            LineWeight = 30;
            Precision = 0.2;
            Height = 20;
            Offset = 1;
            BlockScale = 1;
            Msk = true;
            Show = true;
            if (AfterPath)
            {
                Scale = 1000;
                LineWeight = 50;
                Precision = 0.2;
                Height = 20;
                Offset = 0;
                Msk = true;
                Show = true;
                BlockScale = 0.8;
                Roation = 0;
            }
        }
        /// <summary>
        /// Replaces all nine values at once, and the linewidth argument lands in LineWeight. No
        /// range checks are made on any value.
        /// </summary>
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
        /// <summary>
        /// Takes all nine values from the program's settings.
        /// </summary>
        public void SetAttr(Transfer.DFAttr e)
        {
            SetAttr(e.Scale, e.LineWeight, e.Precision, e.Height, e.Offset, e.BlockScale, e.Roation, e.Msk, e.Show);
        }
    }
    [Serializable]
    public class ColorAttr
    {
        /// <summary>
        /// Every colour starts as the grey 168,168,168 that DefineColor starts from, whichever the
        /// flag; SetColor then takes the program's colours.
        /// </summary>
        public ColorAttr(bool AfterPath)
        {
            lineColor = new DefineColor(168, 168, 168);
            areaColor = new DefineColor(168, 168, 168);
            cblockColor = new DefineColor(168, 168, 168);
            dblockColor = new DefineColor(168, 168, 168);
            textColor = new DefineColor(168, 168, 168);
            opontColor = new DefineColor(168, 168, 168);
            xpontColor = new DefineColor(168, 168, 168);
            wpontColor = new DefineColor(168, 168, 168);
            gapColor = new DefineColor(168, 168, 168);
            pipeColor = new DefineColor(168, 168, 168);
        }
        /// <summary>
        /// Takes all ten colours from the program's settings.
        /// </summary>
        public void SetColor(Transfer.ColorAttr e)
        {
            lineColor = new DefineColor(e.lineColor);
            areaColor = new DefineColor(e.areaColor);
            cblockColor = new DefineColor(e.cblockColor);
            dblockColor = new DefineColor(e.dblockColor);
            textColor = new DefineColor(e.textColor);
            opontColor = new DefineColor(e.opontColor);
            xpontColor = new DefineColor(e.xpontColor);
            wpontColor = new DefineColor(e.wpontColor);
            gapColor = new DefineColor(e.gapColor);
            pipeColor = new DefineColor(e.pipeColor);
        }
        /// <summary>
        /// A new ColorAttr has all ten colours null until they are assigned, so readers must expect
        /// unset entries.
        /// </summary>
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
        /// The 168 values are overwritten straight away, so the object always ends up holding r, g
        /// and b exactly as given, with no clamping to 0–255.
        /// </summary>
        public DefineColor(int r, int g, int b)
        {
            color_R = 168;
            color_G = 168;
            color_B = 168;
            color_R = r;
            color_G = g;
            color_B = b;
        }
        public DefineColor(Transfer.DefineColor e)
        {
            color_R = 168;
            color_G = 168;
            color_B = 168;
            color_R = e.color_R;
            color_G = e.color_G;
            color_B = e.color_B;
        }
        /// <summary>
        /// R, G, B
        /// </summary>
        public int[] GetRGB()
        {
            return new int[] { color_R, color_G, color_B };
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
        /// <summary>
        /// All tolerances 0 and all flags off.
        /// </summary>
        public DefineCondition()
        {
        }
        /// <summary>
        /// Copies every tolerance and flag from the Transfer object. All of them are value types,
        /// so later edits to e don't reach this object.
        /// </summary>
        public DefineCondition(Transfer.DefineCondition e)
        {
            Direction_Condition = e.Direction_Condition;
            Gap_Condition = e.Gap_Condition;
            Pont_Condition = e.Pont_Condition;
            Pipe_Condition = e.Pipe_Condition;
            Gap_Pont_Condition = e.Gap_Pont_Condition;
            Pipe_Pont_Condition = e.Pipe_Pont_Condition;
            Color_Conditon = e.Color_Conditon;
            LineType_Conditon = e.LineType_Conditon;
            LineWeight_Condition = e.LineWeight_Condition;
            Layer_Condition = e.Layer_Condition;
            Use_Direct_Condition = e.Use_Direct_Condition;
        }
    }
}
