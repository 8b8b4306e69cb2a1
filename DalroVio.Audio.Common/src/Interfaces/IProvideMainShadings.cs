/*
 * Exposes the main shading wrappers as a read-only list with their count; unlike its sibling
 * interfaces, it carries no way count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMainShadings
    {
        IReadOnlyList<ShadingComponentWrapper> MainShadings { get; }

        int MainShadingsCount { get; }
    }
}
