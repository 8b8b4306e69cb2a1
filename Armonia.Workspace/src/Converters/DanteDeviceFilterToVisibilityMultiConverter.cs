using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Wrapper.Audinate;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Filters Dante devices or channels by search text, returning a Visibility for each row. Two
    /// shared instances differ only in how the bound values are read.
    /// </summary>
    public class DanteDeviceFilterToVisibilityMultiConverter : IMultiValueConverter
    {
        #region Static methods and fields
        private enum FromType
        {
            Device,
            Channel
        }

        private static class Instancer
        {
            internal static readonly DanteDeviceFilterToVisibilityMultiConverter _InstanceFromDevice = new DanteDeviceFilterToVisibilityMultiConverter(FromType.Device);
            internal static readonly DanteDeviceFilterToVisibilityMultiConverter _InstanceFromChannel = new DanteDeviceFilterToVisibilityMultiConverter(FromType.Channel);
        }

        /// <summary>
        /// Gets the converter that filter Source channels by information from the device preferences
        /// </summary>  
        /// <remarks>
        /// The values are expected as follows, when called from a <see cref="ISourceChannel"/>:
        /// [0] - filter string used for filtering
        /// [1] - Device nameo
        /// [2] - (optional): associated TRX device name
        /// [3] - (optional): is associated TRX device name a native device
        /// [4] - (optional): decoder entity
        /// </remarks>
        public static DanteDeviceFilterToVisibilityMultiConverter FromDevice => Instancer._InstanceFromDevice;

        /// <summary>
        /// Gets the converter that filter Source channels by information from the selected dante device (by name or by encoding a particular setting on TX or Rx channel name)
        /// </summary>
        /// <remarks>
        /// The values are expected as follows, when called from a TX channel:
        /// [0] - filter string used for filtering
        /// [1] - TX name
        /// [2] - (optional): Rx devicename
        /// </remarks>
        public static DanteDeviceFilterToVisibilityMultiConverter FromChannel => Instancer._InstanceFromChannel;
        #endregion

        FromType _fromType;

        private DanteDeviceFilterToVisibilityMultiConverter(FromType fromType)
        {
            _fromType = fromType;
        }

        #region IMultiValueConverter Membri di

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values means the filter text or the name is missing, so the binding
            // keeps its current value.
            if (values == null || values.Length < 2)
                return Binding.DoNothing;

            string filterString = values[0] as string;
            string deviceName = values[1] as string;

            if (_fromType == FromType.Device)
            {
                // default condition for Dante Device
                var preferredNonPrimaryTxDeviceName = string.Empty;
                var isNonPrimaryTxDeviceNamePowerSoft = false;

                // The associated TRX name is used only when both it and its native flag are bound.
                // Otherwise the empty default keeps the hide check below from firing.
                if (values.Length > 3 && 
                    values[2] != null && 
                    values[3] != null)
                {
                    preferredNonPrimaryTxDeviceName = values[2] as string ?? string.Empty;

                    // A flag that does not parse as a boolean leaves the value false.
                    bool.TryParse(values[3].ToString(), out isNonPrimaryTxDeviceNamePowerSoft);

                    if (values.Length > 4 &&
                        values[4] is ISourceEntity ownerEntity)
                    {
                        // Only the channels within the editable channel quantity count. A device
                        // named as the Dante transmitter of one of them is treated as native even
                        // when the flag says otherwise.
                        isNonPrimaryTxDeviceNamePowerSoft |= ownerEntity.Channels
                                                                        .Take(ownerEntity.ChannelQuantity.EditableState)
                                                                        .Any(c => c.DanteTransmitterName == deviceName);
                    }
                }

                // Hides the device when its associated TRX name equals this literal and it is not
                // native. This check runs before the filter, so such devices stay hidden even with
                // an empty search.
                if (!isNonPrimaryTxDeviceNamePowerSoft && preferredNonPrimaryTxDeviceName.Equals("Powersft"))
                    return Visibility.Collapsed;

                // attend that someone types DeviceName
                if (string.IsNullOrWhiteSpace(filterString) || string.IsNullOrWhiteSpace(deviceName))
                    return Visibility.Visible;

                // A case-insensitive substring test on the device name. For example, "amp" matches
                // "Main-AMP-1".
                bool isRealMatch = deviceName
                    .ToLowerInvariant()
                    .Contains(filterString.ToLowerInvariant());

                if (isRealMatch)
                    return Visibility.Visible;

                // When the device name does not match, the device stays visible if the Dante API
                // returns any TX channel of it that matches the filter.
                var primaryDeviceNamesFilter = DanteApiManager.Instance.GetTxChannelsNameOfDevice(deviceName, filterString);
                var isPrimaryMatch = primaryDeviceNamesFilter.Any();

                return isPrimaryMatch ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (_fromType == FromType.Channel)
            {
                // attend that someone types DeviceName
                if (string.IsNullOrWhiteSpace(filterString) || string.IsNullOrWhiteSpace(deviceName))
                    return Visibility.Visible;

                // Channel mode needs exactly three values. Any other count leaves the binding
                // unchanged after the empty-filter check.
                if (values.Length != 3)
                    return Binding.DoNothing;

                string channelName = values[2] as string;

                // A channel without a name is always shown.
                if (string.IsNullOrWhiteSpace(channelName))
                    return Visibility.Visible;

                // The row matches when either the device name or the channel name contains the
                // filter, ignoring case.
                bool isMatch = deviceName.ToLowerInvariant().Contains(filterString.ToLowerInvariant()) ||
                               channelName.ToLowerInvariant().Contains(filterString.ToLowerInvariant());

                return isMatch ? Visibility.Visible : Visibility.Collapsed;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
