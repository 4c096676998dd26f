/*
 * Evaluates the take-off formulas typed in the tables and built by the program, e.g.
 * "([1AL→WL1]3.5+2*1.2)*2[倍]" or "200*PI/1000*(3)". Text in square brackets is a remark and is
 * dropped, blanks are ignored, and what is left must be an arithmetic expression of numbers, PI,
 * + - * /, unary signs and round brackets, with the usual precedence. A comparison (= == <> != < >
 * <= >=) between two such expressions gives "True" or "False". The result is written with up to
 * 15 significant digits and no exponent, so "2*4" gives "8", "0.1+0.2" gives "0.3", "0.3-0.1-0.2"
 * gives "0" and "1/100000" gives "0.00001": a result can be read back as a formula (sums join
 * results with "+") or parsed as a decimal. On any error (unknown text,
 * unbalanced brackets, division by zero, empty input) ok is false and the input is returned as it
 * was.
 */
using System;
using System.Globalization;
using System.Text;

namespace Calculator
{
    public static class Calculator
    {
        /// <summary>
        /// 计算表达式，ok 返回是否计算成功
        /// </summary>
        public static string GetCalc(string expression, ref bool ok)
        {
            ok = false;
            string text = StripRemarks(expression);
            if (string.IsNullOrEmpty(text)) return expression;
            var parser = new Parser(text);
            object value = parser.Comparison();
            if (value == null || parser.pos != text.Length) return expression;
            if (value is bool)
            {
                ok = true;
                return value.ToString();
            }
            double number = (double)value;
            if (double.IsNaN(number) || double.IsInfinity(number)) return expression;
            ok = true;
            // Adding 0 turns a negative zero into 0.
            return (number + 0d).ToString("0.###############", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Drops [remarks] (nested ones too) and blanks; null when a bracket is left open or closed twice.
        /// </summary>
        static string StripRemarks(string expression)
        {
            if (expression == null) return null;
            var sb = new StringBuilder();
            int depth = 0;
            foreach (char c in expression)
            {
                if (c == '[') depth++;
                else if (c == ']')
                {
                    if (--depth < 0) return null;
                }
                else if (depth == 0 && !char.IsWhiteSpace(c)) sb.Append(c);
            }
            return depth == 0 ? sb.ToString() : null;
        }

        /// <summary>
        /// Recursive descent over the stripped text; each rule returns null on a syntax error.
        /// </summary>
        class Parser
        {
            readonly string text;
            internal int pos;

            internal Parser(string text)
            {
                this.text = text;
            }

            bool Take(string token)
            {
                if (string.CompareOrdinal(text, pos, token, 0, token.Length) != 0) return false;
                pos += token.Length;
                return true;
            }

            internal object Comparison()
            {
                double? left = Sum();
                if (left == null) return null;
                foreach (var op in new[] { "==", "<>", "!=", "<=", ">=", "=", "<", ">" })
                {
                    if (!Take(op)) continue;
                    double? right = Sum();
                    if (right == null) return null;
                    double a = left.Value, b = right.Value;
                    switch (op)
                    {
                        case "<>":
                        case "!=": return a != b;
                        case "<=": return a <= b;
                        case ">=": return a >= b;
                        case "<": return a < b;
                        case ">": return a > b;
                        default: return a == b;
                    }
                }
                return left.Value;
            }

            double? Sum()
            {
                double? value = Product();
                while (value != null)
                {
                    if (Take("+")) value += Product();
                    else if (Take("-")) value -= Product();
                    else break;
                }
                return value;
            }

            double? Product()
            {
                double? value = Unary();
                while (value != null)
                {
                    if (Take("*")) value *= Unary();
                    else if (Take("/")) value /= Unary();
                    else break;
                }
                return value;
            }

            double? Unary()
            {
                if (Take("+")) return Unary();
                if (Take("-")) return -Unary();
                if (Take("PI")) return Math.PI;
                if (Take("("))
                {
                    double? inner = Sum();
                    return inner != null && Take(")") ? inner : null;
                }
                int start = pos;
                while (pos < text.Length && (char.IsDigit(text[pos]) && text[pos] < 128 || text[pos] == '.')) pos++;
                double number;
                if (pos > start && double.TryParse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                    return number;
                return null;
            }
        }
    }
}
