/*
 * Declares a Guid-identified holder of speakerables and groupables that can check, reserve and
 * load speaker presets and split its ways.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;


namespace DalroVio.Windows.Speakers
{
    public interface ISpeakerableContainer
    {
        Guid Guid { get; }
        bool HasAssignedWays { get; }
        IEnumerable<ISpeakerable> Speakerables { get; }
        IEnumerable<IGroupable> Groupables { get; }
        bool CanLoadSpeakerPreset(Dictionary<string, string> speakerPreset, bool isLoadingSingleWay);
        bool TryGetFreeSpeakerables(Dictionary<string, string> speakerPreset, int count, out List<ISpeakerable> speakerables, bool isLoadingSingleWay);
        bool TryLoadSpeakerInfo(Dictionary<string, string> speakerPreset, int wayIndex, int wayToLoad);
        /// <summary>
        /// Unassign calls this after ways are detached and groups cleared, and it logs false as an
        /// error.
        /// </summary>
        bool TrySplitWays();
    }
}
