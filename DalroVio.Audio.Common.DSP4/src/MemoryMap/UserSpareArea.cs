/*
 * Addresses the user spare area at offset 0x3000 with length 0x3F9C, the value CustomerSpareArea
 * uses as its offset.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class UserSpareArea : MainBaseArea
    {
        private const int PRESET_MANAGEMENT_AREA_OFFSET = 0x3000;
        public UserSpareArea()
        {
            CalculateStart();
            AddressOffset = PRESET_MANAGEMENT_AREA_OFFSET;
            Size = 0x3F9C;
        }
    }

}
