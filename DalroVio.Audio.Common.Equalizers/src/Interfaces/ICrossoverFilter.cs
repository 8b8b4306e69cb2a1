/*
 * An equalizer filter whose crossover Kind is read-only and whose Alignment is an editable
 * component.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface ICrossoverFilter : IEqualizerFilter
    {
        #region Properties

        CrossoverFilterKind Kind { get; }

        IEditableComponent<CrossoverFilterAlignment> Alignment { get; }

        #endregion Properties
    }
}
