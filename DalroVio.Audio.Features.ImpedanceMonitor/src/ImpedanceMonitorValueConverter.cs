/*
 * Turns a double binding value into display text for WPF bindings. NaN becomes a localized
 * "unknown" string, and every other value is printed with the binding's culture. One shared
 * instance is exposed through Default and is created lazily by the nested holder class on first
 * access.
 */
using System;
using System.Windows.Data;
using Armonia.Common.Localization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
	public class ImpedanceMonitorValueConverter : IValueConverter
	{
		/// <summary>
		/// Gets the default instance of the ImpedanceMonitorValueConverter
		/// </summary>
		public static ImpedanceMonitorValueConverter Default
		{
			get { return Instancer._Instance; }
		}
		
		private static class Instancer
		{
			internal static readonly ImpedanceMonitorValueConverter _Instance = new ImpedanceMonitorValueConverter();
		}
		
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double valueDouble = (double)value;
			// NaN is caught here because ToString would otherwise show the culture's NaN symbol.
			if(double.IsNaN(valueDouble))
			{
				return LocalizationManager.GetResource<string>(Armonia.Common.Localization.Helper.LocalizationSource,
				                                               AudioCommonTextKeys.Unknown.Key); 
			}
			
			return valueDouble.ToString(culture);
		}
		
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// This converter works one way only, so a two-way binding throws when it pushes a
			// value back.
			throw new NotSupportedException();
		}
	}
}
