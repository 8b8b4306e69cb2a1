/*
 * Pairs a DSP channel with a 16-bit CRC for its IEC 60849 parameters as an operation. Both values
 * are stored as given.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.IEC60849
{
    public class UpdateParametersCRC : Operation
    {
        public ushort CRC { get; private set; }

        public DSPChannelIdentifier Channel { get; private set; }

        public UpdateParametersCRC(DSPChannelIdentifier channel, ushort crc)
        {
            Channel = channel;
            CRC = crc;
        }
    }
}
