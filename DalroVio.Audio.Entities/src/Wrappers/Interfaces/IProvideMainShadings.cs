/*
 * Exposes the main shading wrappers as a read-only list, with a count.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainShadings
{
    IReadOnlyList<ShadingComponentWrapper> MainShadings { get; }

    int MainShadingsCount { get; }
}
