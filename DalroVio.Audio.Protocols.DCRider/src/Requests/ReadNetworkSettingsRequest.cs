/*
 * Sends one outgoing PBusX message, with an optional tag, that reads the basic network block of
 * the AES67 readings area.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;

namespace DalroVio.Audio.Protocols.DCRider.Requests
{
    public class ReadNetworkSettingsRequest : PBusXOutgoingMessage
    {
        public ReadNetworkSettingsRequest(int? tag)
            : base(tag, new RCPAdvReadParametersCollection(
                DCRiderMemoryMap.Map.AES67.AES67Readings.NetworkBasic))
        {
        }
    }
}
