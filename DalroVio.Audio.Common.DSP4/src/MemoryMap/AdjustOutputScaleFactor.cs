/*
 * Addresses one channel's 4-byte entry in the 16-byte run at 0x10 of the adjust-factor block;
 * index 3 gives 0x1C.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AdjustOutputScaleFactor : AdjustFactorStruct
    {
        private const int OFFSET = 0x10;
        public AdjustOutputScaleFactor(DSPChannelIdentifier channel)
        {
            CalculateStart();
            Size = 4;
            AddressOffset = (uint)(OFFSET + KDSP.DSPChannelIdentifierExtensions.AsIndex(channel) * Size);
        }
    }
}
