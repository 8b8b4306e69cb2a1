/*
 * Addresses the first 10 bytes of the user spare area: the same 0x3000 offset as UserSpareArea,
 * but a shorter length.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class UserSpareAreaHeader : MainBaseArea
    {
        private const int PRESET_MANAGEMENT_AREA_OFFSET = 0x3000;
        public UserSpareAreaHeader()
        {
            CalculateStart();
            AddressOffset = PRESET_MANAGEMENT_AREA_OFFSET;
            Size = 10;
        }
    }
}
