/*
 * Multi-value converter that combines its inputs with MultiBooleanValueConverter under the same
 * parameter, then maps true to Visible and false to Collapsed; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    public sealed class MultiBooleanToVisibilityConverter : IMultiValueConverter {
        /// <summary>
        /// Empty or null values give false, and so Collapsed, even with a negated parameter.
        /// </summary>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture) { return (bool)((IMultiValueConverter)new MultiBooleanValueConverter()).Convert(values, targetType, parameter, culture) ? Visibility.Visible : Visibility.Collapsed; }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) { throw new NotImplementedException(); }
    } // public sealed class MultiBooleanToVisibilityConverter : IMultiValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
