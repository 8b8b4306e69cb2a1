/*
 * Builds an outgoing write of one channel's attenuation as a 4-byte float.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    internal class SetChannelAttenuationRequest : BaseOutgoingMessage
    {
        public double Attenuation { get; private set; }

        /// <summary>
        /// The double is narrowed to float before BitConverter runs, so the bytes sent can be less
        /// precise than the Attenuation value kept on the object.
        /// </summary>
        public SetChannelAttenuationRequest(int tag32, double attenuation, int channel)
            : base(tag32, new RCPAdvWriteParametersCollection(new AttenuationAddresses(channel), BitConverter.GetBytes((float)attenuation)))
        {
            Attenuation = attenuation;
        }
    }
}
