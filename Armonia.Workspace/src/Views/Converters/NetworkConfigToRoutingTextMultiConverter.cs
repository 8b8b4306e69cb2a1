/*
 * Produces an uppercase, localized label for how a network port gets its address, from two bound
 * values: a map of per-protocol features and the selected protocol. If either value is missing or
 * of the wrong type, or the protocol has no entry in the map, the label is an empty string. In
 * DHCP mode the label is Auto for a link-local address and DHCP otherwise. In any other mode the
 * label is a short or long static text, chosen by the converter parameter. A shared instance is
 * exposed through Default, and conversion back is not supported.
 */
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common;
using DalroVio.Globalization;
using DalroVio.Network.Abstraction;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Windows.Data;
using Armonia.Workspace.Localization;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Converter da testata <c>PortNetworkConfig</c> ad una stringa per il routing del dispositivo
    /// </summary>
    public class NetworkConfigToRoutingTextMultiConverter : IMultiValueConverter
    {
        #region Properties

        /// <summary>
        /// Restituisce l'istanza del converter da utilizzare
        /// </summary>
        public static NetworkConfigToRoutingTextMultiConverter Default
        {
            // The nested holder's static field creates this shared instance, and every access
            // returns it; the class still has an implicit public constructor.
            get { return Instancer._Instance; }
        }

        #endregion

        #region IMultiValueConverter

        /// <inheritdoc cref="IMultiValueConverter.Convert(object[],Type,object,CultureInfo)" />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the features map and the selected protocol are needed, so short or null input
            // gives an empty label rather than an exception.
            if (values == null || values.Length < 2)
            {
                return string.Empty;
            }

            IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> portProtocolFeatures = values[0] as IReadOnlyDictionary<PortProtocol, PortProtocolFeatures>;
            if (portProtocolFeatures == null)
            {
                return string.Empty;
            }

            // The protocol arrives boxed, so it is type-tested before unboxing; any other type,
            // including null, gives an empty label.
            object portProtocolObj = values[1];
            PortProtocol portProtocol;
            if (portProtocolObj is PortProtocol)
            {
                portProtocol = (PortProtocol)portProtocolObj;
            }
            else
            {
                return string.Empty;
            }

            PortProtocolFeatures protocolFeatures;
            // A protocol missing from the map has no settings to describe, so the label is empty.
            if(!portProtocolFeatures.TryGetValue(portProtocol,out protocolFeatures))
            {
                return string.Empty;
            };

            NetworkRouting addressingConfiguration = protocolFeatures.CurrentSettings.AddressingConfiguration;
            IPAddress ip = protocolFeatures.CurrentSettings.Ip ?? IPAddress.Any;

            if (addressingConfiguration == NetworkRouting.Dhcp)
            {
                if (ip.ToString().StartsWith("169.254"))
                {
                    return LocalizationManager.GetResource<string>(TextKeysWorkspace.Auto, culture).ToUpper(culture);
                }
                else
                {
                    return LocalizationManager.GetResource<string>(TextKeysWorkspace.Dhcp, culture).ToUpper(culture);
                }
            }
            else if (parameter == null || parameter as string != "long")
            {
                // Any mode other than DHCP is shown as static; the short key is used unless the
                // parameter is exactly the string "long", compared case-sensitively, so "Long" or
                // a non-string still gets the short label.
                return LocalizationManager.GetResource<string>(TextKeysWorkspace.Stat, culture).ToUpper(culture);
            }

            // Reached only for a non-DHCP mode with the parameter "long"; it uses the full static
            // text from the shared audio resources.
            return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Static, culture).ToUpper(culture);
        }

        /// <inheritdoc cref="IMultiValueConverter.ConvertBack" />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Nested Types

        private static class Instancer
        {
            #region Fields

            public static readonly NetworkConfigToRoutingTextMultiConverter _Instance = new NetworkConfigToRoutingTextMultiConverter();

            #endregion
        }

        #endregion
    }
}
