namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Data;

	using DalroVio.Audio.Common;
	using DalroVio.Extensions;
	using DalroVio.Collections.ObjectModel;

	/// <summary>
	/// Converts the firmware version of the specified boardcode to a brush.<br />
	/// Expects a <see cref="ReadOnlyDictionary{TKey,TValue}"/> as source value and a string specifying a boardcode as parameter.
	/// </summary>
	[ValueConversion(typeof(Version), typeof(Brush))]
	public class FirmwareToBrushConverter : IValueConverter
	{
		/// <summary>
		/// Lazily created shared instance behind Default.
		/// </summary>
		private static class Instancer
		{
			internal static readonly FirmwareToBrushConverter _Instance = new FirmwareToBrushConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static FirmwareToBrushConverter Default { get { return Instancer._Instance; } }

		#region IValueConverter Members

		/// <summary>
		/// Retrieves the desired boardcode from the source dictionary (which must be a <see cref="ReadOnlyDictionary{TKey,TValue}"/>) and converts its firmware version to a brush showing whether it is up to date.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null && parameter != null)
			{
				var dictionary = value as ReadOnlyDictionary<String, String>;
				var boardCode = parameter as String;

				String version;
				if (dictionary != null && boardCode != null && dictionary.TryGetValue(boardCode, out version))
				{
					// A version marked not available is shown in yellow, apart from the red/white
					// up-to-date check.
					if (version != BoardCodes.NotAvailable)
					{
						Version current = Utilities.ParseVersionNumber(version);
						Version latest = FirmwareVersions.GetLastAvailable(boardCode);

						Boolean lower = boardCode == BoardCodes.KDSP ?
							current < latest :														// KDSP Uses major.minor.build notation
							current.CompareToUntilBuild(latest) < 0;								// Firmware uses major.minor.build.revision notation

						// Red marks a firmware older than the last one available for this
						// boardcode; equal or newer shows white.
						if (lower)
							return Brushes.Red;

						return Brushes.White;
					}

					return Brushes.Yellow;
				}
			}

			// A missing dictionary, parameter or boardcode leaves the current brush in place.
			return Binding.DoNothing;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <exception cref="NotSupportedException">Cannot convert back from Brush to Version</exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from Brush to Version");
		}

		#endregion
	}
}
