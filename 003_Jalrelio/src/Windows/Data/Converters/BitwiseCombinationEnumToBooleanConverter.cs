/*
 * Converts an enum value to true when every flag named by the converter parameter is set in it,
 * which suits binding a check box to one or more flags. The parameter may be a string of names
 * joined by '|' or ',', or a numeric value. ConvertBack throws NotSupportedException.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Windows.Data;

namespace Jalrelio.Windows.Data.Converters
{
	public sealed class BitwiseCombinationEnumToBooleanConverter : IValueConverter
	{
		private const string EM_CONVERTER_PARAMETER = "指定的转换器参数不符合要求：空引用、为空字符串或只包含空白；不是为“{0}”枚举定义的命名常量之一；超出“{0}”枚举基础类型的范围。";
		private const string EM_SOURCE_VALUE = "绑定源生成的值不是枚举类型。";
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			//源值为空
			if (value == null)
			{
				return false;
			}

			var enumType = value.GetType();
			//目标类型的位域组合枚举值
			ulong targetValue = GetTargetValue(enumType, parameter);

			// Both sides are widened to ulong: a value of Read|Write (3) with the parameter "Read"
			// (1) gives 3 & 1 == 1, so the result is true.
			return (System.Convert.ToUInt64(value) & targetValue) == targetValue;
		}

		[Obsolete("Not Implemented.", true)]
		public object ConvertBack(
			object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		[DebuggerHidden]
		private ulong GetTargetValue(Type enumType, object parameter)
		{
			//源值类型不是枚举类型
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(EM_SOURCE_VALUE, "value");
            }

            try
			{
				// Replacing '|' with ',' lets "A|B" parse as the combination of A and B; a parse
				// failure is rethrown as an ArgumentException that names the parameter.
				return System.Convert.ToUInt64(parameter is string
					? Enum.Parse(enumType, (parameter as string).Replace('|', ','))
					: Enum.ToObject(enumType, parameter));
			}
			catch (Exception ex)
			{
				throw new ArgumentException(
					string.Format(EM_CONVERTER_PARAMETER, enumType.FullName), nameof(parameter), ex);
			}
		}
	}
}
