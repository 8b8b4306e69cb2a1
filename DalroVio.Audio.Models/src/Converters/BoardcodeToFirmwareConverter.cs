namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;

	using DalroVio.Audio.Common;
	using DalroVio.Extensions;
	using DalroVio.Collections.ObjectModel;

	/// <summary>
	/// Converts the specified boardcode to a firmware version.<br />
	/// Expects a <see cref="ReadOnlyDictionary{TKey,TValue}"/> as source value and a string specifying a boardcode as parameter.
	/// </summary>
	[ValueConversion(typeof(string), typeof(Version))]
	public class BoardcodeToFirmwareConverter : IValueConverter
	{
		/// <summary>
		/// Nested holder class so the shared instance is created only when Default is first read,
		/// not when the converter type is loaded.
		/// </summary>
		private static class Instancer
		{
			internal static readonly BoardcodeToFirmwareConverter _Instance = new BoardcodeToFirmwareConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static BoardcodeToFirmwareConverter Default { get { return Instancer._Instance; } }

		#region IValueConverter Members

		/// <summary>
		/// Converts the specified boardcode found in the retrieved dictionary to a firmware version.<br />
		/// <paramref name="value"/> must be a <see cref="ReadOnlyDictionary{TKey,TValue}"/> containing informations and <paramref name="parameter"/> must specify the boardcode.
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
			// Any missing value or parameter makes the binding keep its current target value
			// instead of clearing it.
			if (value != null && parameter != null)
			{
				var dictionary = value as ReadOnlyDictionary<String, String>;
				var boardCode = parameter as String;

				String version;
				// A boardcode absent from the dictionary also falls through to Binding.DoNothing,
				// so the target keeps showing whatever it showed before.
				if (dictionary != null && boardCode != null && dictionary.TryGetValue(boardCode, out version))
				{
					// The KDSP entry and the not-available marker are passed through unparsed,
					// exactly as stored in the dictionary.
					if (boardCode != BoardCodes.KDSP && version != BoardCodes.NotAvailable)
					{
						Version firmware = Utilities.ParseVersionNumber(version);

						// An unparsable version string shows as empty text rather than leaving the
						// previous version on screen.
						if (firmware == null)
							return String.Empty;

						return firmware.ToStringEx(VersionLevel.Two);
					}

					return version;
				}
			}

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
		/// <exception cref="NotSupportedException">Cannot convert back from Version to Boardcode</exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back from Version to Boardcode");
		}

		#endregion
	}
}
