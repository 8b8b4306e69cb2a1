/*
 * Exposes the available sources as a read-only list of base source wrappers.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
    public interface IProvideAvailableSourcesWrappers
    {
        IReadOnlyList<BaseSourceWrapper> AvailableSources { get; }
    }
}
