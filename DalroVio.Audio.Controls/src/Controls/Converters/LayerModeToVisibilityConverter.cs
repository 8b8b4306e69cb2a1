using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers;

namespace DalroVio.Audio.Controls.Converters
{
	/// <summary>
	/// A converter to switch a LayerMode to a visibility (UI)
	/// </summary>
	[ValueConversion(typeof(LayerMode), typeof(Visibility))]
	public class LayerModeToVisibilityConverter: IValueConverter
	{
		/// <summary>
		///     Defines a static structure to guarantee a lazy inizialization as singleton
		/// </summary>
		private static class Instancer
		{
			/// <summary>
			///     The singleton intance
			/// </summary>
			internal static readonly LayerModeToVisibilityConverter _Instance = new LayerModeToVisibilityConverter();
		}

		/// <summary>
		///     Gets the default instance of this class
		/// </summary>
		public static LayerModeToVisibilityConverter Default
		{
			get { return Instancer._Instance; }
		}

		/// <summary>
		/// Converts a <see cref="LayerMode"/> to <see cref="Visibility"/>
		/// </summary>
		/// <param name="value">Defines a mode to convert</param>
		/// <param name="targetType">Not used!</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>Converted value</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A direct cast that throws on null or on a value that is not a LayerMode.
			LayerMode mode = (LayerMode)value;
			// Hidden, not Collapsed, so the element keeps its layout space while it is not shown.
			return mode == LayerMode.Any ? Visibility.Hidden : Visibility.Visible;
		}

		/// <summary>
		/// Not supported!!
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <exception cref="NotSupportedException">Is not possibile to convert this type supported</exception>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from Visibility to LayerMode");
		}
	}
}
