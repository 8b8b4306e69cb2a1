/*
 * Equalizer of the Equalizers.Interfaces kind with editable gain and delay components added.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IInputEqualizer : Equalizers.Interfaces.IEqualizer {
        IEditableComponent<double> Gain { get; }
        IEditableComponent<double> Delay { get; }
    }
}
