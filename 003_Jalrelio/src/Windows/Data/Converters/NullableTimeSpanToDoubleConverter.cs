/*
 * Converts a nullable TimeSpan to its total milliseconds, and milliseconds back to a TimeSpan.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    public sealed class NullableTimeSpanToDoubleConverter : IValueConverter {
        /// <summary>
        /// Null gives 0.0, a double because the conditional expression widens 0; any value that is
        /// not a TimeSpan makes .Value throw.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return value == null ? 0 : (value as TimeSpan?).Value.TotalMilliseconds; }

        /// <summary>
        /// Needs a boxed double: 1500.0 gives 00:00:01.5.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return TimeSpan.FromMilliseconds((double)value); }
    } // public sealed class NullableTimeSpanToDoubleConverter : IValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
