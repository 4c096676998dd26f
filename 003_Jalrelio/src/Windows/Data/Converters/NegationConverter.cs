/*
 * Returns the bound value converted to double and negated; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    /// <summary>
    /// 对双精度浮点数进行求反。
    /// </summary>
    public sealed class NegationConverter : IValueConverter {
        /// <summary>
        /// Example: "12.5" gives -12.5, and null converts to 0 and yields negative zero; the result
        /// is always a double.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return -System.Convert.ToDouble(value, culture); }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    } // public sealed class NegationConverter : IValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
