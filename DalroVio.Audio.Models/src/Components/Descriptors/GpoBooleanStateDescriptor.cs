using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the boolean states (enables, flags) handled by a GPO.
    /// </summary>
    public abstract class GpoBooleanStateDescriptor : BooleanStateDescriptor
    {
        #region Protected constructor

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected GpoBooleanStateDescriptor()
        { }
        #endregion
    }
}
