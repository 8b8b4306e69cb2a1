/*
 * Gives every preset-bound area its base: each preset gets a 0x20000-byte window from 0x04810000,
 * and subclasses set offsets and sizes inside it.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetArea : MemoryArea
    {
        private const int PRESET_START = 0x04810000;

        private PresetNumberEnum m_presetAreaId;

        public PresetNumberEnum PresetAreaId
        {
            get => m_presetAreaId;
            set => m_presetAreaId = value;
        }

        public PresetArea(
            PresetNumberEnum presetAreaId) : base(0, 0, 0)
        {
            // Preset value 1 gives 0x04810000 + 0x20000 = 0x04830000.
            StartAddress = (uint)(PRESET_START + (ushort)presetAreaId * 0x20000);
            m_presetAreaId = presetAreaId;
            AddressOffset = 0;
            Size = 0x2800;
        }
    }


}
