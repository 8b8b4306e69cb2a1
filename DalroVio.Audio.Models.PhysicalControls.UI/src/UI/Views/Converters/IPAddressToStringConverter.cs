using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace DalroVio.Audio.Models.PhysicalControls.UI.Views.Converters
{
	/// <summary>
	/// Converter between an <see cref="IPAddress"/> and its text, so the Ethernet views can edit the view models'
	/// address properties (WPF has no default conversion from text to an address).
	/// </summary>
	public class IPAddressToStringConverter : IValueConverter
	{
		#region Properties

		/// <summary>
		/// Gives you a singleton instance of this converter.
		/// </summary>
		public static IPAddressToStringConverter Instance => m_instance ?? (m_instance = new IPAddressToStringConverter());

		#endregion

		#region Methods

		/// <inheritdoc/>
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return (value as IPAddress)?.ToString() ?? string.Empty;
		}

		/// <inheritdoc/>
		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			// Text that is no address leaves the view model's value as it is.
			return IPAddress.TryParse(value as string, out var address) ? address : Binding.DoNothing;
		}

		#endregion

		#region Fields

		private static IPAddressToStringConverter? m_instance;

		#endregion
	}
}
