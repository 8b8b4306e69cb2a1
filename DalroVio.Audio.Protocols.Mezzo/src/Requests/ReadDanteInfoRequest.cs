/*
 * Builds the read request that gathers a device's Dante state at once. GetMessages lists the
 * memory-map fields to read, group by group, and wraps each field in its own read collection. It
 * then hands the list to the Mezzo protocol helper, which turns it into the outgoing messages this
 * multi-message is made of. Each group begins with its DataIsValid field, and the three routing
 * groups repeat their reads for each channel area they iterate. The constructor runs the whole
 * build once, so the request's content is fixed when it is created.
 */
using System.Collections.Generic;
using DalroVio.Network;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.RoutingRXChannelsSettingsArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.RoutingRXRawChannelsSettingsArea;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.DanteSettingsArea.RoutingTXChannelsSettingsArea;
using DalroVio.Audio.Common.Extensions;

using static DalroVio.Extensions.ObjectExtensions;
using DalroVio.Extensions;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Holds no state of its own; everything it carries comes from GetMessages through the base
    /// multi-message constructor.
    /// </summary>
    public class ReadDanteInfoRequest : BaseOutgoingMultiMessage
    {
        #region Constructors
        /// <summary>
        /// GetMessages has to be static because a constructor initializer cannot reach instance
        /// members; the context goes straight through to the helper that produces the messages.
        /// </summary>
        public ReadDanteInfoRequest(ConversionContext context) : base(GetMessages(context))
        {
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Adds fields in a fixed order: the identity, general, manufacturer, VLAN and audio groups
        /// first, then the RX, RX raw and TX channel loops, then sample rate, routing performance,
        /// AES67 and PTP. If each merged sequence yields four channel areas, that is 29 fixed reads
        /// plus 4×3 + 4×8 + 4×2 = 52 loop reads, so 81 collections reach ConvertToMessages.
        /// </summary>
        protected static IEnumerable<BaseOutgoingMessage> GetMessages(ConversionContext context)
        {
            // Every field gets its own RCPAdvReadParametersCollection rather than sharing one, so
            // the list length equals the number of fields requested.
            var rcpAdvParameterCollections = new List<BaseRCPAdvParametersCollection>();

            // Device identity
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceIdentity.DataIsValid));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceIdentity.FriendlyName));

            // General info
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.GeneralInfo.DataIsValid));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.GeneralInfo.ModuleIDString));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.GeneralInfo.FirmwareVersion));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.GeneralInfo.FirmwareBuild));

            // ManufacturerInfo
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.ModelManufacturerInfo.DataIsValid));
            // Firmware version and build are separate map entries here and under GeneralInfo, so
            // both pairs are requested.
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.ModelManufacturerInfo.FirmwareVersion));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.ModelManufacturerInfo.FirmwareBuild));

            // Device VLAN
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceVLAN.VLANConfig.DataIsValid));
            // Only the current VLAN ID is requested from VLANConfig, besides its validity flag.
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceVLAN.VLANConfig.VLANCurrentID));

            // Audio Basic
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.AudioBasic.DataIsValid));
            // The RX and TX channel counts are read in the same batch as the per-channel areas
            // below, so they cannot limit how many channel areas are requested.
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.AudioBasic.RxChannels));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.AudioBasic.TxChannels));

            // RX channels routing settings
            foreach (RXChannel_SettingsArea areaChannel in MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel1Settings.ToEnumerable().Merge(
                                                MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel2Settings,
                                                MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel3Settings,
                                                MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel4Settings))
            {
                // The foreach casts each element of the merged sequence to RXChannel_SettingsArea,
                // so an element of another type would throw InvalidCastException at run time; each
                // area adds three reads, twelve for four channels.
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.DataIsValid));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.SubscribedChannel));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.SubscribeDevice));
            }

            // RX Raw channels routing settings
            foreach (RXRawChannel_SettingsArea areaChannel in MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel1Settings.ToEnumerable().Merge(
                                                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel2Settings,
                                                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel3Settings,
                                                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel4Settings))
            {
                // Each raw channel area adds eight reads, 32 for four channels; the same explicit
                // cast applies, here to RXRawChannel_SettingsArea.
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.DataIsValid));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.RawLink));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.IPAddress));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.Port));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.TxFlowChannelNumber));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.Encoding));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.SampleRate));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.MediaClockOffset));
            }

            // TX channels settings
            foreach (TXChannel_SettingsArea areaChannel in MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel1Settings.ToEnumerable().Merge(
                                                 MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel2Settings,
                                                 MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel3Settings,
                                                 MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel4Settings))
            {
                // Each TX channel adds only its validity flag and label, two reads, eight for four
                // channels.
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.DataIsValid));
                rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(areaChannel.ChannelLabel));
            }

            // Sample rate
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.DataIsValid));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.CurrentSampleRate));
            // NumberOfSupportedSampleRates is fetched in the same batch as the four slots, so its
            // value cannot limit how many slots are requested; all four are always read.
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.NumberOfSupportedSampleRates));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate1));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate2));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate3));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate4));

            // DeviceRoutingPerformance
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceRoutingPerformance.DataIsValid));
            // Of the routing performance area, only unicast latency is read, after its validity
            // flag.
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceRoutingPerformance.UnicastLatency));

            // AES 67
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceAES67.DataIsValid));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DeviceAES67.Aes67Current));

            // PTP Info
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.DataIsValid));
            // Domain and both priorities follow the validity flag, four PTP reads in all.
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.Domain));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.Priority1));
            rcpAdvParameterCollections.Add(new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.Priority2));

            // The whole list and the context go to the shared helper instance; how the reads are
            // split into messages is decided there, not here.
            return DalroVio.Audio.Protocols.Mezzo.Helpers.MezzoProtocolHelper.Instance.ConvertToMessages(context, rcpAdvParameterCollections);
        }
        #endregion
    }
}
