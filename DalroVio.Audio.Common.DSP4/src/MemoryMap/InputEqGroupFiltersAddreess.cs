

/*
 * One filter group, 0x20 wide, in the input EQ filter area; the offset is filterId times 0x20, so
 * filterId 2 gives 0x40.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class InputEqGroupFiltersAddreess : InputEqFilterArea
    {
        private const int GROUP_START_OFFSET = 0x20;


        public InputEqGroupFiltersAddreess(uint filterId) : base()
        {
            CalculateStart();
            AddressOffset = filterId * GROUP_START_OFFSET;
            Size = GROUP_START_OFFSET;
        }
    }
}
