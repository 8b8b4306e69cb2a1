/*
 * Builds an outgoing write of one channel's maximum output voltage as a 4-byte float.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    internal class SetMaxOutputVoltageRequest : BaseOutgoingMessage
    {
        public double MaxOutputVoltage { get; private set; }

        /// <summary>
        /// The argument named attenuation is the value written. It is narrowed to float, so
        /// MaxOutputVoltage keeps the original double.
        /// </summary>
        public SetMaxOutputVoltageRequest(int tag32, double attenuation, int channel)
            : base(tag32, new RCPAdvWriteParametersCollection(new MaxOutputVoltageAddresses(channel), BitConverter.GetBytes((float)attenuation)))
        {
            MaxOutputVoltage = attenuation;
        }
    }
}
