/*
 * Fixes the adjust-factor block's start address with a zero offset that each subclass then
 * replaces with its own.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AdjustFactorStruct : MemoryArea
    {
        private const uint ADJUST_FACTOR_START = 0x04802400;
        public AdjustFactorStruct() : base(0, 0, 0)
        {
            StartAddress = ADJUST_FACTOR_START;
            AddressOffset = 0;
        }
    }
}
