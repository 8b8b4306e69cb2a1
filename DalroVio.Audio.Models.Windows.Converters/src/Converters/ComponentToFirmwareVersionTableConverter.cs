/*
 * Resolves the firmware versions shown for a component through the
 * IFirmwareVersionsAwareComponentContainer that ParentOrDefault finds for it. It returns that
 * container's FirmwareVersion, or FirmwareVersion.Empty when the container has none. When the
 * value is not a component, or no such container is found, the binding target is left unchanged.
 * The single shared instance is reached through Default, and conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Models.Windows.Converters
{
    [ValueConversion(typeof(IComponent), typeof(ReadOnlyDictionary<string, string>))]
    public class ComponentToFirmwareVersionTableConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly ComponentToFirmwareVersionTableConverter _Instance = new ComponentToFirmwareVersionTableConverter();
        }
        public static ComponentToFirmwareVersionTableConverter Default
        {
            get { return Instancer._Instance; }
        }

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var component = value as IComponent;

            if (component != null)
            {
                // The lookup goes through the component's parents, not the component itself.
                var firmwareVersionsAwareContainer = component.ParentOrDefault<IFirmwareVersionsAwareComponentContainer>();

                if (firmwareVersionsAwareContainer != null)
                {
                    // A null FirmwareVersion is replaced by FirmwareVersion.Empty, so a found
                    // container never yields null.
                    return firmwareVersionsAwareContainer.FirmwareVersion ?? FirmwareVersion.Empty;
                }
            }

            // Binding.DoNothing keeps whatever the target already shows instead of clearing it.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back a firmware version table to a component");
        }
        #endregion
    }
}
