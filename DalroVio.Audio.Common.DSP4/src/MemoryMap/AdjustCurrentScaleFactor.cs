/*
 * Addresses one channel's 4-byte current scale factor at the start of the adjust-factor block;
 * channel index 2 gives offset 8.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AdjustCurrentScaleFactor : AdjustFactorStruct
    {
        private const int OFFSET = 0;
        public AdjustCurrentScaleFactor(DSPChannelIdentifier channel)
        {
            CalculateStart();
            Size = 4;
            AddressOffset = (uint)(KDSP.DSPChannelIdentifierExtensions.AsIndex(channel) * Size);
        }
    }
}
