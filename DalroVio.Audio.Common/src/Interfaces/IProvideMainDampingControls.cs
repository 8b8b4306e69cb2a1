/*
 * Exposes the main damping control wrappers as a read-only list, with a separate count property.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainDampingControls {
        IReadOnlyList<DampingControlComponentWrapper> MainDampingControls { get; }
        int MainDampingControlsCount { get; }
    }
}
