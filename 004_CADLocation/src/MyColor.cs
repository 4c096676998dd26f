/*
 * A color record whose kind is read from A, ColorIndex and ColorName. The private constructors
 * force creation through the three factories.
 */
using System;

namespace CADLocation
{
    [Serializable]
    public class MyColor
    {
        public int A { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public int ColorIndex { get; set; }
        public string ColorName { get; set; }


        private MyColor()
        {
            ColorName = "Default";
            A = -2;
        }
        //byArgb
        private MyColor(int a, int r, int g, int b)
        {
            ColorIndex = 0;
            ColorName = "ByARGB";
            A = a;
            R = r;
            G = g;
            B = b;
        }

        private MyColor(int r, int g, int b)
        {
            // The RGB kind is marked by A = -1 and ColorIndex -1; components are stored without
            // any range check.
            ColorIndex = -1;
            ColorName = "ByRGB";
            A = -1;
            R = r;
            G = g;
            B = b;
        }


        public static MyColor FromArgb(int a, int r, int g, int b)
        {
            return new MyColor(a, r, g, b);
        }

        public static MyColor FromRgb(int r, int g, int b)
        {
            return new MyColor(r, g, b);
        }

        public static MyColor DefaultColor()
        {
            return new MyColor();
        }
    }
}
