/*
 * Fixes the group block's start address with a zero offset; GroupStructAddresses then selects one
 * 64-byte record inside it.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupAreaAddresses : MemoryArea
    {
        private const uint GROUP_AREA_START = 0x04802640;

        public GroupAreaAddresses() : base(0, 0, 0)
        {
            StartAddress = GROUP_AREA_START;
            AddressOffset = 0;
        }
    }
}
