/*
 * Turns a communication address type into a localized interface label for WPF bindings: an IP
 * address becomes the Ethernet text and a serial port the Serial text, both looked up for the
 * binding's culture. Conversion is one-way, and Default hands out a shared instance.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Localization;

namespace Armonia.Common.Converters
{
    public class AddressTypeToInterfaceConverter : IValueConverter
    {
        #region [ Structors ]

        public AddressTypeToInterfaceConverter() { }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Returns the single instance held by the nested class, so bindings can reuse it instead
        /// of declaring their own.
        /// </summary>
        public static AddressTypeToInterfaceConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as CommunicationAddressType?)
            {
                case CommunicationAddressType.IpAddress: return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Ethernet, culture);
                case CommunicationAddressType.SerialPort: return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Serial, culture);
            }

            // Null, a boxed value of another type and any other enum member all fall through to
            // DoNothing, which leaves the bound target unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region [ Classes ]

        private static class Instancer
        {
            public readonly static AddressTypeToInterfaceConverter _Instance = new AddressTypeToInterfaceConverter();
        }

        #endregion
    }
}
