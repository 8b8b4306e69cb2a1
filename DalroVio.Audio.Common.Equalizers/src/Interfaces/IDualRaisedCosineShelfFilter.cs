/*
 * An editable filter with a type, an enable switch and two separate sets of frequency, gain and
 * slope labelled A and B, each an editable component.
 */
using System;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface IDualRaisedCosineShelfFilter : IEditableFilter
    {
        #region Properties

        IEditableComponent<DualRaisedCosineShelfType> Type { get; }

        IEditableComponent<bool> Enable { get; }

        IEditableComponent<double> FrequencyA { get; }

        IEditableComponent<double> GainA { get; }

        IEditableComponent<double> SlopeA { get; }

        IEditableComponent<double> FrequencyB { get; }

        IEditableComponent<double> GainB { get; }

        IEditableComponent<double> SlopeB { get; }

        #endregion Properties
    }
}
