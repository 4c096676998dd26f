/*
 * Builds closed outline polylines around CAD points and text, works out where a label sits beside
 * a line segment, and picks apart and rewrites bracket-keyed quantity formulas. It also exports a
 * grid of summary items to an Excel sheet. The export turns each grid row into a code model, looks
 * up every non-empty code in a bill-of-quantities table and a norm table chosen by province and
 * version, and builds output rows from the matches. When a code has no match or is empty, a
 * numbered "03B" row is generated instead. The static currentIndex counter for those numbers is
 * shared across calls and is only reset by Out. Grid cells of exported rows are tinted light cyan
 * as a side effect.
 */
using CADLocation;
using Jalrelio;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;

namespace ALRELIN._0._1
{
    public static partial class PBFunc
    {
        /// <summary>
        /// Calls Remove on the exception's Data dictionary, passing the integer key Data.Count - 1;
        /// nothing is returned.
        /// </summary>
        public static void RemoveEx(this Exception exception)
        {
            Exception ex = exception;
            ex.Data.Remove(exception.Data.Count - 1);
        }

        /// <summary>
        /// Removes every bracketed span, from the last opening marker to the first closing marker
        /// after it, working from the end of the string so nested spans fall away from the inside
        /// out. Null or empty input is returned unchanged.
        /// </summary>
        public static string Trim_Brackets(string s, string openBracket, string closeBracket)
        {
            if (!string.IsNullOrEmpty(s))
            {
                int le = -1, lstartI;
                // Example with s = "a(b(c))d", openBracket = "(", closeBracket = ")": the last "(" is at 3 and the
                // next ")" at 5, so "(c)" goes and leaves "a(b)d"; the next pass removes "(b)" and
                // leaves "ad". The loop stops when no opening marker remains or none has a closing
                // marker after it.
                while ((lstartI = s.LastIndexOf(openBracket)) > -1 && (le = s.IndexOf(closeBracket, lstartI)) > -1)
                    s = s.Remove(lstartI, le - lstartI + 1);
            }
            return s;
        }

        /// <summary>
        /// Pairs a flat x,y,x,y list into two-element arrays. The count must be even, because an
        /// odd count makes pnts[i + 1] run past the end on the last pass.
        /// </summary>
        public static List<double[]> func_ChangeList(List<double> pnts)
        {
            List<double[]> vertics = new List<double[]>();
            for (int i = 0; i < pnts.Count; i = i + 2)
            {
                double[] vertic = new double[2];
                vertic[0] = pnts[i];
                vertic[1] = pnts[i + 1];
                vertics.Add(vertic);
            }
            return vertics;
        }

        /// <summary>
        /// Returns a closed five-point rectangle around a bounding box, pushed outward on every
        /// side by a margin of m_nScale * m_textHeight. Coordinates are rounded to two decimals.
        /// </summary>
        public static Vertics func_GetBoundBox_Vertics(double[] LowerPoint, double[] UpperPoint, double m_textHeight, double m_nScale)
        {
            double dLowerX = LowerPoint[0];
            double dLowerY = LowerPoint[1];
            double dUpperX = UpperPoint[0];
            double dUpperY = UpperPoint[1];

            Vertics vertics = new Vertics();

            // The order is lower-left, lower-right, upper-right, upper-left, then lower-left again
            // to close the ring. Example: lower (0,0), upper (10,5), height 2.5, scale 1 give a
            // margin of 2.5 and the points (-2.5,-2.5), (12.5,-2.5), (12.5,7.5), (-2.5,7.5),
            // (-2.5,-2.5).
            vertics.vertics2d = new double[] { Math.Round(dLowerX - m_nScale * m_textHeight, 2), Math.Round(dLowerY - m_nScale * m_textHeight, 2), Math.Round(dUpperX + m_nScale * m_textHeight, 2),
            Math.Round(dLowerY - m_nScale * m_textHeight,2),Math.Round(dUpperX+m_nScale*m_textHeight,2),Math.Round(dUpperY+m_nScale*m_textHeight,2),Math.Round(dLowerX- m_nScale*m_textHeight,2),
            Math.Round(dUpperY+m_nScale*m_textHeight,2),Math.Round(dLowerX- m_nScale*m_textHeight,2),Math.Round(dLowerY- m_nScale*m_textHeight,2)};

            // Same five points as vertics2d, each followed by z = 0 for callers that need 3D
            // vertex arrays.
            vertics.vertics3d = new double[15] { vertics.vertics2d[0],vertics.vertics2d[1],0,vertics.vertics2d[2],vertics.vertics2d[3],
            0,vertics.vertics2d[4],vertics.vertics2d[5],0,vertics.vertics2d[6],vertics.vertics2d[7],0,vertics.vertics2d[8],vertics.vertics2d[9],0};
            return vertics;
        }

        /// <summary>
        /// Turns x,y pairs into x,y,0 triples, so an array of length 2n becomes one of length 3n.
        /// An odd length runs past the end on the last pair.
        /// </summary>
        public static double[] func_ChangeToTreeDimension(double[] vertices)
        {
            List<double> vers = new List<double>();
            for (int i = 0; i < vertices.Length; i = i + 2)
            {
                vers.Add(vertices[i]);
                vers.Add(vertices[i + 1]);
                vers.Add(0);
            }
            return vers.ToArray();
        }

        /// <summary>
        /// Splits a calculation expression into count w, length l, second count h and second length
        /// sk according to how many values the regex finds in it. The parse calls need integer text
        /// at the w and h positions and throw otherwise.
        /// </summary>
        public static void OutSpeficif(Regex regex, string cexp, out int w, out double l, out int h, out double sk)
        {
            // All outputs start at zero, so an unsupported match count leaves them all at 0 after
            // the error is reported.
            l = sk = 0;
            w = h = 0;
            //取出计算式中所有数据
            MatchCollection macol = regex.Matches(cexp);
            // One value is a length with an implied count of 1. Three values mean count, length
            // and a second length with an implied second count of 1. Two and four values map
            // one-to-one in order.
            if (macol.Count == 1)
            {
                w = 1;
                l = double.Parse(macol[0].Value);
            }
            else if (macol.Count == 2)
            {
                w = int.Parse(macol[0].Value);
                l = double.Parse(macol[1].Value);
            }
            else if (macol.Count == 3)
            {
                w = int.Parse(macol[0].Value);
                l = double.Parse(macol[1].Value);
                h = 1;
                sk = double.Parse(macol[2].Value);
            }
            else if (macol.Count == 4)
            {
                w = int.Parse(macol[0].Value);
                l = double.Parse(macol[1].Value);
                h = int.Parse(macol[2].Value);
                sk = double.Parse(macol[3].Value);
            }
            else if (macol.Count == 6)
            {
                // Six values are reduced to four: the first two and the fourth and fifth are
                // multiplied through Calculator.GetCalc, and a factor falls back to "1" when the
                // flag comes back false. Example: values 2, 3, 4.5, 1, 2, 6 produce
                // "(6*4.5)+(2*6)".
                string wr = string.Format("{0}*{1}", macol[0], macol[1]);
                bool wrcalc = false;
                string valueN = (Calculator.Calculator.GetCalc(wr, ref wrcalc));
                if (wrcalc == false) valueN = "1";
                string hk = string.Format("{0}*{1}", macol[3], macol[4]);
                string valueM = (Calculator.Calculator.GetCalc(hk, ref wrcalc));
                bool valuecalc = wrcalc;
                if (valuecalc == false) valueM = "1";
                cexp = string.Format("({0}*{1})+({2}*{3})", valueN, (macol[2].Value), valueM, (macol[5].Value));
                // The rebuilt expression is parsed again. When the regex picks out its four
                // numbers, this ends in the four-value case, which here gives w = 6, l = 4.5, h =
                // 2, sk = 6.
                OutSpeficif(regex, cexp, out w, out l, out h, out sk);
            }
            else
            {
                // Five values, no values or more than six values all land here; the error is
                // reported and the outputs stay zero.
                StaticHelper.DebugPrint("【PCFinc.Line.233】读取数据有误");
                return;
            }
        }

        /// <summary>
        /// Finds the term of an expression that belongs to one bracketed key and returns two
        /// strings: that term, and the expression with the term removed. Returns null when nothing
        /// matches.
        /// </summary>
        public static string[] CutValue(string expression, string value)
        {
            // The pattern matches an opening bracket, an optional run of parenthesis and digit
            // characters, the key text, the closing bracket, and then either non-space text up to
            // the next "+[" (lazy) or all trailing non-space text. "value" is a placeholder
            // swapped for the key with its brackets stripped.
            string origional = @"\[[\(\d{0,10}\)]{0,}value\]\S+?\+\[|\[[\(\d{0,10}\)]{0,}value\]\S+";
            string newstr = origional.Replace("value", Regex.Escape(value.Trim('[', ']')));
            string cExpress = "", dExpress = "";
            Regex reg = new Regex(newstr);
            MatchCollection mathcs = reg.Matches(expression);
            // Each match overwrites cExpress and dExpress, so only the last match in the
            // expression decides the result.
            foreach (Match mch in mathcs)
            {
                cExpress = mch.Value;
                // Checks the two characters before the final one; when they read "+[", the last
                // three characters are cut off the term.
                if (cExpress.Substring(cExpress.Length - 3, 2).ToString() == "+[")
                    cExpress = cExpress.Substring(0, cExpress.Length - 3);
                //处理+[**]型数据到【+】后如果没有（则去除该数据，*bug处理
                int beginPos = -1;
                // Parenthesis counts decide where the term really ends, so that a term inside a
                // group keeps or drops the right closing parentheses.
                int lsum = cExpress.Count(e => e == '(');
                int rsum = cExpress.Count(e => e == ')');
                if (lsum - rsum > 0)
                {
                    // With more "(" than ")", the term is stretched in the full expression to each
                    // following ")" in turn until the counts balance, or until no ")" is left.
                    while (true)
                    {
                        int endPos = expression.IndexOf(')', mch.Index + cExpress.Length);
                        if (endPos == -1) break;
                        cExpress = expression.Substring(mch.Index, endPos - mch.Index + 1);
                        lsum = cExpress.Count(e => e == '(');
                        rsum = cExpress.Count(e => e == ')');
                        if (lsum - rsum == 0) break;
                    }
                    cExpress = cExpress.TrimEnd('[', '+');
                    // The term is removed at its match index, and doubled "+" and "+)" left behind
                    // are collapsed. Example: "[A]2*3+[B]4" with key "[B]" matches "[B]4" at index
                    // 7, giving {"[B]4", "[A]2*3"} once the trailing "+" is trimmed.
                    dExpress = expression.Remove(mch.Index, cExpress.Length).Replace("++", "+").Replace("+)", ")");
                }
                else if (lsum - rsum == 0)
                {
                    cExpress = cExpress.TrimEnd('[', '+');
                    dExpress = expression.Remove(mch.Index, cExpress.Length).Replace("++", "+").Replace("+)", ")");
                }
                else
                {
                    // With more ")" than "(", the term is cut just before the (lsum + 1)-th ")",
                    // so an unmatched closing parenthesis that belongs to an outer group stays in
                    // the remaining expression.
                    for (int i = 0; i < lsum + 1; i++)
                        beginPos = cExpress.IndexOf(')', beginPos + 1);
                    cExpress = cExpress.Substring(0, beginPos);
                    cExpress = cExpress.TrimEnd('[', '+');
                    dExpress = expression.Remove(mch.Index, cExpress.Length).Replace("++", "+").Replace("+)", ")");
                }

            }
            // The remaining expression loses any leading or trailing "+" left by the removal.
            return string.IsNullOrEmpty(cExpress) && string.IsNullOrEmpty(dExpress) ? null : new string[] { cExpress, dExpress.Trim('+') };
        }

        /// <summary>
        /// 取出计算式中所有 [key] 开头的项，键为该项在计算式中的位置，值为该项（含 [key]）。项的截取与 CutValue 相同：
        /// 到下一个 "+[" 或结尾，括号不配对时延伸到配对的 ")" 或截到多出的 ")" 之前
        /// </summary>
        public static Dictionary<int, string> GetFormatValue(this string expression, string key)
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            if (string.IsNullOrEmpty(expression)) return result;
            string origional = @"\[[\(\d{0,10}\)]{0,}value\]\S+?\+\[|\[[\(\d{0,10}\)]{0,}value\]\S+";
            Regex reg = new Regex(origional.Replace("value", Regex.Escape(key.Trim('[', ']'))));
            int end = 0;
            foreach (Match mch in reg.Matches(expression))
            {
                if (mch.Index < end) continue;
                string cExpress = mch.Value;
                if (cExpress.EndsWith("+[")) cExpress = cExpress.Substring(0, cExpress.Length - 2);
                int lsum = cExpress.Count(e => e == '(');
                int rsum = cExpress.Count(e => e == ')');
                if (lsum > rsum)
                {
                    while (true)
                    {
                        int endPos = expression.IndexOf(')', mch.Index + cExpress.Length);
                        if (endPos == -1) break;
                        cExpress = expression.Substring(mch.Index, endPos - mch.Index + 1);
                        if (cExpress.Count(e => e == '(') == cExpress.Count(e => e == ')')) break;
                    }
                }
                else if (lsum < rsum)
                {
                    int beginPos = -1;
                    for (int i = 0; i < lsum + 1; i++) beginPos = cExpress.IndexOf(')', beginPos + 1);
                    cExpress = cExpress.Substring(0, beginPos);
                }
                cExpress = cExpress.TrimEnd('[', '+');
                result.Add(mch.Index, cExpress);
                end = mch.Index + cExpress.Length;
            }
            return result;
        }

        /// <summary>
        /// 在 index 处插入量取结果，与前后的项之间补 "+"，返回插入点到结果末尾的长度
        /// </summary>
        public static int func_InsertResult(string result, int index, ref string expression)
        {
            string operators = "+-*/(";
            string before = index > 0 && operators.IndexOf(expression[index - 1]) < 0 ? "+" : "";
            string after = index < expression.Length && (operators + ")").IndexOf(expression[index]) < 0 ? "+" : "";
            expression = expression.Insert(index, before + result + after);
            return before.Length + result.Length;
        }

        /// <summary>
        /// 坑底标高显示值对应的深度（标高的绝对值）
        /// </summary>
        private static double GetHeight(double holeValue)
        {
            return Math.Abs(holeValue);
        }

        public static void GetKeyValue(string expression, ref List<string> keys)
        {
            /* Pattern    描述 
             * 1.表达式：(\d+)     描述：去除类似 (12)这样的字符，
             * 2.表达式： (\[.*?\])       描述：[.*?\]获取中括号里的内容 
             * 如果[.*?\]中不存在中文字符，则不匹配该字符
             * Replace(“,"")去除其中的逗号,
             */
            Regex re1 = new Regex(@"(\(\d+\))");
            // RightToLeft returns matches from the end of the expression first, so new keys are
            // appended to the list in reverse order of appearance.
            Regex reValue = new Regex(@"(\[.*?\])", RegexOptions.RightToLeft);
            MatchCollection mathcs = reValue.Matches(expression);
            foreach (Match mch in mathcs)
            {
                string key = mch.Value;
                // Only bracketed terms that contain at least one character in the CJK range 一-龥
                // count as keys; a purely numeric or Latin term such as "[x]" is skipped.
                if (new Regex("[一-龥]").IsMatch(key))
                {
                    MatchCollection op = re1.Matches(key);
                    foreach (Match match in op) key = key.Replace(match.Value, "");
                    // Each "(digits)" group is removed before the brackets are trimmed, so
                    // "[(2)墙体]" yields "墙体". Empty keys and keys already in the list are not added
                    // again.
                    if (!(keys.Contains(key.Trim('[', ']')) || string.IsNullOrEmpty(key.Trim('[', ']')))) keys.Add(key.Trim('[', ']'));
                }
            }
        }

        /// <summary>
        /// Returns a closed square centred on lpts whose corners lie a distance g_xishu_num from
        /// the centre, since the half-side is g·√2/2. Points run top-left, bottom-left,
        /// bottom-right, top-right, top-left, each with z = 0.
        /// </summary>
        public static double[] func_GetClosePline(double[] lpts, double g_xishu_num, bool isLong)
        {
            double square_feet = g_xishu_num * Math.Sqrt(2) / 2;
            // A zero size only gets a fallback half-side of 0.5 times the configured drawing scale
            // when isLong is set; otherwise a zero size collapses all five points onto the centre.
            if (square_feet == 0 && isLong)
                square_feet = 0.5 * DefineAttribute.dfattr.Scale;
            double[] vertices = new double[]{
             lpts[0]-square_feet,lpts[1]+square_feet,0,
             lpts[0]-square_feet,lpts[1]-square_feet,0,
             lpts[0]+square_feet,lpts[1]-square_feet,0,
             lpts[0]+square_feet,lpts[1]+square_feet,0,
             lpts[0]-square_feet,lpts[1]+square_feet,0};
            return vertices;
        }

        /// <summary>
        /// Treats lpts as the centre of a rectangle and Rpts as one corner, and mirrors that corner
        /// through the centre to get the other three.
        /// </summary>
        public static double[] func_GetClosePline(double[] lpts, double[] Rpts)
        {
            /*矩形的四个点倒推(x1,y1),(2*x0-x1,y1),(2*x0-x1,2*y0-y1),(x1,2*y0-y1)
            *计算方式：
            *新点X=X0*2—源点终点源点X
            *新点Y=Y0*2—源点终点源点Y
            */
            double TL_X = lpts[0];
            double TL_Y = lpts[1];
            double br_x = Rpts[0];
            double br_y = Rpts[1];
            // Example: centre (5,5) and corner (8,7) give (8,7), (2,7), (2,3), (8,3), back to
            // (8,7).
            double[] vertices = new double[]{
               br_x, br_y,0,
               TL_X * 2 - br_x,br_y,0,
               TL_X * 2 - br_x,TL_Y * 2 - br_y,0,
               br_x,TL_Y * 2 - br_y,0,
               br_x,br_y,0
            };
            return vertices;
        }

        public static double[] func_GetClosePline(double[] lpts, double[] Rpts, double g_xishu_num)
        {
            /*矩形的四个点倒推
            计算方式：
            新点X=h或f*倍数+终点X    如果点坐标是右边的点传入正值，左边传入负值
            新点Y=h或f*倍数+终点Y*/
            double ver_line = Math.Sqrt(Math.Pow(Rpts[1] - lpts[1], 2));
            // Each square root of a square is an absolute value, so these are the width and height
            // of the box spanned by the two points, whatever their order.
            double hoz_line = Math.Sqrt(Math.Pow(Rpts[0] - lpts[0], 2));
            // The box is widened on each side by g_xishu_num times its own width and height, with
            // lpts taken as the left/bottom corner and Rpts as the right/top. Example: (0,0),
            // (10,4), factor 0.1 give (-1,4.4), (-1,-0.4), (11,-0.4), (11,4.4), (-1,4.4).
            double[] vertices = new double[]{
               lpts[0]-g_xishu_num*hoz_line,Rpts[1]+g_xishu_num*ver_line,0,
               lpts[0]-g_xishu_num*hoz_line,lpts[1]-g_xishu_num*ver_line,0,
               Rpts[0]+g_xishu_num*hoz_line,lpts[1]-g_xishu_num*ver_line,0,
               Rpts[0]+g_xishu_num*hoz_line,Rpts[1]+g_xishu_num*ver_line,0,
               lpts[0]-g_xishu_num*hoz_line,Rpts[1]+g_xishu_num*ver_line,0};
            return vertices;
        }

        /// <summary>
        /// Resolves a start handle, and optionally a list of end handles, to entities in the active
        /// drawing. Both document names must equal the active document's name, otherwise a notice
        /// is shown and null is returned.
        /// </summary>
        public static KeyObject func_GetKeyObject(string strHandle, string DocName, string IocDocName,List<string> Ios=null)
        {
            KeyObject keyObject = new KeyObject();
            if ((DocName == DBFunction.app.ActiveDocument.Name) && (IocDocName == DBFunction.app.ActiveDocument.Name))
            {
                try
                {
                    keyObject.start_ent = DBFunction.app.ActiveDocument.HandleToObject(strHandle); //设置起点
                    keyObject.end_ent_arr = new List<object>();
                    // With Ios null the object carries only the start entity and an empty end
                    // list.
                    if (Ios != null)
                        foreach (string end_set in Ios) keyObject.end_ent_arr.Add(DBFunction.app.ActiveDocument.HandleToObject(end_set));  //设置终点  
                    else
                        return keyObject;
                    return keyObject;
                }
                catch (Exception exception)
                {
                    // Any failure while resolving handles shows a notice and returns null, so
                    // callers must handle a null result.
                    exception.Data.Remove(exception.Data.Count - 1);
                    NoticeBox.ShowBox("起点/终点图元被删除!请重新设置起点/终点图元");
                    return null;
                }
            }
            NoticeBox.ShowBox("起点和终点不在同一图纸!请重新设置");
            return null;
        }

        /// <summary>
        /// Computes a label insertion point and rotation for the segment pts = {x1, y1, x2, y2}.
        /// Returns {x, y, angle}, offset from the midpoint by distances taken from
        /// DefineAttribute.dfattr.
        /// </summary>
        public static double[] func_GetTextInsertPoint(double[] pts)
        {
            //此处设置偏移地址
            double offset = DefineAttribute.dfattr.Height * 0.2;
            double offset_other = DefineAttribute.dfattr.Offset * DefineAttribute.dfattr.Scale * 0.1;
            //获取线的斜率
            double angle = Math.Atan((pts[3] - pts[1]) / (pts[2] - pts[0]));
            // The angle comes from the arctangent of the slope. A vertical segment has an infinite
            // slope and gives ±π/2, which formats as "1.57" or "-1.57"; angles that round to
            // "0.00" are treated as horizontal.
            double[] insert;

            // For an upward vertical segment the rotation is flipped to -π/2; the shift across the
            // line uses offset and the shift along it uses offset_other.
            if (angle.ToString("0.00") == "1.57")
            {
                angle = -angle;
                insert = new double[3] { (pts[0] + pts[2]) / 2 + offset, (pts[1] + pts[3]) / 2 + offset_other, angle };
            }
            else if (angle.ToString("0.00") == "-1.57")
            {
                insert = new double[3] { (((pts[0] + pts[2]) / 2) + offset), ((pts[1] + pts[3]) / 2) + offset_other, angle };
            }
            else if (angle.ToString("0.00") == "0.00")
            {
                // For a horizontal segment the roles swap: x moves along the line by offset_other
                // and y moves up by offset.
                insert = new double[3] { ((pts[0] + pts[2]) / 2) + offset_other, (pts[1] + pts[3]) / 2 + offset, angle };
            }
            else
            {
                // Sloped case: the endpoints are ordered by x so that (x1, y1) is the left end and
                // the slope is measured left to right.
                double x1, x2, y1, y2;
                x1 = y1 = x2 = y2 = 0;
                if (pts[0] < pts[2]) { x1 = pts[0]; y1 = pts[1]; x2 = pts[2]; y2 = pts[3]; }
                else { x1 = pts[2]; y1 = pts[3]; x2 = pts[0]; y2 = pts[1]; }
                double temp = (y2 - y1) / (x2 - x1);

                double vertical_length = Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));
                // Raising the left endpoint by offset·√(1 + k²) moves a line of slope k a
                // perpendicular distance offset, so UP_y - UP_x is the intercept of the parallel
                // label line.
                double UP_y = (offset * Math.Sqrt(1 + temp * temp)) + y1;
                double UP_x = temp * x1;
                // (x, y) here is the midpoint moved toward the left endpoint by offset_other,
                // because each half-vector is divided by the full length and then doubled.
                double y = ((offset_other * 2) * (y1 - (y1 + y2) / 2) / vertical_length) + (y1 + y2) / 2;
                double x = offset_other * 2;
                double xx = x1 - (x1 + x2) / 2;
                // m and the returned x and y are where the perpendicular through that point meets
                // the parallel label line: x = m·k/(k² + 1) and y = k·x + intercept.
                double m = y + (((x * xx / vertical_length) + (x1 + x2) / 2) / temp) - (UP_y - UP_x);
                insert = new double[3] { (m * temp) / (temp * temp + 1), temp * temp * (m) / (temp * temp + 1) + UP_y - UP_x, angle };
            }
            return insert;
        }

        /// <summary>
        /// Exports the grid as a bill-of-quantities or norm table. It picks the database table
        /// names from province and version, fills rows from the database, asks for a file name and
        /// writes an .xls file.
        /// </summary>
        public static void ExportToExcel(string province, string version, string material, DataGridView dataGrid, string tablename)
        {
            string str = "";
            string str2 = "";
            // Only province "鄂" is handled; any other province shows a notice and leaves the table
            // names empty, so the export then stops with an error notice.
            if (province == "鄂")
            {
                switch (version)
                {
                    // Version "2008" reads from the 2013 tables; "2013" and "2018" use their own,
                    // named as province_version_清单表 and province_version_定额表.
                    case "2008":
                        str = province + "_2013_清单表";
                        str2 = province + "_2013_定额表";
                        break;

                    case "2013":
                        str = province + "_" + version + "_清单表";
                        str2 = province + "_" + version + "_定额表";
                        break;

                    case "2018":
                        str = province + "_" + version + "_清单表";
                        str2 = province + "_" + version + "_定额表";
                        break;
                    default:
                 NoticeBox.ShowBox("系统找不到对应的版本!");   
                        break;
                }
            }
            else
            {
                NoticeBox.ShowBox("系统找不到对应的版本!");
            }

            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(str2))
            {
                NoticeBox.ShowBox(string.Format("导出{0}有误!", material));
            }
            else
            {
                // The connection string is read from the "connectString" app setting.
                string connstr = ConfigurationManager.AppSettings["connectString"];
                try
                {
                    DataTable excel = getDataTable(dataGrid, material, connstr, str, str2);
                    excel.TableName = tablename;
                    if (excel == null)
                    {
                        NoticeBox.ShowBox("导出清单失败");
                    }
                    else
                    {
                        // GetPath returns null when the save dialog is cancelled, and in that case
                        // the notice is shown instead of writing a file.
                        string file = GetPath(tablename);
                        if (file != null)
                            ExcelOperation.WriteExcel(file, new DataTable[] { excel });
                        else
                            NoticeBox.ShowBox("导出失败,文件名有误");
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Running counter for generated "03B" item codes, shared by all exports. It is set to zero
        /// only at the start of Out, so codes keep counting up across exports made through
        /// ExportToExcel.
        /// </summary>
        private static int currentIndex = 0;
        /// <summary>
        /// Only OutType.Excel does anything: it copies every grid column header and cell value
        /// as-is into a sheet named "Sheet" and writes it to a chosen path. Errors are passed to
        /// StaticHelper.DebugPrint.
        /// </summary>
        public static void Out(OutType outType, DataGridView dt, string materialType)
        {
            currentIndex = 0;
            switch (outType)
            {
                case OutType.Excel:
                    try
                    {
                        DataTable excel = new DataTable("Sheet");
                        foreach (DataGridViewColumn col in dt.Columns) excel.Columns.Add(col.HeaderText);
                        foreach (DataGridViewRow row in dt.Rows)
                        {
                            DataRow insert = excel.NewRow();
                            for (int i = 0; i < dt.Columns.Count; i++)
                                insert[i] = row.Cells[i].Value;
                            excel.Rows.Add(insert);
                        }
                        string filePath = GetPath();
                        if (filePath != null)
                            ExcelOperation.WriteExcel(filePath, new DataTable[] { excel });
                    }
                    catch (Exception ex)
                    {
                        StaticHelper.DebugPrint(ex);
                    }
                    break;
                case OutType.List:
                
                    break;
                case OutType.Quota:
                   
                    break;

            }
        }

        /// <summary>
        /// Turns the grid's bound summary models into code models and hands them to the list or
        /// norm builder. The grid's DataSource must be a BindingList&lt;SummaryModel&gt;.
        /// </summary>
        private static DataTable getDataTable(DataGridView dt, string materialModel, string connstr, string listname = null, string quotaname = null)
        {
            DataTable excel = new DataTable(materialModel + "表");
            // This empty table, with the grid's column names, is returned only when quotaname is
            // empty.
            foreach (DataGridViewColumn col in dt.Columns) excel.Columns.Add(col.Name);
                   
            List<DefineCodeModel> codes = new List<DefineCodeModel>();
            //整理
            BindingList<SummaryModel> dataSource = dt.DataSource as BindingList<SummaryModel>;
            int rowIndex = 0;
            foreach (SummaryModel model in dataSource)
            {
                // rowIndex advances for every model, including skipped ones, so it stays equal to
                // the grid row position that the builders later tint. The last argument is true
                // when datatype is not "SystemModel".
                DefineCodeModel cMd = new DefineCodeModel(model.code, model.summaryname, model.summaryquantity, model.price, rowIndex++, model.datatype != "SystemModel");
                if (!StaticHelper.IsEmptyModel(cMd)) codes.Add(cMd);
            }
            
            if (string.IsNullOrEmpty(quotaname)) return excel;
            // Material type "清单" builds the bill-of-quantities export; every other type builds the
            // norm export.
            if (materialModel == "清单")
                return getListInfo(codes, dt, connstr, listname, quotaname);
            return getQuotaInfo(codes, dt, connstr, quotaname);
        }

        /// <summary>
        /// Appends the first 13 fields of each source row to excel, so both tables need at least 13
        /// columns.
        /// </summary>
        public static DataTable GetSumTable(DataTable excel, DataTable dataTable)
        {
            foreach (DataRow item in dataTable.Rows) excel.Rows.Add(new object[] { item[0], item[1], item[2], item[3], item[4], item[5], item[6], item[7],item[8], item[9], item[10],item[11],item[12] });
            return excel;
        }

        private static SqlDataAdapter CreateCodeAdapter(string tablename, IEnumerable<string> codes, SqlConnection conn)
        {
            SqlCommand command = new SqlCommand("", conn);
            List<string> names = new List<string>();
            foreach (string code in codes.DefaultIfEmpty(""))
            {
                string name = "@code" + names.Count;
                names.Add(name);
                command.Parameters.AddWithValue(name, code);
            }
            command.CommandText = string.Format("select * from {0} where 编码 in ({1})", tablename, string.Join(",", names));
            return new SqlDataAdapter(command);
        }

        /// <summary>
        /// 导出清单信息
        /// </summary>
        /// <param name="codes">需要导出的清单编码数据</param>
        /// <param name="dt">groupTable</param>
        /// <param name="connstr">数据库连接字符串</param>
        /// <param name="listname">清单表名</param>
        /// <param name="quotaname">定额表名</param>
        /// <returns>清单表</returns>
        private static DataTable getListInfo(List<DefineCodeModel> codes, DataGridView dt, string connstr, string listname, string quotaname)
        {
            // Only non-empty codes are queried. The same code list is used for the norm table, so
            // norm rows are found by the item code stored in their 编码 column.
            IEnumerable<string> list = codes.Where(cmb => !string.IsNullOrEmpty(cmb.code)).Select(con => con.code);
            DataTable dt1 = null; DataTable dt2 = null;
            using (SqlConnection conn = new SqlConnection(connstr))
            {
                DataSet ds = new DataSet();
                SqlDataAdapter se1 = CreateCodeAdapter(listname, list, conn);
                se1.Fill(ds);
                dt1 = ds.Tables[0];

                ds = new DataSet();
                se1 = CreateCodeAdapter(quotaname, list, conn);
                se1.Fill(ds);
                dt2 = ds.Tables[0];

                // The output takes the list table's column layout, and rows are later copied by
                // column position, so the norm table must have at least as many columns as the
                // list table, in a matching order.
                DataTable insert = new DataTable();
                foreach (DataColumn col in dt1.Columns)
                    insert.Columns.Add(col.ColumnName);
                foreach (DefineCodeModel model in codes)
                {
                    var codemodel = model;
                    DataRow newRow = insert.NewRow();
                    // A model with no code but a name becomes a name-only row. If it is not a
                    // system item and has a quantity, it also gets a generated code, a standard
                    // feature text, that quantity, the unit 套, and a tinted grid row.
                    if (string.IsNullOrEmpty(codemodel.code))
                    {
                        if ((codemodel.name != null) && !string.IsNullOrEmpty(codemodel.name))
                        {
                            newRow["项目名称"] = codemodel.name;
                            if (!codemodel.isSystem)
                            {
                                if (!string.IsNullOrEmpty(codemodel.count))
                                {
                                    string num = "";
                                    // Codes are "03B" plus the incremented counter padded to three
                                    // digits; for example, a counter of 0 gives 03B001 and a
                                    // counter of 42 gives 03B043.
                                    if (currentIndex < 10)
                                    {
                                        num = "00" + (++currentIndex);
                                    }
                                    else if (currentIndex < 100)
                                    {
                                        num = "0" + (++currentIndex);
                                    }
                                    else
                                    {
                                        num = (++currentIndex).ToString();
                                    }
                                    newRow["项目编码"] = "03B" + num;
                                    newRow["项目特征"] = string.Concat(new object[] { "1.名称、型号、规格：", codemodel.name, "\n2.其他：满足图纸设计要求及施工规范" });
                                    newRow["数量"] = codemodel.count;
                                    newRow["单位"] = "套";
                                    dt.Rows[codemodel.rowIndex].Cells[0].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                                    dt.Rows[codemodel.rowIndex].Cells[1].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                                    dt.Rows[codemodel.rowIndex].Cells[2].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                                }
                            }
                            insert.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        EnumerableRowCollection<DataRow> source = dt1.AsEnumerable();
                        // A code missing from the list table still produces an item, with a
                        // generated code and default feature text but no unit and no norm rows.
                        DataRow row2 = source.FirstOrDefault<DataRow>(row => row["编码"].ToString().Trim() == codemodel.code.Trim());
                        if (row2 == null)
                        {
                            string num = "";
                            if (currentIndex < 10)
                            {
                                num = "00" + (++currentIndex);
                            }
                            else if (currentIndex < 100)
                            {
                                num = "0" + (++currentIndex);
                            }
                            else
                            {
                                num = (++currentIndex).ToString();
                            }
                            newRow["项目编码"] = "03B" + num;
                            newRow["项目名称"] = codemodel.name;
                            newRow["项目特征"] = "1.名称、型号、规格：" + codemodel.name + "\n2.其他：满足图纸设计要求及施工规范";
                            newRow["数量"] = codemodel.count;
                            insert.Rows.Add(newRow);
                            continue;
                        }

                        for (int i = 0; i < insert.Columns.Count; i++) newRow[i] = row2[i];

                        // A matched item with an empty 项目特征 aborts the whole export with an
                        // exception.
                        if (newRow["项目特征"] == null || string.IsNullOrEmpty(newRow["项目特征"].ToString().Trim()))
                            throw new Exception("清单项项目特征不能为空");

                        // "@ADC" in the feature text is replaced by the item name. The quantity
                        // always comes from the grid, and the material price only when the grid
                        // has one.
                        newRow["项目特征"] = (newRow["项目特征"].ToString()).Replace("@ADC", codemodel.name);
                        newRow["数量"] = codemodel.count;
                        newRow["材料费"] = string.IsNullOrEmpty(codemodel.price) ? newRow["材料费"] : codemodel.price;
                        //改变清单的背景颜色
                        dt.Rows[codemodel.rowIndex].Cells[0].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                        dt.Rows[codemodel.rowIndex].Cells[1].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                        dt.Rows[codemodel.rowIndex].Cells[2].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                        insert.Rows.Add(newRow);
                        // The norm rows for the item follow it directly. Their 编码 is cleared, and
                        // each norm quantity is multiplied by the item quantity; for example,
                        // "0.5" times "12" becomes "6".
                        IEnumerable<DataRow> eef = dt2.AsEnumerable().Where(row => row["编码"].ToString().Trim() == codemodel.code.Trim());
                        foreach (DataRow row in eef)
                        {
                            newRow = insert.NewRow();
                            for (int i = 0; i < insert.Columns.Count; i++)
                                newRow[i] = row[i];

                            newRow["项目名称"] = newRow["项目名称"].ToString().Replace("@ADC", codemodel.name);
                            newRow["编码"] = "";
                            double countnum = 0;
                            if (newRow["数量"] != null && !string.IsNullOrEmpty(newRow["数量"].ToString()))
                            {
                                // Scaling happens only when both the norm quantity and the item
                                // quantity are present and the item quantity parses as a number;
                                // otherwise the norm quantity is kept as read.
                                if (!string.IsNullOrEmpty(codemodel.count) && double.TryParse(codemodel.count, out countnum))
                                    newRow["数量"] = (double.Parse(newRow["数量"].ToString()) * double.Parse(codemodel.count)).ToString("0.#####");
                            }
                            insert.Rows.Add(newRow);
                        }
                    }
                }
                return insert;
            }
        }

        /// <summary>
        /// 定额
        /// </summary>
        /// <param name="codes">编码模型集合</param>
        /// <param name="dt">表格</param>
        /// <param name="connstr">数据库连接字符串</param>
        /// <param name="quotaname">定额表名</param>
        /// <returns>导出用的data数据</returns>
        private static DataTable getQuotaInfo(List<DefineCodeModel> codes, DataGridView dt, string connstr, string quotaname)
        {
            // Builds the norm export: each coded model expands to all norm rows with that code,
            // and each model without a code becomes a name-only row.
            IEnumerable<string> list = codes.Where(cmb => !string.IsNullOrEmpty(cmb.code)).Select(con => con.code);
            //获取dl1表中信息
            DataTable dt1 = null;
            using (SqlConnection conn = new SqlConnection(connstr))
            {
                DataSet ds = new DataSet();
                SqlDataAdapter se1 = CreateCodeAdapter(quotaname, list, conn);
                se1.Fill(ds);
                dt1 = ds.Tables[0];

                DataTable insert = new DataTable();
                foreach (DataColumn col in dt1.Columns)
                    insert.Columns.Add(col.ColumnName);

                foreach (DefineCodeModel model in codes)
                {
                    DefineCodeModel codemodel = model;
                    var newRow = insert.NewRow();
                    // Rows without a code are tinted in the grid and exported with only 项目名称
                    // filled.
                    if (string.IsNullOrEmpty(codemodel.code))
                    {
                        dt.Rows[codemodel.rowIndex].Cells[0].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                        dt.Rows[codemodel.rowIndex].Cells[1].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                        dt.Rows[codemodel.rowIndex].Cells[2].Style.BackColor = Color.FromArgb(0xe0, 0xff, 0xff);
                        newRow["项目名称"] = codemodel.name;
                        insert.Rows.Add(newRow);
                    }
                    else
                    {
                        //根据清单编码进行检索并添加需要导出的数据
                        EnumerableRowCollection<DataRow> drs = dt1.AsEnumerable().Where(row => row["编码"].ToString().Trim() == codemodel.code.Trim());
                        //将搜索到的数据进行赋值修改并添加到表格中
                        foreach (DataRow row in drs)
                        {
                            // Columns are copied by position from the queried norm table, whose
                            // layout the output shares. A code with no norm rows adds nothing.
                            newRow = insert.NewRow();
                            for (int i = 0; i < insert.Columns.Count; i++) newRow[i] = row[i];

                            newRow["项目名称"] = newRow["项目名称"].ToString().Replace("@ADC", codemodel.name);
                            double countnum = 0;
                            if (newRow["数量"] != null && !string.IsNullOrEmpty(newRow["数量"].ToString()))
                            {
                                // Quantity scaling works as in the list export: norm quantity
                                // times item quantity, formatted with up to five decimals.
                                if (!string.IsNullOrEmpty(codemodel.count) && double.TryParse(codemodel.count, out countnum))
                                    newRow["数量"] = (double.Parse(newRow["数量"].ToString()) * double.Parse(codemodel.count)).ToString("0.#####");
                            }
                            insert.Rows.Add(newRow);
                        }
                    }
                }
                return insert;
            }
        }

        private static void handleTable(bool isCustom, string symbol, string materialNum, string materialAmountValue, ref DataTable dtModel)
        {
            if (isCustom)
            {
                for (int m = 0; m < dtModel.Rows.Count; m++)
                {
                    if (!string.IsNullOrEmpty(dtModel.Rows[m][4].ToString()))
                    {
                        DataRow dataRow = dtModel.Rows[m];
                        dataRow["项目特征"] = dtModel.Rows[m][4].ToString().Replace("@ADC", symbol);
                        dtModel.Rows[m]["数量"] = materialNum;
                    }
                }
            }
            else
            {
                // For other items each row's quantity becomes materialNum times the row's own
                // quantity (0 when missing or not numeric), with two decimals. materialNum must
                // parse as a number.
                for (int k = 0; k < dtModel.Rows.Count; k++)
                {
                    double num2 = 0d;
                    if (dtModel.Rows[k]["数量"] != null && !string.IsNullOrEmpty(dtModel.Rows[k]["数量"].ToString()))
                        double.TryParse(dtModel.Rows[k]["数量"].ToString(), out num2);
                    DataRow dataRow = dtModel.Rows[k];
                    dataRow["数量"] = (double.Parse(materialNum) * num2).ToString("0.00");
                    // Only rows whose 项目名称 contains "@ADC" get column 3 rewritten and, when a
                    // value is given, the material cost replaced.
                    if (dtModel.Rows[k]["项目名称"].ToString().IndexOf("@ADC") > -1)
                    {
                        dtModel.Rows[k][3] = dtModel.Rows[k][3].ToString().Replace("@ADC", symbol);
                        if (!string.IsNullOrEmpty(materialAmountValue))
                            dtModel.Rows[k]["材料费"] = materialAmountValue;
                    }

                }
            }
        }

        /// <summary>
        /// Shows a save dialog limited to .xls files and pre-filled with filename. Returns the
        /// chosen path, or null when the dialog is not confirmed with OK.
        /// </summary>
        public static string GetPath(string filename = "")
        {
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = "Excel*.xls|*.xls";  
            save.FileName = filename;
            save.FilterIndex = 1;
            save.RestoreDirectory = true;
            save.DefaultExt = ".xls";
            return save.ShowDialog() == DialogResult.OK ? save.FileName : null;
        }


        /// <summary>
        /// 在计算式中追加垂直深度
        /// </summary>
        /// <param name="expression">原始表达式，例：2*30*$</param>
        /// <param name="digDic">表达式,key:净高 value:深度</param>
        /// <param name="holeValue">坑底标高显示值</param>
        /// <returns>表达式</returns>
        public static string ReplaceCalc(string expression, Dictionary<double, int> digDic, double holeValue)
        {
            // For each depth entry, finds the vertical term "[垂直](hole-height-key)" in the
            // expression and adds the entry's value to the factor after it; when the term is
            // missing, it adds the term itself. A null or empty dictionary leaves the expression
            // unchanged.
            if (digDic != null && digDic.Count > 0)
            {
                foreach (var item in digDic)
                {
                    // The term text is built from the numbers' default string forms, so it is
                    // found only when the expression wrote them the same way.
                    var pattern = string.Format("[垂直]({0}-{1}-{2})", holeValue, GetHeight(holeValue) , item.Key);  //匹配
                    var i = expression.IndexOf(pattern);
                    if (i> -1)
                    {
                        // i now points just past the term, at whatever operator follows it.
                        i += pattern.Length;
                        if (expression.Length == i)
                        {
                            // A term at the very end gets "*(1+v)", so a depth of 2 turns it into
                            // "...*(1+2)".
                            expression = expression.Insert(expression.Length, "*(" + 1 + "+" + item.Value + ")");
                        }
                        else if (expression.Length > i)
                        {
                            if (expression[i].ToString() == "*")
                            {
                                if (expression[i + 1] >= '0' && expression[i + 1] <= '9')
                                {
                                    List<string> digits = new List<string>();
                                    for (int c = i + 1; c < expression.Length; c++)
                                    {
                                        if ((expression[c] < '0' || expression[c] > '9') && expression[c] != '.') break;
                                        digits.Add(expression[c].ToString());
                                    }
                                    // A number after "*" is wrapped together with the depth: "*3"
                                    // with depth 2 becomes "*(3+2)". The closing part is inserted
                                    // first so that index i + 1 is still valid for the "(".
                                    expression = expression.Insert(i + digits.Count + 1, "+" + item.Value + ")").Insert(i + 1, "(");
                                }
                                else if (expression[i + 1] == '(')
                                {
                                    // A parenthesised factor gets "+v" just before the first ")"
                                    // after it, or "+v)" at the end when no ")" follows.
                                    var lasti = expression.IndexOf(")", i + 1);
                                    if (lasti > -1) expression = expression.Insert(lasti, "+" + item.Value);
                                    else expression = expression.Insert(expression.Length, "+" + item.Value + ")");
                                }
                                else
                                {
                                    StaticHelper.DebugPrint("计算式格式");
                                }
                            }
                            else if (expression[i].ToString() == "+")
                            {
                                // A term followed directly by "+" gets "*(1+v)" inserted before
                                // that "+".
                                expression = expression.Insert(i, "*(" + 1 + "+" + item.Value + ")");
                            }
                        }
                     
                    }
                    else
                    {
                        // When the term is absent, it is appended as "+term", with "*v" only for
                        // values above 1. If a vertical term already exists, the new one goes
                        // before the first "+[" after the last "垂直", so vertical terms stay
                        // grouped.
                        var i2 = expression.LastIndexOf("垂直");
                        if (i2 == -1)
                        {
                            expression = item.Value <= 1 ? expression.Insert(expression.Length, "+" + pattern) : expression.Insert(expression.Length, ("+" + pattern + "*" + item.Value));
                        }
                        else
                        {
                            var ii = expression.IndexOf("+[", i2);
                            if (ii != -1)
                            {
                                expression = item.Value <= 1 ? expression.Insert(ii, "+" + pattern) : expression.Insert(ii, ("+" + pattern + "*" + item.Value));
                            }
                            else
                            {
                                expression = item.Value <= 1 ? expression.Insert(expression.Length, "+" + pattern) : expression.Insert(expression.Length, "+" + pattern + "*" + item.Value);
                            }
                        }
                    }



                  
                }
            }
            return expression;
        }
    }
}
