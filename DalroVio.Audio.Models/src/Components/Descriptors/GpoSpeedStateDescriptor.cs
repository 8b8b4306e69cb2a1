using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Base of the descriptors of the GPO speed states (the KDSP amplifier treats them together,
    /// as the other GPO descriptor bases).
    /// </summary>
    public abstract class GpoSpeedStateDescriptor : NumericalStateDescriptor
    {
        #region Protected constructor

        protected GpoSpeedStateDescriptor()
        { }
        #endregion
    }
}
