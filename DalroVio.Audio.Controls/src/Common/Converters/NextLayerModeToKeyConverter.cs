/*
 * Converts a LayerMode to the localized key of the mode that follows it in the cached list of enum
 * values, handing the actual key lookup to EnumToKeyWMLConverter.Default. One shared instance is
 * exposed through Default and held in the nested Instancer class. Converting back is not supported
 * and throws.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Extensions;
using DalroVio.Windows.Markup.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
	[ValueConversion(typeof(LayerMode), typeof(string))]
	public class NextLayerModeToKeyConverter : IValueConverter
	{
		private static class Instancer
		{
			internal static readonly NextLayerModeToKeyConverter _Instance = new NextLayerModeToKeyConverter();
		}

		public static NextLayerModeToKeyConverter Default => Instancer._Instance;


		/// <summary>
		/// Built once from Enum.GetValues, which lists the values ordered by their underlying
		/// numbers; that order defines which mode counts as next.
		/// </summary>
		private static readonly IList<LayerMode> m_ModeValues = new List<LayerMode>((LayerMode[])Enum.GetValues(typeof(LayerMode)));

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is LayerMode)
			{
				// A value missing from the list gives IndexOf -1, so the index becomes 0 and the
				// first mode's key is returned.
				int nextIndex = (m_ModeValues.IndexOf((LayerMode)value) + 1).Wrap(0, m_ModeValues.Count - 1);
				return EnumToKeyWMLConverter.Default.Convert(m_ModeValues[nextIndex], targetType, parameter, culture);
			}
			// Any input that is not a LayerMode, including null, yields null.
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a key to a proper layer mode");
		}
	}
}
