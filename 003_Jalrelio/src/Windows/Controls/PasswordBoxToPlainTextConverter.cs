/*
 * Gives bindings a wrapper around a PasswordBox whose Value reads the box's current Password each
 * time it is asked for. The text is therefore fetched when it is used, not copied at conversion
 * time.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using Jalrelio.Windows.Data;

namespace Jalrelio.Windows.Controls
{
	public sealed class PasswordBoxToPlainTextConverter : IValueConverter
	{
		private sealed class PasswordBoxWrapper : IValueWrapper<string>
		{
			private readonly PasswordBox ctrl;

			public string Value
			{
				get
				{
					if (null != ctrl)
					{
						return ctrl.Password;
					}
					// This is reached when the converted value was not a PasswordBox, because the
					// as cast then left ctrl null.
					return string.Empty;
				}
			}

			internal PasswordBoxWrapper(PasswordBox passwordBox)
			{
				this.ctrl = passwordBox;
			}
		}

		public PasswordBoxToPlainTextConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return new PasswordBoxWrapper(value as PasswordBox);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
