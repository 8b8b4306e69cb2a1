/*
 * Selects one 64-byte group record at groupId × 64, so group 3 starts at byte 192; field classes
 * then replace the offset.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupStructAddresses : GroupAreaAddresses
    {
        private const int STRUCT_NUMBER_OFFSET = 64;
        public GroupStructAddresses(uint groupId)
        {
            CalculateStart();
            AddressOffset = groupId * STRUCT_NUMBER_OFFSET;
            Size = STRUCT_NUMBER_OFFSET;
        }
    }
}
