// Stand-in for AutoCAD: Autodesk.AutoCAD.Colors, written from the project's callers.
// Colours by layer, by block, by index into the 256-entry index palette, or by RGB.
using System;

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod : byte
    {
        ByLayer = 0xC0,
        ByBlock = 0xC1,
        ByColor = 0xC2,
        ByAci = 0xC3,
        ByPen = 0xC4,
        Foreground = 0xC5,
        None = 0xC8
    }

    [Serializable]
    public sealed class Color
    {
        Color(ColorMethod method, short index, byte r, byte g, byte b)
        {
            ColorMethod = method; index_ = index; Red = r; Green = g; Blue = b;
        }
        readonly short index_;
        public ColorMethod ColorMethod { get; }
        /// <summary>
        /// Red, Green and Blue stay 0 for colours made by index in this stub, unlike AutoCAD, which
        /// gives the palette entry's RGB; here only ColorValue gives that RGB.
        /// </summary>
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsByAci => ColorMethod == ColorMethod.ByAci;
        public bool IsByColor => ColorMethod == ColorMethod.ByColor;

        /// <summary>0 by block, 256 by layer, the index itself, or the nearest index of an RGB colour.</summary>
        public short ColorIndex
        {
            get
            {
                switch (ColorMethod)
                {
                    case ColorMethod.ByBlock: return 0;
                    case ColorMethod.ByLayer: return 256;
                    case ColorMethod.ByColor: return NearestIndex(Red, Green, Blue);
                    default: return index_;
                }
            }
        }

        /// <summary>The name from a colour book; plain colours have none.</summary>
        public string ColorName => "";
        public string BookName => "";

        public string ColorNameForDisplay
        {
            get
            {
                switch (ColorMethod)
                {
                    case ColorMethod.ByBlock: return "ByBlock";
                    case ColorMethod.ByLayer: return "ByLayer";
                    case ColorMethod.ByColor: return Red + "," + Green + "," + Blue;
                    default: return index_ >= 1 && index_ <= 7 ? Names[index_] : index_.ToString();
                }
            }
        }

        static readonly string[] Names = { "", "red", "yellow", "green", "cyan", "blue", "magenta", "white" };

        /// <summary>The RGB value: the palette entry for an index, white for by layer / by block.</summary>
        public System.Drawing.Color ColorValue
        {
            get
            {
                if (ColorMethod == ColorMethod.ByColor) return System.Drawing.Color.FromArgb(Red, Green, Blue);
                if (ColorMethod == ColorMethod.ByAci) { int[] c = Palette(index_); return System.Drawing.Color.FromArgb(c[0], c[1], c[2]); }
                return System.Drawing.Color.FromArgb(255, 255, 255);
            }
        }

        public static Color FromColorIndex(ColorMethod method, short index)
        {
            if (method == ColorMethod.ByAci && index == 256) method = ColorMethod.ByLayer;
            if (method == ColorMethod.ByAci && index == 0) method = ColorMethod.ByBlock;
            return new Color(method, index, 0, 0, 0);
        }

        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, 0, red, green, blue);
        public static Color FromColor(System.Drawing.Color c) => FromRgb(c.R, c.G, c.B);

        public override bool Equals(object obj) =>
            obj is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.Red == Red && c.Green == Green && c.Blue == Blue;
        public override int GetHashCode() => ((int)ColorMethod << 24) ^ (ColorIndex << 12) ^ (Red << 16) ^ (Green << 8) ^ Blue;
        public override string ToString() => ColorNameForDisplay;

        /// <summary>RGB of an entry of the index palette.</summary>
        internal static int[] Palette(int i)
        {
            switch (i)
            {
                case 1: return new[] { 255, 0, 0 };
                case 2: return new[] { 255, 255, 0 };
                case 3: return new[] { 0, 255, 0 };
                case 4: return new[] { 0, 255, 255 };
                case 5: return new[] { 0, 0, 255 };
                case 6: return new[] { 255, 0, 255 };
                case 8: return new[] { 128, 128, 128 };
                case 9: return new[] { 192, 192, 192 };
            }
            if (i >= 250 && i <= 255)
            {
                int[] grey = { 51, 80, 105, 130, 190, 255 };
                int v = grey[i - 250];
                return new[] { v, v, v };
            }
            if (i < 10 || i > 249) return new[] { 255, 255, 255 };
            // Entries 10-249: 24 hues 15 degrees apart, 5 brightness steps, full and half saturation.
            double hue = (i - 10) / 10 * 15.0;
            int k = (i - 10) % 10;
            double value = new[] { 255, 204, 153, 127, 76 }[k / 2];
            double sat = k % 2 == 0 ? 1.0 : 0.5;
            double h = hue / 60.0, f = h - Math.Floor(h);
            double p = value * (1 - sat), q = value * (1 - sat * f), t = value * (1 - sat * (1 - f));
            double r, g, b;
            switch ((int)Math.Floor(h) % 6)
            {
                case 0: r = value; g = t; b = p; break;
                case 1: r = q; g = value; b = p; break;
                case 2: r = p; g = value; b = t; break;
                case 3: r = p; g = q; b = value; break;
                case 4: r = t; g = p; b = value; break;
                default: r = value; g = p; b = q; break;
            }
            return new[] { (int)r, (int)g, (int)b };
        }

        internal static short NearestIndex(int r, int g, int b)
        {
            short best = 7;
            int bestD = int.MaxValue;
            for (short i = 1; i <= 255; i++)
            {
                int[] c = Palette(i);
                int d = (c[0] - r) * (c[0] - r) + (c[1] - g) * (c[1] - g) + (c[2] - b) * (c[2] - b);
                if (d < bestD) { bestD = d; best = i; }
            }
            return best;
        }
    }

    /// <summary>Transparency by alpha (0 clear .. 255 opaque).</summary>
    [Serializable]
    public struct Transparency
    {
        public Transparency(byte alpha) { Alpha = alpha; IsByAlpha = true; }
        public byte Alpha { get; }
        public bool IsByAlpha { get; }
    }
}
