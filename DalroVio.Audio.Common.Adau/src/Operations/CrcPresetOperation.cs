/*
 * Carries the preset CRC value reported for one module; it is fixed at construction and read-only
 * afterwards.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class CRCPresetOperation : BaseOperation
    {
        public ushort PresetCRC { get; private set; }
        public CRCPresetOperation(uint moduleId, ushort presetCRC)
            : base(moduleId)
        {
            PresetCRC = presetCRC;
        }
    }
}
