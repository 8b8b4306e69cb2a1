/*
 * Addresses the 4-byte field at offset 4 of one group's 64-byte record, between the enable and
 * gain1 fields.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupIdAddresses : GroupStructAddresses
    {
        private const int GROUP_ID_OFFSET = 4;
        public GroupIdAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = GROUP_ID_OFFSET;
            Size = 4;
        }
    }
}
