
/*
 * Area at the absolute start 0x04830000 with offset 0 and Size 16, assigned directly with no
 * CalculateStart call.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class AuxPresetArea : MemoryArea
    {
        private const int PRESET_START = 0x04830000;

        public AuxPresetArea() : base (0, 0, 0)
        {
            StartAddress = PRESET_START;
            AddressOffset = 0;
            Size = 16;

        }

    }
}
