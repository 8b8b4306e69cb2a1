using DalroVio.Entities;

namespace DalroVio.Windows.Speakers
{
    /// <summary>
    /// The presence of an ISpeakerWay in <see cref="ISpeaker"/> determinates its arity.
    /// The collection of <see cref="ISpeakerWay"/> will be loaded and unloaded when a new speaker file will be loaded, when a new speaker file be assigned.
    /// </summary>
    public interface ISpeakerWay : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
    {
        /// <summary>
        /// The linked speakerable, or null when the way is unassigned.
        /// </summary>
        ISpeakerable Member { get; }
        ISpeaker Parent { get; }
        bool IsAssigned { get; }
        string Name { get; }
        int Index { get; }
        /// <summary>
        /// Passing null releases the way, as the unassign extensions do.
        /// </summary>
        bool TryAssignSpeakerable(ISpeakerable speaker);
    }
}
