/*
 * One-way WPF multi-binding converter that turns an address and a NetworkRouting value into an
 * uppercase, localized label. The address can be an IPAddress or a CommunicationAddress that wraps
 * one. Auto routing gives AUTO for 169.254 addresses and DHCP otherwise. Any other routing gives
 * the short Stat text, or the Static text when the parameter is "long". Unusable input gives an
 * empty string.
 */
using Armonia.Workspace.Localization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Globalization;
using DalroVio.Network.Abstraction;
using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class NetworkConfigToTextMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// All bindings can share one converter instance, held in a nested class.
        /// </summary>
        public static NetworkConfigToTextMultiConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly NetworkConfigToTextMultiConverter _Instance = new();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply exactly two values: the address first, then the routing.
            if (values == null || values.Length != 2)
                return string.Empty;

            NetworkRouting        networkRouting;
            if (values[0] is not IPAddress address)
            {
                if(values[0] is not CommunicationAddress communicationAddress)
                    return string.Empty;

                address = communicationAddress.Address as IPAddress;
                if (address == null)
                    return string.Empty;
            }

            if (values[1] is NetworkRouting nr)
                networkRouting = nr;
            else
                return string.Empty;

            if (networkRouting == NetworkRouting.Auto)
            {
                if (address.ToString().StartsWith("169.254"))
                    return LocalizationManager.GetResource<string>(TextKeysWorkspace.Auto, culture).ToUpper(culture);
                else return LocalizationManager.GetResource<string>(TextKeysWorkspace.Dhcp, culture).ToUpper(culture);
            }

            // The long text appears only when the parameter is the string "long". Null or any
            // other parameter gives the short text.
            return (parameter == null || parameter as string != "long") ? LocalizationManager.GetResource<string>(TextKeysWorkspace.Stat, culture).ToUpper(culture) : LocalizationManager.GetResource<string>(AudioCommonTextKeys.Static, culture).ToUpper(culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
