/*
 * Addresses one channel's 4-byte entry in the run at 0x20 of the adjust-factor block; channel
 * index 1 gives offset 0x24.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AdjustOutputCapacitorValue : AdjustFactorStruct
    {
        private const int OFFSET = 0x20;
        public AdjustOutputCapacitorValue(DSPChannelIdentifier channel)
        {
            CalculateStart();
            Size = 4;
            AddressOffset = (uint)(OFFSET + KDSP.DSPChannelIdentifierExtensions.AsIndex(channel) * Size);
        }
    }
}
