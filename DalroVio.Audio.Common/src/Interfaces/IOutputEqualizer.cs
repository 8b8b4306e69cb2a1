/*
 * Equalizer of the Equalizers.Interfaces kind with editable gain and polarity components added.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IOutputEqualizer : Equalizers.Interfaces.IEqualizer {
        IEditableComponent<double> Gain { get; }
        IEditableComponent<bool> Polarity { get; }
    }
}
