/*
 * Formats a PhysicalAddress as text and parses text back into one, with the binding parameter
 * choosing the separator. No parameter means ":". An empty or non-string parameter means no
 * separator. Any other string is used as given. The separator-taking ToString overload comes from
 * an imported extension.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Net.NetworkInformation;
    using global::System.Windows.Data;

    using Network.Extensions;

    [ValueConversion(typeof(PhysicalAddress), typeof(string))]
    public class MacAddressToStringConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly MacAddressToStringConverter _Instance = new MacAddressToStringConverter();
        }

        public static MacAddressToStringConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var address = value as PhysicalAddress;
            var separator = parameter == null ? ":" : String.IsNullOrEmpty(parameter as string) ? String.Empty : (string)parameter;

            // A missing or non-address value shows as an empty string.
            return address != null ? address.ToString(separator) : String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value as string;
            var separator = parameter == null ? ":" : String.IsNullOrEmpty(parameter as string) ? String.Empty : (string)parameter;

            // The separator is stripped before PhysicalAddress.Parse, so "00:1A:2B:3C:4D:5E" with
            // the default ":" becomes "001A2B3C4D5E". Empty text gives PhysicalAddress.None, and
            // text that Parse rejects makes it throw.
            return !String.IsNullOrEmpty(str) ? PhysicalAddress.Parse(separator.Length > 0 ? str.Replace(separator, String.Empty) : str) : PhysicalAddress.None;
        }

        #endregion
    }
}
