/*
 * Multiplies the bound value by the converter parameter, with both converted to double using the
 * binding culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    /// <summary>
    /// 将两数相乘。
    /// </summary>
    public sealed class MultiplicationConverter : IValueConverter {
        /// <summary>
        /// Example: value 200 with parameter "0.5" gives 100.0; a null parameter converts to 0, so
        /// the result is 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return System.Convert.ToDouble(value, culture) * System.Convert.ToDouble(parameter, culture); }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException (); }
    } // public sealed class MultiplicationConverter : IValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
