using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the impedances registered by a GPO on a given output.
    /// </summary>
    public abstract class GpoImpedanceStateDescriptor : NumericalStateDescriptor
    {
        #region Protected constructor

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected GpoImpedanceStateDescriptor()
        { }
        #endregion
    }
}
