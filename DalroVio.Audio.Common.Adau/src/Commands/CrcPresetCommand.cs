/*
 * Describes a preset CRC request for one module: the preset number, an expected CRC left at zero
 * until set, and whether the whole preset is covered. The constructor also sets the inherited
 * busy-state flag.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class CrcPresetCommand : BaseCommand
    {
        /// <summary>
        /// Defaults to true, but the constructor always overwrites it from
        /// calculateCrcOnFullPreset.
        /// </summary>
        private bool m_FullPreset = true;
        private ushort m_CrcToBechecked;
        private int m_PresetNo;

        public ushort CrcToBechecked
        {
            get { return m_CrcToBechecked; }
            set { m_CrcToBechecked = value; }
        }

        public int PresetNo
        {
            get { return m_PresetNo; }
            set { m_PresetNo = value; }
        }
        public bool FullPreset
        {
            get { return m_FullPreset; }
            set { m_FullPreset = value; }
        }

        public CrcPresetCommand(uint moduleId, int presetNo, bool calculateCrcOnFullPreset = true)
            : base(moduleId)
        {
            m_SetBusyState = true;
            m_PresetNo = presetNo;
            m_FullPreset = calculateCrcOnFullPreset;
        }
    }
}
