using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Base of the descriptors of the GPO frequency states (the KDSP amplifier treats them together,
    /// as the other GPO descriptor bases).
    /// </summary>
    public abstract class GpoFrequencyStateDescriptor : FrequencyStateDescriptor
    {
        #region Protected constructor

        protected GpoFrequencyStateDescriptor()
        { }
        #endregion
    }
}
