/*
 * Builds an outgoing read of attenuation with one read collection for each channel.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetAttenuationRequest:BaseOutgoingMessage
    {
        public GetAttenuationRequest(int tag32, int channels)
            : base(tag32, CreateCollections(channels))
        {
        }    
        
        private static BaseRCPAdvParametersCollection[] CreateCollections(int channels)
        {
                    // Channels are indexed from 0, so channels = 4 reads AttenuationAddresses(0)
                    // through (3). A value of zero or less gives an empty array.
                    List<BaseRCPAdvParametersCollection> list = new List<BaseRCPAdvParametersCollection>();
                    for (int i = 0; i < channels; i++)
                    {
                        list.Add(new RCPAdvReadParametersCollection(new AttenuationAddresses(i)));                       
                    }
                    return list.ToArray();
        }
    }


}
