/*
 * Decides whether a bound device's Ethernet settings apply and returns the answer as a bool or as
 * a WPF Visibility, depending on which of two shared instances the binding uses. A device counts
 * when it is linked and either is one of the listed DSP models addressed over a serial port, or
 * has a Lantronix object whose IsSubscribed is true. The converter is one-way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.DigiModDspL;
using DalroVio.Audio.Models.Adau.LiteMod;
using DalroVio.Audio.Models.Adau.MiniMod;

namespace DalroVio.Audio.Models.Adau.UI.Converters {
	public class AdauDeviceToEthernetSettingsConverter : IValueConverter {
		private enum ResultType {
			Visibility,
			Boolean
		}

		/// <summary>
		/// The nested class holds the only two instances; the private constructor lets no other
		/// code create more.
		/// </summary>
		private static class Instancer {
			#region Static Fields

			internal static readonly AdauDeviceToEthernetSettingsConverter _ToBoolean = new AdauDeviceToEthernetSettingsConverter(ResultType.Boolean);
			internal static readonly AdauDeviceToEthernetSettingsConverter _ToVisiblity = new AdauDeviceToEthernetSettingsConverter(ResultType.Visibility);
			#endregion
		}

		#region Static Fields

		public static AdauDeviceToEthernetSettingsConverter ToVisibility => AdauDeviceToEthernetSettingsConverter.Instancer._ToVisiblity;
		public static AdauDeviceToEthernetSettingsConverter ToBool => AdauDeviceToEthernetSettingsConverter.Instancer._ToBoolean;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// The result type is fixed per instance, so one instance always returns the same kind of
		/// value.
		/// </summary>
		private AdauDeviceToEthernetSettingsConverter(ResultType resultType) {
			m_resultType = resultType;
		}

		#endregion

		private readonly ResultType m_resultType;

		#region Public Methods and Operators

		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			var device = value as AdauBased;

			bool isVisible = false;

			// A null value, a value that is not AdauBased, and an unlinked device all give false
			// without further checks.
			if (device is null || !device.IsLinked) {
				isVisible = false;
			}
			else {
				// The pattern "or" list binds inside the "is" test, so this reads as (model is any
				// listed type) && (address is a serial port); a listed model on another address
				// type falls through to the Lantronix check.
				if (device.Model is BaseDigiModDspLModel or LiteMod4HcDspL or LiteMod4HvDspL or LiteModDspL or LiteModHcDspL or LiteModHvDspL or MiniMod4DspL &&
				    device.CommunicationAddress.AddressType == DalroVio.Entities.CommunicationAddressType.SerialPort) {
					isVisible = true;
				}
				else if (device.Lantronix is not null)
					isVisible = device.Lantronix.IsSubscribed;
			}
			if (m_resultType == ResultType.Boolean)
				return isVisible;

			if (m_resultType == ResultType.Visibility)
				return isVisible ? Visibility.Visible : Visibility.Hidden;

			// Binding.DoNothing leaves the target value unchanged; it is reached only for a result
			// type other than the two defined ones.
			return Binding.DoNothing;
		}

		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}

		#endregion
	}
}
