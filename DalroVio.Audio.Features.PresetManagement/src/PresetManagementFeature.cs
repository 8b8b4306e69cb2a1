using DalroVio.Audio.Entities.Features;

namespace DalroVio.Audio.Features.PresetManagement
{
    /// <summary>
    /// The preset management tab of one device. Its control picks the device's template by the
    /// target's kind (EntityModelTemplateSelector); the presets are imported, exported and deleted
    /// through the device itself.
    /// </summary>
    public class PresetManagementFeature : Feature
    {
        public PresetManagementFeature(PresetManagementFactory factory)
            : base(factory)
        {
        }
    }
}
