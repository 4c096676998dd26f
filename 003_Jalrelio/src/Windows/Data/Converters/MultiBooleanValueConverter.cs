/*
 * Combines the values of a multi-binding into one bool. The converter parameter picks the
 * operation: 1 or 2 OR the values, 3 or 4 AND them, and the negative of each code negates the
 * result; each value is first coerced to bool. The logical and conditional variants give the same
 * result, but the conditional ones stop converting values once the outcome is settled.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    public sealed class MultiBooleanValueConverter : IMultiValueConverter {
        /// <summary>
        /// 当参数为负数时，取反结果。
        /// </summary>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // Checked before the parameter, so null or empty input returns false for every
            // parameter, even a negated one, and never throws.
            if(values == null || values.Length == 0) return false;
            // In XAML the parameter is usually a string: "-3" becomes -3, meaning AND the values
            // and then negate.
            switch(GetParameterValue(parameter)) {
                case -1: return !GetLogicalORResult(values); /* 取反结果 逻辑“或” multiple operands: op1 | op2 */
                case -2: return !GetConditionalORResult(values); /* 取反结果 条件“或” multiple operands: op1 || op2 */
                case -3: return !GetLogicalANDResult(values); /* 取反结果 逻辑“与” multiple operands: op1 & op2 */
                case -4: return !GetConditionalANDResult(values); /* 取反结果 条件“与” multiple operands: op1 && op2 */
                case 1: return GetLogicalORResult(values); /* 逻辑“或” multiple operands: op1 | op2 */
                case 2: return GetConditionalORResult(values); /* 条件“或” multiple operands: op1 || op2 */
                case 3: return GetLogicalANDResult(values); /* 逻辑“与” multiple operands: op1 & op2 */
                case 4: return GetConditionalANDResult(values); /* 条件“与” multiple operands: op1 && op2 */
                // Zero and any other code end here, including a null or unparsable parameter,
                // which GetParameterValue turns into 0.
                default: throw new ArgumentOutOfRangeException("parameter", parameter, "此参数指示如何处理多个布尔值，且仅接受以下值：1（逻辑“或”）、2（条件“或”）、3（逻辑“与”）、4（条件“与”）；若为负数，则对结果进行取反。");
            }
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { throw new NotImplementedException(); }

        private static int GetParameterValue(object parameter) {
            if(parameter is int) return (int)parameter;
            if(parameter is Int32?) return ((Int32?)parameter).GetValueOrDefault();
            int returnValue;
            // Convert.ToInt32 handles strings and other numbers, so "4" becomes 4 and 2.6 rounds
            // to 3; a failed conversion falls back to 0.
            try { returnValue = Convert.ToInt32(parameter); }
            catch(Exception) { returnValue = 0; }
            return returnValue;
        } // private static int GetParameterValue(object parameter) {...}

        private static bool GetBooleanValue(object value) {
            if(value is bool) return (bool)value;
            if(value is bool?) return ((bool?)value).GetValueOrDefault();
            bool returnValue;
            // Strings such as "true" or "False" parse case-insensitively, numbers are true when
            // non-zero, null gives false, and anything unconvertible, such as
            // DependencyProperty.UnsetValue, counts as false.
            try { returnValue = Convert.ToBoolean(value); }
            catch(Exception) { returnValue = false; }
            return returnValue;
        } // private static bool GetBooleanValue(object value) {...}

        /// <summary>
        /// C# 条件“或”运算符：ob1 || obj2。
        /// </summary>
        private static bool GetConditionalORResult(object[] values) {
            int length = values.Length;
            bool returnValue = GetBooleanValue(values[0]);
            // Once the result is true, later values are no longer converted.
            for(int i = 1; i < length; ++i) returnValue = returnValue || GetBooleanValue(values[i]);
            return returnValue;
        }

        /// <summary>
        /// C# 逻辑“或”运算符：ob1 | obj2。
        /// </summary>
        private static bool GetLogicalORResult(object[] values) {
            int length = values.Length;
            bool returnValue = GetBooleanValue(values[0]);
            for(int i = 1; i < length; ++i) returnValue |= GetBooleanValue(values[i]);
            return returnValue;
        } // private static bool GetLogicalORResult(object[] values) {...}

        /// <summary>
        /// C# 逻辑“与”运算符：ob1 & obj2。
        /// </summary>
        private static bool GetLogicalANDResult(object[] values) {
            int length = values.Length;
            bool returnValue = GetBooleanValue(values[0]);
            // Example: {true, "True", 0} gives true & true & false = false; parameter -3 would
            // return true.
            for(int i = 1; i < length; ++i) returnValue &= GetBooleanValue(values[i]);
            return returnValue;
        } // private static bool GetLogicalANDResult(object[] values) {...}

        /// <summary>
        /// C# 条件“与”运算符：ob1 && obj2。
        /// </summary>
        private static bool GetConditionalANDResult(object[] values) {
            int length = values.Length;
            bool returnValue = GetBooleanValue(values[0]);
            // Once the result is false, later values are no longer converted.
            for(int i = 1; i < length; ++i) returnValue = returnValue && GetBooleanValue(values[i]);
            return returnValue;
        } // private static bool GetConditionalANDResult(object[] values) {...}
    } // public sealed class MultiBooleanValueConverter : IMultiValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
