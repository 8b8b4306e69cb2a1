/*
 * Binds an object to its localized text, using the converter parameter as the lookup key passed to
 * the object's GetLocalizedText; ConvertBack is not supported.
 */
using DalroVio.Entities;
using DalroVio.Globalization;
using System;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters.Components
{
	[ValueConversion(typeof(object), typeof(LocalizationSource), ParameterType = typeof(string))]
	public class ComponentToDefaultLocalizedStringConverter : IValueConverter
	{
		#region INSTANCING
		public static ComponentToDefaultLocalizedStringConverter Default { get => Instancer._Instance; }
		private static class Instancer
		{ internal static readonly ComponentToDefaultLocalizedStringConverter _Instance = new(); }
		#endregion

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string strLoc = null;

			// A parameter that is not a string becomes a null key, and that null key is still
			// passed to GetLocalizedText.
			string key = parameter as string;

			if (value is ILocalizedObject localObj)
			{
				strLoc = localObj.GetLocalizedText(key);
			}

			// A value that is not an ILocalizedObject, including null, yields null rather than
			// Binding.DoNothing, so the target is cleared.
			return strLoc;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a " + typeof(LocalizationSource)?.ToString() + " to a " + typeof(object)?.ToString() + " object");
		}
	}
}
