/*
 * Addresses the 4-byte field at offset 12 of one group's 64-byte record, between the gain1 and
 * delay fields.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Gain2GroupAddresses : GroupStructAddresses
    {
        private const int GAIN2_OFFSET = 12;
        public Gain2GroupAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = GAIN2_OFFSET;
            Size = 4;
        }
    }
}
