/*
 * Addresses the 4-byte field at offset 16 of one group's 64-byte record, between the gain2 field
 * and the mute field.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class DelayGroupAddresses : GroupStructAddresses
    {
        private const int DELAY_OFFSET = 16;
        public DelayGroupAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = DELAY_OFFSET;
            Size = 4;
        }
    }
}
