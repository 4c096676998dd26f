/*
 * XAML markup extension that supplies every value of the given enum type, as the array from
 * Enum.GetValues, for use as an items source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace Jalrelio.Windows
{
	public sealed class EnumValuesExtension : MarkupExtension
    {
        private readonly Type enumType;


        /// <summary>
        /// enumType must be an enum type; Enum.GetValues throws for anything else when ProvideValue
        /// runs.
        /// </summary>
        public EnumValuesExtension(Type enumType)
        {
            this.enumType = enumType;
        }


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var items = new List<EnumD<object>>();

            foreach (var item in Enum.GetValues(enumType))
            {

            }

            return Enum.GetValues(this.enumType);
        }

        private ReadOnlyDictionary<T, String> CreateDisplayMap<T>(int count)
        {
            return null;
        }

        /// <summary>
        /// Pairs a value with its display text.
        /// </summary>
        private class EnumD<T>
        {
            public T Value { get; private set; }

            public String Display { get; private set; }

            public EnumD(T value, String display)
            {
                this.Value = value;
                this.Display = display;
            }
        }
    }
}
