/*
 * Addresses the 16 bytes at offset 24 of one group's 64-byte record, ending where the name field
 * begins at 40.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupGuidAddresses : GroupStructAddresses
    {
        private const int GROUP_GUID_OFFSET = 24;

        public GroupGuidAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = GROUP_GUID_OFFSET;
            Size = 16;
        }
    }
}
