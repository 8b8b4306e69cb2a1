/*
 * Addresses one channel's 4-byte entry in the run at 0x30 of the adjust-factor block; channel
 * index 2 gives offset 0x38.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AdjustOutputVoltageScaleFactor : AdjustFactorStruct
    {
        private const int OFFSET = 0x30;
        public AdjustOutputVoltageScaleFactor(DSPChannelIdentifier channel)
        {
            CalculateStart();
            Size = 4;
            AddressOffset = (uint)(OFFSET + KDSP.DSPChannelIdentifierExtensions.AsIndex(channel) * Size);
        }
    }
}
