/*
 * Addresses the 6 bytes at 0xA000 inside a chosen preset, ending exactly where the preset locking
 * area starts at 0xA006.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelLockingArea : PresetArea
    {
        private const int CHANNEL_LOCKING_AREA_OFFSET = 0xA000;

        public ChannelLockingArea(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = CHANNEL_LOCKING_AREA_OFFSET;
            Size = 6;
        }

    }
}
