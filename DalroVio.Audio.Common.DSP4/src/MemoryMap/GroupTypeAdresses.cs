/*
 * Addresses the last 4 bytes, offsets 60 to 63, of one group's 64-byte record, completing the
 * record's field layout.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupTypeAdresses : GroupStructAddresses
    {
        private const int GROUP_TYPE_OFFSET = 60;
        public GroupTypeAdresses(uint groupId) : base(groupId)
        {
            CalculateStart();            
            AddressOffset = GROUP_TYPE_OFFSET;
            Size = sizeof(uint);
        }
    }
}
