/*
 * Addresses the 4-byte field at offset 20 of one group's 64-byte record, ending where the GUID
 * starts at 24.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class MuteGroupAddresses : GroupStructAddresses
    {
        private const int MUTE_OFFSET = 20;

        public MuteGroupAddresses(uint groupId) : base(groupId)
        {
            CalculateStart();
            AddressOffset = MUTE_OFFSET;
            Size = 4;
        }
    }
}
