/*
 * Carries a module's preset load protection value as a string, stored as given;
 * UpdateDeviceInfoOperation holds the same value.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdatePresetLoadProtection : BaseOperation
    {
        public string PresetLoadProtection { get; private set; }
        public UpdatePresetLoadProtection(uint moduleId, string presetLoadProtection)
            : base(moduleId)
        {
            PresetLoadProtection = presetLoadProtection;
        }
    }
}
