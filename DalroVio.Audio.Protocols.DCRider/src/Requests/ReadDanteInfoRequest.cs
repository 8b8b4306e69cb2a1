/*
 * Builds the multi-message read of Dante and AES67 information from the DC Rider memory map.
 * GetMessages gathers one read-parameter collection per field in a fixed order: general info,
 * every RX channel's settings, VLAN configuration, then PTP domain and priorities. The protocol
 * helper then converts the list into outgoing messages for the given context. The Default
 * instance, built with a null context, is the template the protocol handler registers for Dante
 * info replies.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.AES67Area;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.AES67Area.AES67ReadingsArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.AES67Area.AES67ReadingsArea.RoutingRXChannelsSettingsArea;
using DalroVio.Audio.Protocols.DCRider.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Protocols.DCRider.Requests
{
    public class ReadDanteInfoRequest : PBusXOutgoingMultiMessage
    {
        public ReadDanteInfoRequest(ConversionContext context) : base(GetMessages(context))
        {

        }

        /// <summary>
        /// Static so it can run inside the base constructor call. The collection count is 5 + 9 per
        /// RX channel + 1 + 3. With two RX channel areas that is 5 + 18 + 4 = 27 collections before
        /// conversion.
        /// </summary>
        protected static IEnumerable<PBusXOutgoingMessage> GetMessages(ConversionContext context)
        {
            var m_advParametersList = new List<BaseRCPAdvParametersCollection>();

            DCRiderArea map = DCRiderMemoryMap.Map;

            AES67ReadingsArea aES67ReadingsArea = map.AES67.AES67Readings;

            // GENERAL
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.GeneralInfo.DeviceName));
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.GeneralInfo.RxChannels));
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.GeneralInfo.TxChannels));
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.GeneralInfo.Latency));
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.GeneralInfo.SampleRate));

            // RX CHANNELS AES67 SETTINGS
            var RXChannels = aES67ReadingsArea.RoutingRXChannelsSettings.GetFields().OfType<RXChannel_SettingsArea>();
            // OfType keeps only the RX channel areas among the routing area's fields, in the order
            // GetFields returns them; nine fields are read per channel.
            foreach (var RXChannel in RXChannels)
            {
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.SubscribedChannel));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.SubscribeDevice));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.RawLink));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.IPAddress));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.Port));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.TxFlowChannelNumber));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.Encoding));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.SampleRate));
                m_advParametersList.Add(new RCPAdvReadParametersCollection(RXChannel.MediaClockOffset));
            }

            // NETWORK SETTINGS
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.NetworkBasic.VLANConfig));

            // DANTE DEVICE CONFIGURATION
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.DevicePTPInfo.Domain));
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.DevicePTPInfo.Priority1));
            m_advParametersList.Add(new RCPAdvReadParametersCollection(aES67ReadingsArea.DevicePTPInfo.Priority2));

            // The context passes straight through to conversion; Default passes null.
            return DCRiderProtocolHelper.Instance.ConvertToMessages(context, m_advParametersList);
        }

        /// <summary>
        /// Created at type initialization, and GetMessages runs at that moment with a null context.
        /// </summary>
        internal static readonly ReadDanteInfoRequest Default = new ReadDanteInfoRequest(null);
    }
}
