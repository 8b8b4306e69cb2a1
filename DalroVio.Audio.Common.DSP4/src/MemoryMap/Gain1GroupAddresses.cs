/*
 * Addresses the 4-byte field at offset 8 of one group's 64-byte record, after the enable and id
 * fields.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Gain1GroupAddresses : GroupStructAddresses
    {
        private const int GAIN1_OFFSET = 8;

        public Gain1GroupAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = GAIN1_OFFSET;
            Size = 4;
        }
    }
}
