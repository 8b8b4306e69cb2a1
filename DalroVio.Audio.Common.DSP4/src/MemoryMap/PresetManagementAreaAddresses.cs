/*
 * Addresses the 440-byte preset management table at offset 0x30A0, room for ten 43-byte per-preset
 * records plus 10 bytes.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetManagementAreaAddresses : MainBaseArea
    {
        private const int PRESET_MANAGEMENT_AREA_OFFSET = 0x30A0;

        public PresetManagementAreaAddresses()
        {
            CalculateStart();
            AddressOffset = PRESET_MANAGEMENT_AREA_OFFSET;
            Size = 440;
        }
    }
}
