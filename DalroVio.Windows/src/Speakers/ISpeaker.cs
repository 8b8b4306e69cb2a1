using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Windows.Grouping;

namespace DalroVio.Windows.Speakers
{
    /// <summary>
    /// <para>Will contain a collection of <see cref="ISpeakerWay"/> that lets you know its arity.
    /// The collection will be modified when a new speaker file will be loaded, when a new speaker file be assigned to it.</para>
    /// <para>It should be also defined as <see cref="IGroupableEntity"/>. Multi way speakers must not be defined as <see cref="IGroupableEntity"/></para>
    /// <para>if <see cref="IGroupableEntity.GroupingType"/> is <see cref="GroupingType.NotGroupable"/>.</para>
    /// </summary>
    public interface ISpeaker : IArrayGroupableEntity
    {
        /// <summary>
        /// True when at least one way is linked to a speakerable, as far as implementations follow
        /// the way contract.
        /// </summary>
        bool IsAssigned { get; }
        /// <summary>
        /// Its count is the speaker's arity; it is replaced when a speaker file is loaded.
        /// </summary>
        ObservableCollection<ISpeakerWay> Ways { get; }
        IEnumerable<ISpeakerable> LinkedMembers { get; }
        string WaysNames { get; }
        Dictionary<string, string> SpeakerPreset { get; set; }
        int ParallelSize { get; set; }
        SpeakerParallelMode ParallelMode { get; set; }
    }
}
