/*
 * Turns strings such as "0:0:1.5" into the WPF animation timing types Duration, KeyTime and
 * KeySpline by passing them through one shared instance of each framework type converter. Each
 * method hands the converter no type descriptor context and the current culture, then casts the
 * result to the expected type. A string the converter cannot parse therefore surfaces as the
 * converter's exception rather than as a default value.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media.Animation;

namespace Jalrelio
{
	/// <summary>
	/// Contains extension methods to easily convert specific strings to
	/// their relevant WPF/SL object instances, such as <see cref="System.Windows.Duration"/>.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// One converter per target type is created once and reused by every call, and the methods
		/// keep no other state.
		/// </summary>
		private static readonly DurationConverter durationConverter = new DurationConverter();
		private static readonly KeyTimeConverter keyTimeConverter = new KeyTimeConverter();
		private static readonly KeySplineConverter keySplineConverter = new KeySplineConverter();

		/// <summary>
		/// Converts the current string to a <see cref="System.Windows.Duration"/>.
		/// </summary>
		/// <param name="value">
		/// The value of the current string to use when converting.
		/// </param>
		/// <returns>
		/// The  <see cref="System.Windows.Duration"/> represented by <paramref name="value"/>.
		/// </returns>
		public static Duration ToDuration(this string value)
		{
			return (Duration)durationConverter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
		}

		/// <summary>
		/// Converts the current string to a <see cref="System.Windows.Media.Animation.KeyTime"/>.
		/// </summary>
		/// <param name="value">
		/// The value of the current string to use when converting.
		/// </param>
		/// <returns>
		/// The <see cref="System.Windows.Media.Animation.KeyTime"/> represented by
		/// <paramref name="value"/>.
		/// </returns>
		public static KeyTime ToKeyTime(this string value)
		{
			// Besides time spans, KeyTime strings may be Uniform, Paced or a percentage such as
			// "50%", and the converter accepts all of these.
			return (KeyTime)keyTimeConverter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
		}

		/// <summary>
		/// Converts the current string to a <see cref="System.Windows.Media.Animation.KeySpline"/>.
		/// </summary>
		/// <param name="value">
		/// The value of the current string to use when converting.
		/// </param>
		/// <returns>
		/// The <see cref="System.Windows.Media.Animation.KeySpline"/> represented by
		/// <paramref name="value"/>.
		/// </returns>
		public static KeySpline ToKeySpline(this string value)
		{
			return (KeySpline)keySplineConverter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
		}
	}
}
