/*
 * Shows a battery reading in a WPF binding, replacing a null value with a resource text and a zero
 * value with the charging text, and passing every other value through unchanged. Because it is
 * also a MarkupExtension, it can be written inline in XAML, which uses the instance itself as the
 * converter.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

using Talrelia.SystemManager.HandsetManager.Properties;


namespace Talrelia.SystemManager.HandsetManager.Converters
{
	[ValueConversion(typeof(string), typeof(string))]
	internal class BatteryCurrentToResourceConverter : MarkupExtension, IValueConverter
	{
		public BatteryCurrentToResourceConverter()
		{
		}

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return Resources.NullString;
			}

			// The unboxing cast needs a boxed int; any other type throws InvalidCastException. For
			// example, 0 gives the charging text and 350 is returned as 350.
			if ((int)value == 0)
			{
				return Resources.Charging;
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Returning null makes the conversion one-way.
			return null;
		}

		#endregion

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Return this class, as we are the required converter for
			// the binding.
			return this;
		}

	}
}
