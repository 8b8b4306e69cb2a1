/*
 * Exposes the main damping control wrappers as a read-only list, plus their count.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainDampingControls
{
    IReadOnlyList<DampingControlComponentWrapper> MainDampingControls { get; }

    int MainDampingControlsCount { get; }
}
