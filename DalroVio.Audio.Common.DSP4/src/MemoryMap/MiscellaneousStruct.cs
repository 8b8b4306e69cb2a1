/*
 * Fixes the miscellaneous block's start address with a zero offset for the temperature and
 * active-channel entries to replace.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class MiscellaneousStruct : MemoryArea
    {
        private const uint START = 0x04021000;

        public MiscellaneousStruct() : base(0, 0, 0)
        {
            StartAddress = START;
            AddressOffset = 0;
        }
    }
}
