/*
 * Addresses the 4-byte field at offset 0 of one group's 64-byte record, ahead of the id field at
 * offset 4.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class EnableGroupAddresses : GroupStructAddresses
    {
        private const int ENABLE_OFFSET = 0;

        public EnableGroupAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = ENABLE_OFFSET;
            Size = 4;
        }
    }
}
