using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Controls.Converters
{
	public class DeviceNameMultiConverter: IMultiValueConverter
	{
		/// <summary>
		///     Defines a static structure to guarantee a lazy inizialization as singleton
		/// </summary>
		private static class Instancer
		{
			/// <summary>
			///     The singleton intance
			/// </summary>
			internal static readonly DeviceNameMultiConverter _Instance = new DeviceNameMultiConverter();
		}
		
		/// <summary>
		///     Gets the default instance of this class
		/// </summary>
		public static DeviceNameMultiConverter Default
		{
			get { return Instancer._Instance; }
		}
		
		/// <summary>
		/// The bindings are expected in this order: channel, channel count, fallback name, label;
		/// at least four values are needed or the indexing throws.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// outputChannel, amplifier.OutputChannelCount, m_fallbackName
			if(values[0] != DependencyProperty.UnsetValue &&
			   values[1] != DependencyProperty.UnsetValue &&
			   (int) values[1] == 0){
				// If we have only 1 channel we just want to display the Outpn
				return string.Format(@"{0}", values[0]);
			}

			string channelLabel = "Ch";
			if (values[3] != DependencyProperty.UnsetValue) {
				channelLabel = values[3].ToString();
			}
			
			if(values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue) {
				// For example channel 2, label "Ch" and count 4 give "2/Ch4".
				return string.Format(@"{0}/{1}{2}", values[0], channelLabel, values[1]);	
			}
			else if (values[2] != DependencyProperty.UnsetValue) {
				// The fallback name is used only when the channel or the count is unset.
				return values[2].ToString();
			}
			return Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back");
		}
	}
}
