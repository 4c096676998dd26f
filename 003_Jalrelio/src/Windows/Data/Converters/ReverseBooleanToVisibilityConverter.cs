/*
 * Maps true to Collapsed and everything else to Visible, and maps back the other way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters {
    [Localizability(LocalizationCategory.NeverLocalize)]
    public sealed class ReverseBooleanToVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            bool flag = false;
            if(value is bool) flag = (bool)value;
            else if(value is bool?) flag = ((bool?)value).GetValueOrDefault();
            // Null, false and values that are not bools leave flag false, so the element is shown.
            return (flag ? Visibility.Collapsed : Visibility.Visible);
        }

        /// <summary>
        /// Visible gives false; Collapsed, Hidden and values that are not Visibility all give true.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { return (value is Visibility ? (Visibility)value != Visibility.Visible : true ); }
    } // public sealed class ReverseBooleanToVisibilityConverter : IValueConverter {...}
} // namespace Jalrelio.Windows.Data.Converters
