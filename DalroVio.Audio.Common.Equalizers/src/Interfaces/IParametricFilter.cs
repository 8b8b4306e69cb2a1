using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A parametric (biquad) filter: gain, Q and type on top of the common filter settings.
    /// </summary>
    public interface IParametricFilter : IEqualizerFilter
    {
        #region Properties

        IEditableComponent<double> Gain { get; }

        IEditableComponent<double> Q { get; }

        IEditableComponent<ParametricFilterType> Type { get; }

        #endregion Properties
    }
}
