/*
 * Size 1 entry at offset 0x10010 of the main base area, set after the constructor's CalculateStart
 * call.
 */
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class SettingsAddresses : MainBaseArea
    {
        private const uint POWER_LED_COMMAND_OFFSET = 0x00010010;

        public SettingsAddresses() : base()
        {
            CalculateStart();
            AddressOffset = POWER_LED_COMMAND_OFFSET;
            Size = 0x01;
        }

    }
}
