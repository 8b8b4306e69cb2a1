/*
 * Builds an outgoing read of the maximum output voltage with one read collection for each channel.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetMaxOutputVoltageRequest : BaseOutgoingMessage
    {
        public GetMaxOutputVoltageRequest(int tag32, int channels)
            : base(tag32, CreateCollections(channels))
        {
        }

        private static BaseRCPAdvParametersCollection[] CreateCollections(int channels)
        {
            List<BaseRCPAdvParametersCollection> list = new List<BaseRCPAdvParametersCollection>();
            // Uses channel indexes 0 to channels - 1, so channels = 2 reads
            // MaxOutputVoltageAddresses(0) and (1). A value of zero or less gives no collections.
            for (int i = 0; i < channels; i++)
            {
                list.Add(new RCPAdvReadParametersCollection(new MaxOutputVoltageAddresses(i)));
            }
            return list.ToArray();
        }
    }
}
