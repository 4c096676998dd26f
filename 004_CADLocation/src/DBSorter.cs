/*
 * Captures the text of single-line text, multiline text and attribute definitions together with
 * its insertion point, and provides comparisons that order those captures left to right or top to
 * bottom. DBSortModel groups captures that share one y value, so whole rows can be ordered by the
 * same top-to-bottom rule. GetSpecific pulls the first two numbers of at least 20 out of a string,
 * and the private helpers pick one of them.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CADLocation
{
    public class DBSort
    {
        public string Text { get; set; }
        public double Pt_y { get; set; }
        public double Pt_x { get; set; }
        public DBSort(DBText text)
        {
            this.Text = text.TextString;
            Point3d px = text.Position;
            this.Pt_x = px.X;
            this.Pt_y = text.Position.Y;
        }
        /// <summary>
        /// MText.Text gives the text without formatting codes, and Location is its insertion point.
        /// </summary>
        /// <summary>
        /// A text with its insertion point's X and Y.
        /// </summary>
        public DBSort(string text, double x, double y)
        {
            this.Text = text;
            this.Pt_x = x;
            this.Pt_y = y;
        }
        public DBSort(MText text)
        {
            this.Text = text.Text;
            Point3d px = text.Location;
            this.Pt_x = px.X;
            this.Pt_y = text.Location.Y;
        }
        public DBSort(AttributeDefinition attribute)
        {
            this.Text = attribute.TextString;
            Point3d px = attribute.Position;
            this.Pt_x = px.X;
            this.Pt_y = attribute.Position.Y;
        }
    }
    public class DBSortModel
    {
        public double Pt_y { get; set; }
        public List<DBSort> list { get; set; }
        /// <summary>
        /// The row's Y under the name the program reads it by.
        /// </summary>
        public double y { get { return Pt_y; } set { Pt_y = value; } }
        /// <summary>
        /// An empty row at height y.
        /// </summary>
        public DBSortModel(double y)
        {
            Pt_y = y;
            list = new List<DBSort>();
        }

    }
    public partial class DBSortMethod
    {
        /// <summary>
        /// Find specific string
        /// </summary>
        public static double[] GetSpecific(string _str)
        {
            string mark = _str;
            // A match is a run of digits with at most one decimal part, using the current
            // culture's decimal separator, and is parsed with the current culture. For example,
            // with a dot as decimal separator,
            // "K12+345.6 W 25" yields 12, 345.6 and 25. The 12 is dropped for being below 20, so
            // the result is {345.6, 25}.
            string pattern = @"[0-9]+(" + Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) + @"[0-9]+)?";
            Regex regex = new Regex(pattern);
            MatchCollection matches = regex.Matches(mark);
            List<double> doubles = new List<double>();
            foreach (Match item in matches)
            {
                if (double.Parse(item.Value) >= 20)
                {
                    doubles.Add(double.Parse(item.Value));
                }
            }

            // Fewer than two qualifying numbers returns null rather than a partial array.
            if (doubles.Count <= 1)
            {
                return null;
            }
            return new double[2] { doubles[0], doubles[1] };
        }
        /// <summary>
        /// Compare x[small to large]
        /// </summary>
        public static int SortCompare_x(DBSort p1, DBSort p2)
        {
            int iComp = 0;
            double x1 = p1.Pt_x;
            double x2 = p2.Pt_x;
            // Orders by ascending x, and equal x gives 0, so List.Sort leaves such items in no
            // fixed order.
            if (x1 > x2)
            {
                iComp = 1;
                return iComp;
            }
            if (x1 < x2)
            {
                iComp = -1;
                return iComp;
            }
            return iComp;
        }

        /// <summary>
        /// Sort by y-axis coordinates 
        /// </summary>
        /// <returns>compare mark</returns>
        public static int SortCompare_y(DBSort p1, DBSort p2)
        {
            int iComp = 0;
            double y1 = p1.Pt_y;
            double y2 = p2.Pt_y;
            // Returns -1 when y1 is larger, which gives descending y: the highest item comes
            // first, reading from the top of the drawing down.
            if (y1 > y2)
            {
                iComp = -1;
                return iComp;
            }
            if (y1 < y2)
            {
                iComp = 1;
                return iComp;
            }
            return iComp;
        }
        /// <summary>
        /// Applies the same top-to-bottom order to whole rows, using each group's shared Pt_y.
        /// </summary>
        public static int SortCompare_y(DBSortModel p1, DBSortModel p2)
        {
            int iComp = 0;
            double y1 = p1.Pt_y;
            double y2 = p2.Pt_y;
            if (y1 > y2)
            {
                iComp = -1;
                return iComp;
            }
            if (y1 < y2)
            {
                iComp = 1;
                return iComp;
            }
            return iComp;
        }
        /// <summary>
        /// Takes the second number from GetSpecific. Text with fewer than two numbers of at least
        /// 20 makes it index a null result and throw.
        /// </summary>
        private static double GetDouble(string _str)
        {
            return GetSpecific(_str)[1];
        }
        /// <summary>
        /// Takes the first of the two numbers, under the same precondition as GetDouble.
        /// </summary>
        private static double GetSort(string _str)
        {
            return GetSpecific(_str)[0];
        }
        /// <summary>
        /// The first number in the text, e.g. 100 for "DN100" and 12.5 for "φ12.5"; 0 when it has
        /// none, so such texts come first.
        /// </summary>
        public static double Get_SortStr(string _str)
        {
            Match match = Regex.Match(_str, @"[0-9]+(\.[0-9]+)?");
            return match.Success ? double.Parse(match.Value, System.Globalization.CultureInfo.InvariantCulture) : 0;
        }
        /// <summary>
        /// Adds every match of reg in text to texts.
        /// </summary>
        public static void func_GetNumb(Regex reg, string text, List<string> texts)
        {
            foreach (Match match in reg.Matches(text))
            {
                texts.Add(match.Value);
            }
        }
        /// <summary>
        /// Orders specification texts as ExMethod.func_OrderSpecifications does.
        /// </summary>
        public static List<string> func_SortText(List<string> list)
        {
            return ExMethod.func_OrderSpecifications(list);
        }
        private static double GetSortStr(string _str)
        {
            return Get_SortStr(_str);
        }
    }
}
