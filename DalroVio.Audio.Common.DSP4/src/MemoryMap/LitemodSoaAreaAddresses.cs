/*
 * Fixes the LitemodSoa block's start address with a zero offset that each field class then
 * replaces with its own.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LitemodSoaAreaAddresses : MemoryArea
    {
        private const uint LITEMOD_AREA_START = 0x04802900;
        public LitemodSoaAreaAddresses() : base(0, 0, 0)
        {
            StartAddress = LITEMOD_AREA_START;
            AddressOffset = 0;
        }
    }
}
