/*
 * User area at offset 0xA000 of a preset area with Size 5, below FirStruct at 0xB000.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class UserAreaAddresses : PresetArea
    {
        private const int USER_AREA_OFFSET = 0xA000;

        public UserAreaAddresses(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = USER_AREA_OFFSET;
            Size = 0x05;
        }

    }
}
