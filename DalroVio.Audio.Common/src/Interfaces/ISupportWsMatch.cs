/*
 * A remoteable entity that exposes its match detail entries as a read-only list of selectable
 * component wrappers, with their count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// ISupportWsMatch
    /// </summary>
    public interface ISupportWsMatch : IRemoteableEntity
    {
        IReadOnlyList<BaseSelectableComponentWrapper> MatchDetailsWrappers { get; }

        int MatchDetailsWrappersCount { get; }
    }
}
