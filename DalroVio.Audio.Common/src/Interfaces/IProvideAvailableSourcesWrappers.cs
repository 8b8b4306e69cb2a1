/*
 * Exposes the available sources as a read-only list of source wrappers.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideAvailableSourcesWrappers
    {
        IReadOnlyList<DalroVio.Audio.Common.Wrappers.BaseSourceWrapper> AvailableSources { get; }
    }
}
