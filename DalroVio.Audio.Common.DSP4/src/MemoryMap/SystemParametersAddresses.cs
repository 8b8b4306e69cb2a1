/*
 * System parameters at offset 0xE010 of a preset area with Size 0x18, ending at 0xE028, before the
 * input processing parameters at 0xE030.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class SystemParametersAddresses : PresetArea
    {
        private const uint SYSTEM_PARAMETERS_OFFSET = 0xE010;

        public SystemParametersAddresses(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = SYSTEM_PARAMETERS_OFFSET;
            Size = 0x18;
        }
    }
}
