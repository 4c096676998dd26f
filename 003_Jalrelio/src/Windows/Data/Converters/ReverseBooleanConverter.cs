/*
 * Negates a bool or nullable bool for binding; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    public sealed class ReverseBooleanConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value is bool) return !((bool)value);
            if(value is bool?) return !((bool?)value).GetValueOrDefault();
            // Null, a null nullable bool and values that are not bools all give true, as if the
            // input were false.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    } // public sealed class ReverseBooleanConverter : IValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
