/*
 * Editable filter with two shelf sections, A and B, each with its own frequency, gain and slope,
 * sharing one shelf type selector and one enable flag.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IDualRaisedCosineShelfFilter : IEditableFilter {
        IEditableComponent<DualRaisedCosineShelfType> Type { get; }
        IEditableComponent<bool> Enable { get; }
        
        IEditableComponent<double> FrequencyA { get; }
        IEditableComponent<double> GainA { get; }
        IEditableComponent<double> SlopeA { get; }
        
        IEditableComponent<double> FrequencyB { get; }
        IEditableComponent<double> GainB { get; }
        IEditableComponent<double> SlopeB { get; }
    }
}
