using System.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;

namespace DalroVio.Windows.Speakers
{
    /// <summary>
    /// A single <see cref="ISpeakerable"/> cannot be present in more than one <see cref="ISpeakerWay"/>
    /// </summary>
    public interface ISpeakerable : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, INotifyPropertyChanged
    {
        string SpeakerUniqueId { get; }
        bool IsAssigned { get; set; }
        int GlobalIndex { get; }
        int LinkedSpeakeableCount { get; }
        /// <summary>
        /// Used to find the channel whose groups must be cleared when this speakerable is released.
        /// </summary>
        ISpeakerableContainer SpeakerableContainer { get; }

        IGroupable Groupable { get; }
        /// <summary>
        /// Back link to the way; it is null while the speakerable is free, and at most one way may
        /// hold it.
        /// </summary>
        ISpeakerWay LinkedSpeakerWay { get; set; }
        bool CanBeAssignedBy(ISpeakerWay speaker);
    }
}
