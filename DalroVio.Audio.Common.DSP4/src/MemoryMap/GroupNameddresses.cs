/*
 * Addresses the 20 bytes, ten ushorts, at offset 40 of one group's record, ending where the type
 * field starts at 60.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class GroupNameddresses : GroupStructAddresses
    {
        private const int GROUP_NAME_OFFSET = 40;

        public GroupNameddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = GROUP_NAME_OFFSET;
            Size = sizeof(ushort) * 10;
        }
    }
}
