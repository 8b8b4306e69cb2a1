/*
 * Addresses one 0x200-byte portion of the input EQ filter area at 0x0C00 + portion × 0x200;
 * portion 2 gives 0x1000.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupFiltersPortionAddress : InputEqFilterArea
    {
        private const int GROUP_START_OFFSET = 0x0C00;
        public GroupFiltersPortionAddress(uint portion)
        {
            CalculateStart();
            AddressOffset = GROUP_START_OFFSET + (portion * 0x200);
            Size = 0x200;
        }
    }
}
